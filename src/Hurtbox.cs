/*
 * Receives hits for an actor and forwards them to it. Armor is applied first, then the actor's AI
 * and an optional achievement hook are notified.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hurtbox : MonoBehaviour
{
    /*
     * Hurtbox is a component that reacts to colliders thrown at it.
     *
     * On start, it gets the Actor and Character Behaviour components and register them.
     */

    public Actor actor;
    public ActorCharacterBehaviour characterBehaviour;
    /// <summary>
    /// Copied from the parent actor in Start; without an actor it keeps the enum's default value.
    /// </summary>
    public Global.Factions faction { get; set; }
    public GameObject impactEffect;
    private ActorCharacterAI ai;

    public bool shield = false;
    /// <summary>
    /// Reduced by every TakeDamage hit and never clamped, so an unarmored hurtbox goes negative,
    /// which still counts as no armor.
    /// </summary>
    public float armor = 0;
    public bool ignoreProjectiles = false;

    public AchievementHurtboxDamageRegistered achievementRegister;
    
    // Start is called before the first frame update
    void Start()
    {
        actor = GetComponentInParent<Actor>();
        characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();
        if (actor != null)
        {
            faction = actor.faction;
        }

        ai = GetComponentInParent<ActorCharacterAI>();
    }

    public void TakeDamage(float dmg, int hitStun, float PB, float attackAngle, float KB, float KBAngle, List<Global.StatusEffects> statusEffects, Global.DamageType damageType, AttackProperties attackProperties, bool projectile = false, Actor signature = null, Hitbox source = null)
    {
        // Armor is spent before the check. With armor 20, an 8-damage hit leaves 12 and lands with
        // no hit stun, pushback or knockback; a 25-damage hit leaves -5 and lands in full. Damage
        // is never reduced, and ignoreArmor forces the full hit while still spending armor.
        armor -= dmg;

        if (armor > 0 && !attackProperties.ignoreArmor)
        {
            actor.TakeDamage(dmg, 0, 0, attackAngle, 0, 0, statusEffects, damageType, attackProperties, projectile, signature, source, false);
        }
        else
        {
            actor.TakeDamage(dmg, hitStun, PB, attackAngle, KB, KBAngle, statusEffects, damageType, attackProperties, projectile, signature, source, false);
        }

        if (ai != null)
        {
            ai.ReactToDamage();
        }

        if (achievementRegister != null && source != null)
        {
            achievementRegister.RegisterHit(source);
        }
    }

    /// <summary>
    /// Explosive damage skips armor entirely, attributes no signature and does not report to the
    /// achievement hook.
    /// </summary>
    public void TakeExplosiveDmg(float dmg, int hitStun, float PB, float attackAngle, float KB, float KBAngle, List<Global.StatusEffects> statusEffects, Global.DamageType damageType, AttackProperties attackProperties, bool projectile = false, Hitbox source = null)
    {
        actor.TakeDamage(dmg, hitStun, PB, attackAngle, KB, KBAngle, statusEffects, damageType, attackProperties, projectile, null, source, false);

        if (ai != null)
        {
            ai.ReactToDamage();
        }
    }
}
