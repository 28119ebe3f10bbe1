using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Swaps one set of objects for another the first time the parent actor enters hit stun. It fires
/// only once per component lifetime, because activate is never cleared.
/// </summary>
public class OnHitStunHandle : MonoBehaviour {
	public Actor actor;
	public ActorCharacterBehaviour characterBehaviour;

	public GameObject[] activateOnHitStun;
	public GameObject[] deactivateOnHitStun;

	private bool activate;

	// Start is called before the first frame update
	void Start() {
		actor = GetComponentInParent<Actor>();
		characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();
	}

	void FixedUpdate() {
		// Polled each physics step rather than driven by an event, so the swap begins on the first
		// step where hitStun is above zero.
		if (actor.hitStun > 0 && !activate) {
			activate = true;
			StartCoroutine(DoYourStuff());
		}
	}

	private IEnumerator DoYourStuff() {
		for (int i = 0; i < deactivateOnHitStun.Length; i++) {
			deactivateOnHitStun[i].SetActive(false);
		}
		// Deactivation and activation land in different frames, so the two sets are never both
		// visible in the same frame.
		yield return new WaitForEndOfFrame();
		for (int i = 0; i < activateOnHitStun.Length; i++) {
			activateOnHitStun[i].SetActive(true);
		}
	}
}
