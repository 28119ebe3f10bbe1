using UnityEngine;

public class Refill : MonoBehaviour {
	public Actor actorToRefill;
	public bool refillHp;
	public bool refillSp;

    private void OnEnable() {
		// The large amounts restore the chosen stats of the actor every time this object is enabled.
		if (refillHp) actorToRefill.AddHP(1e6f);
		if (refillSp) actorToRefill.AddStamina(1e6f);
	}
}
