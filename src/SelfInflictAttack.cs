using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Applies this component's configured damage to its own parent actor.
/// </summary>
public class SelfInflictAttack : MonoBehaviour {
	public Actor actor;

	public float damage;
	[Tooltip("Replaces value from Hitbox if set. \nHit stun if hit successful")]
	public int hitStun;
	[Tooltip("Replaces value from Hitbox if set. \nPushback if hit is blocked or no knock back is set")]
	public float pushBack;
	[Tooltip("Replaces value from Hitbox if set. \nKnockback if hit successful")]
	public float knockback;
	[Tooltip("Replaces value from Hitbox if set. \nAngle of the knock back. If facing right, Right is 0, Up is 90")]
	public float knockbackAngle;
	public Global.DamageType damageType;
	public AttackProperties attackProperties;
	public List<Global.StatusEffects> statusEffects;

	private void Awake() {
		actor = GetComponentInParent<Actor>();
	}

	private void Start() {
		// Runs once in Start, so the damage lands one time per instantiation, with no attacker and
		// no source object.
		actor.TakeDamage(damage, hitStun, pushBack, 0f, knockback, knockbackAngle, statusEffects, damageType, attackProperties, false, null, null, false);
	}
}
