/*
 * Acts as an actor's guard while blocking. Block and Unblock switch this GameObject on and off,
 * and incoming hits drain the shared hurtbox armor before reaching Actor.TakeDamage in reduced
 * form. Faction is copied from the actor once, in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockBox : MonoBehaviour
{
    public Actor actor;
    public ActorCharacterBehaviour characterBehaviour;
    public Global.Factions faction { get; set; }
    /// <summary>
    /// Fraction of damage a block absorbs. The default 0.85 lets 15% through, so a 20-point hit
    /// deals 3.
    /// </summary>
    public float blockDamageReduction = 0.85f;

    void Start()
    {
        if (actor == null)
        {
            actor = GetComponentInParent<Actor>();
        }
        if (characterBehaviour == null)
        {
            characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();
        }

        if (actor != null)
        {
            faction = actor.faction;
        }
    }

    public void Block()
    {
        this.gameObject.SetActive(true);
    }

    public void Unblock()
    {
        this.gameObject.SetActive(false);
    }

    public void TakeDamage(float dmg, int hitStun, float PB, float attackAngle, float KB, float KBAngle, List<Global.StatusEffects> statusEffects, Global.DamageType damageType, AttackProperties attackProperties, bool projectile = false, Actor signature = null, Hitbox source=null)
    {
        if (actor != null)
        {
            // Armor loses the full damage before any branch is chosen, so repeated blocked hits
            // wear it down.
            actor.hurtbox.armor -= dmg;

            // Unblockable hits always deal full damage. Stun, push and knockback only apply once
            // armor is at or below 0 or the attack ignores armor.
            if (attackProperties.ignoreBlock)
            {
                if (actor.hurtbox.armor <= 0 || attackProperties.ignoreArmor)
                {
                    actor.TakeDamage(dmg, hitStun, PB, attackAngle, KB, KBAngle, statusEffects, damageType, attackProperties, projectile, signature, source, false);
                }
                else
                {
                    actor.TakeDamage(dmg, 0, 0f, attackAngle, 0f, 0f, statusEffects, damageType, attackProperties, projectile, signature, source, false);
                }
            }
            else
            {
                // Breaking armor on a blocked hit adds block stun and keeps hit stun and push, but
                // never knockback. Blocked hits are passed on without projectile, signature or
                // source.
                if (actor.hurtbox.armor <= 0)
                {
                    actor.TrySetState(Global.ActorStates.state_blockStun);
                    actor.TakeDamage(dmg * (1f - blockDamageReduction), hitStun, PB, attackAngle, 0f, 0f, statusEffects, damageType, attackProperties, false, null, null, false);
                }
                else
                {
                    actor.TakeDamage(dmg * (1f - blockDamageReduction), 0, 0f, attackAngle, 0f, 0f, statusEffects, damageType, attackProperties, false, null, null, false);
                }
            }
        }
    }

    /// <summary>
    /// Matches the blocked path above, minus the ignoreBlock branch and the actor null check.
    /// </summary>
    public void TakeExplosiveDmg(float dmg, int hitStun, float PB, float attackAngle, float KB, float KBAngle, List<Global.StatusEffects> statusEffects, Global.DamageType damageType, AttackProperties attackProperties)
    {
        actor.hurtbox.armor -= dmg;

        if (actor.hurtbox.armor <= 0)
        {
            actor.TrySetState(Global.ActorStates.state_blockStun);
            actor.TakeDamage(dmg * (1f - blockDamageReduction), hitStun, PB, attackAngle, 0f, 0f, statusEffects, damageType, attackProperties, false, null, null, false);
        }
        else
        {
            actor.TakeDamage(dmg * (1f - blockDamageReduction), 0, 0f, attackAngle, 0f, 0f, statusEffects, damageType, attackProperties, false, null, null, false);
        }
    }
}
