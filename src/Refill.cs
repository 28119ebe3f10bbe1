using UnityEngine;

public class Refill : MonoBehaviour {
	public Actor actorToRefill;
	public bool refillHp;
	public bool refillSp;

    private void OnEnable() {
		// The large amounts restore the actor every time this object is enabled.
		actorToRefill.AddHP(1e6f);
		actorToRefill.AddStamina(1e6f);
	}
}
