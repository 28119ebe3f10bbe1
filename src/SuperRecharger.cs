using UnityEngine;

public class SuperRecharger : MonoBehaviour {
	public Actor actorToRecharge;
	public float rechargeAmount;
	public float rateOfRecharge;

	private float timeCounter;

	/// <summary>
	/// Grants rechargeAmount each time rateOfRecharge seconds pass. Any overshoot past the
	/// threshold is discarded.
	/// </summary>
	void Update() {
		timeCounter += Time.deltaTime;
		if (timeCounter >= rateOfRecharge) {
			timeCounter = 0;
			actorToRecharge.AddSuper(rechargeAmount);
		}
	}
}
