using UnityEngine;

/// <summary>
/// Fires the trap on contact with a block box or hurtbox from another faction. Free-for-all always
/// counts as another faction.
/// </summary>
public class TrapTrigger : MonoBehaviour
{
	public Actor actor;
	public ActorTrapBehaviour trapBehaviour;

	private void Awake() {
		if (actor == null) {
			actor = GetComponentInParent<Actor>();
		}
		if (trapBehaviour == null) {
			trapBehaviour = GetComponentInParent<ActorTrapBehaviour>();
		}
	}
	private void OnTriggerEnter(Collider other) {
		// A collider carrying both a block box and a hurtbox can activate the trap twice.
		BlockBox enemyBlockBox = other.GetComponent<BlockBox>();
		if (enemyBlockBox != null) {
			if (enemyBlockBox.faction != actor.faction || enemyBlockBox.faction == Global.Factions.FFA) {
				trapBehaviour.ActivateTrap();
			}
		}

		Hurtbox hurtBox = other.GetComponent<Hurtbox>();
		if (hurtBox == null) {
			return;
		}
		if (hurtBox.faction != actor.faction || hurtBox.faction == Global.Factions.FFA) {
			trapBehaviour.ActivateTrap();
		}
	}
}
