/*
 * Drives an attack collider over its active life and resolves what it touches. FixedUpdate counts
 * down the frame lifetime and deactivates the object when it expires or, for terrain-impact
 * hitboxes, when it reaches ground height; it also grows the scale when scaling is enabled.
 * OnTriggerEnter handles one contact in stages: terrain hurtboxes, clashing hitboxes, block boxes,
 * and finally actor hurtboxes, which receive damage, healing or an elemental counter hit. The
 * piercing counter is shared across clash, block and hurtbox contacts and deactivates the object
 * when spent. The hit fields record the latest target and the running counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hitbox : MonoBehaviour
{
    [HeaderAttribute("Builders, usually automatic")]
    public Global.Factions faction = Global.Factions.neutral;
    public Actor signature;
    
    [HeaderAttribute("Properties")]
    public string hitboxId;
    public string HitName;

    public bool projectile = false;
    public int durationFrames;
    public float damage;
    public float lifeOnHit = 0;
    public Global.DamageType damageType = Global.DamageType.neutral;
    public AttackProperties attackProperties = null;
    public int hitStun;
    public float pushBack;
    public float knockback;
    public float knockbackAngle;
    public float knockbackAngleVariation = 0;
    public List<Global.StatusEffects> statusEffects;
    
    [HeaderAttribute("Extra Effects")]
    [Tooltip("Piercing = 1+: can hit N\nPiercing = 0: can hit 1\nPiercing = -1: blocked by shields\nPiercing = -2: unblockable")]
    public int piercing = 0;
    [Tooltip("Hitbox can clash with another hitbox, nullifying each other")]
    public bool canClash = false;
    [Tooltip("Leaves a trail of elemental behind, value = duration \n works only if projectile")]
    public float traceBehind = 0;
    
    public bool terrainImpact = false;
    public bool explosive = false;
    [Tooltip("Creates an active hitbox on the hit actor")]
    public bool createActiveHitbox = false;
    [Tooltip("Is an active hitbox, only active while in tumble state")]
    public bool knockbackHitbox = false;

    [Tooltip("If hitbox touches terrain hurtboxes, they will activate")] 
    public bool canAffectTerrain = false;

    public int terrainPiercing = -1;

    [Tooltip("Applies knockback and pushback regardless of damage")]
    public bool windBox = false;
    [Tooltip("Applies heal to friendly faction")]
    public bool healBox = false;
    
    public bool unblockable = false;
    public bool cannotHitGrounded = false;
    public bool cannotTurnTarget = false;

    [HeaderAttribute("Additional effects")]
    public bool hit = false;
    public GameObject hittedObject = null;
    public Actor hittedActor = null;
    public ActorCharacterBehaviour hittedCharacterBehaviour;
    public bool hittedBlock = false;
    public int onHitFreezeFrames = 0;
    /// <summary>
    /// successfulHitCount counts block and hurtbox hits and is never reset in this class; hitCount
    /// also counts clashes and is cleared on enable and disable.
    /// </summary>
    public int successfulHitCount = 0;
    public float shakeCameraOnHit = 0;
    private BoxCollider col;
    public int hitCount = 0;

    public GameObject OnEnableVfx;
    public GameObject OnHitVfx;
    public GameObject OnHitEnable;
    public bool snapVfxToHitted = false;

    public bool ignoreSignature = false;
    
    public AudioClip onHitSfx = null;
    
    public GameObject OnTerrainImpactVfx;
    public AudioClip onTerrainImpactSfx = null;

    public bool scalingToMaxX = false;
    public bool scalingToMaxY = false;
    public bool scalingToMaxZ = false;

    private int originalDurationFrames;
    private Vector3 originalScale;

    private void Awake()
    {
        col = GetComponent<BoxCollider>();

        // Knockback hitboxes always take the parent Actor, even if one was assigned; other
        // hitboxes take it only when none is set.
        if (knockbackHitbox || signature == null)
        {
            signature = GetComponentInParent<Actor>();
        }
    }

    void FixedUpdate()
    {
        // A lifetime of zero or less is never counted down, so such a hitbox stays active until a
        // hit, a terrain impact or something else deactivates it; a value of 3 gives three fixed
        // ticks.
        if (durationFrames > 0)
        {
            durationFrames--;
            
            if (durationFrames == 0)
            {
                gameObject.SetActive(false);
            }
        }

        if (terrainImpact)
        {
            // World height 0 counts as the ground; the impact effect uses this hitbox's own scale
            // and position because no actor is passed.
            if (transform.position.y <= 0)
            {
                if (OnTerrainImpactVfx != null)
                {
                    CreateVFX(OnTerrainImpactVfx);
                }
                
                gameObject.SetActive(false);
            }
        }

        // This runs after the countdown, so ScaleUp sees the already decremented frame count.
        if (scalingToMaxX || scalingToMaxY || scalingToMaxZ)
        {
            ScaleUp();
        }
    }

    private void OnEnable()
    {
        hitCount = 0;
        hit = false;
        hittedBlock = false;
        // The lifetime and scale are snapshotted on every enable, and ScaleUp measures its
        // progress against these values.
        originalDurationFrames = durationFrames;
        originalScale = transform.localScale;

        if (scalingToMaxX || scalingToMaxY || scalingToMaxZ)
        {
            // Every axis starts at zero, including unflagged ones; the first ScaleUp tick restores
            // the unflagged axes to the snapshot.
            transform.localScale = Vector3.zero;
        }
        
        if (OnEnableVfx != null && signature != null)
        {
            // CreateVFX places the effect on the signature actor with that actor's facing, and the
            // effect is then moved to the hitbox's position.
            GameObject vfx = CreateVFX(OnEnableVfx, signature);
            
            vfx.transform.position = transform.position;
            vfx.SetActive(true);
        }
    }

    private void OnDisable()
    {
        hitCount = 0;
    }

    private void ScaleUp()
    {
        // Progress reaches 1 on the last active tick. With a 10-frame snapshot, the first tick
        // (counter 9) gives 1 - 8/10 = 0.2, and counter 1 gives 1 - 0/10 = 1. Only flagged axes
        // are multiplied; the others keep the snapshot size.
        float percentageCurrent = 1 - (((float)durationFrames - 1) / (float)originalDurationFrames);
        
        transform.localScale = new Vector3(scalingToMaxX ? originalScale.x * percentageCurrent : originalScale.x,
            scalingToMaxY ? originalScale.y * percentageCurrent : originalScale.y,
            scalingToMaxZ ? originalScale.z * percentageCurrent : originalScale.z);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Terrain contact does not end the method, so the same collider is still checked below as
        // a hitbox, a block box and a hurtbox.
        if (canAffectTerrain)
        {
            var terrain = other.GetComponent<TerrainHurtbox>();
            
            if (terrain != null)
            {
                terrain.TakeDamage(this, faction, damageType, attackProperties);

                // A terrainPiercing of -1 means unlimited terrain hits. Other values count down: 2
                // allows two terrain contacts, and then terrain effects are switched off for this
                // hitbox.
                if (terrainPiercing != -1)
                {
                    terrainPiercing--;
                    
                    if (terrainPiercing <= 0)
                    {
                        canAffectTerrain = false;
                    }
                }
            }
        }
        
        // A clash changes only this hitbox's own count and piercing; the other hitbox is not
        // modified here.
        if (canClash)
        {
            var hitbox = other.GetComponent<Hitbox>();
            
            if (hitbox != null)
            {
                // With clashing on, a knockback hitbox stops at any other hitbox and returns
                // before the block and hurtbox checks.
                if (knockbackHitbox)
                {
                    return;
                }
                
                if (hitbox.faction != faction)
                {
                    hitCount++;
                    
                    // Clashes do not consume piercing -1 or -2. Other values are consumed: 0 or 1
                    // ends at the first opposing hitbox, and 3 ends at the third.
                    if (piercing != -2 && piercing != -1)
                    {
                        piercing--;

                        if (piercing <= 0)
                        {
                            gameObject.SetActive(false);
                            return;
                        
                        }
                    }
                }
            }
        }

        var block = other.GetComponent<BlockBox>();
        if (block != null)
        {
            // A block counts if it belongs to another faction or is neutral, or if a water attack
            // meets a block whose actor is burning, even within the same faction.
            if ( (block.faction != faction || block.faction == Global.Factions.neutral || (damageType == Global.DamageType.water && block.actor.status_burning)))
            {
                var knockbackDirection = knockbackAngle;
                // finalAngle is the direction from this hitbox to the block in degrees. The
                // knockback angle is mirrored when the block is to the left, so 30 becomes 150.
                var finalAngle = Mathf.Atan2(block.transform.position.y - transform.position.y,
                    block.transform.position.x - transform.position.x) * Mathf.Rad2Deg;
                
                if (block.transform.position.x < transform.position.x)
                {
                    knockbackDirection = 180 - knockbackAngle;
                }
                
                // Blockable hits go to the shield actor when the blocker carries one, and
                // otherwise to the block box with the projectile flag false. Unblockable hits skip
                // the block and damage the blocker's actor hurtbox directly.
                if (!unblockable)
                {
                    var shieldCarrier = block.actor != null ? block.actor.GetComponent<ShieldCarrier>() : null;
                    if (shieldCarrier != null)
                    {
                        // Any exception in the shield path is swallowed, so if the shield lookup
                        // or damage call throws, this contact deals no damage.
                        try
                        {
                            // The shield takes the hit first. If that brings its HP to zero or
                            // below, the carrier's hurtbox takes the same full hit as well;
                            // otherwise the block box registers it.
                            var shieldActor = shieldCarrier.shield.GetComponent<Actor>();
                            shieldActor.hurtbox.TakeDamage(damage, hitStun, pushBack, finalAngle, knockback,
                                knockbackDirection, statusEffects,
                                damageType, attackProperties, projectile, signature, this);

                            if (shieldActor.HP <= 0)
                            {
                                block.actor.hurtbox.TakeDamage(damage, hitStun, pushBack, finalAngle, knockback,
                                    knockbackDirection, statusEffects,
                                    damageType, attackProperties, projectile, signature, this);
                            }
                            
                            else
                            {
                                block.TakeDamage(damage, hitStun, pushBack, finalAngle, knockback, knockbackDirection,
                                    statusEffects, damageType, attackProperties, false);
                            }
                        }
                        catch
                        {
                            
                        }
                    }
                    else
                    {
                        block.TakeDamage(damage, hitStun, pushBack, finalAngle, knockback, knockbackDirection, statusEffects,
                                damageType, attackProperties, false);
                    }
                }
                
                else
                {
                    if (block.actor != null && block.actor.hurtbox != null)
                    {
                        block.actor.hurtbox.TakeDamage(damage, hitStun, pushBack, finalAngle, knockback, knockbackDirection,  statusEffects,
                            damageType, attackProperties, projectile, signature, this);
                    }
                }

                // These fields are set whichever damage path ran, and both hit counters include
                // block contacts.
                hit = true;
                successfulHitCount++;
                hittedObject = block.gameObject;
                hittedActor = block.actor;
                hittedBlock = true;
                hitCount++;
                
                // Block contacts consume piercing like hurtbox hits do, except for -1 and -2,
                // which pass blocks without being consumed.
                if (piercing != -2 && piercing != -1)
                {
                    piercing--;

                    if (piercing <= 0)
                    {
                        gameObject.SetActive(false);
                        return;
                    }
                }
                
                
                if (OnHitVfx != null)
                {
                    // With no signature, the effect is made only when ignoreSignature is set, and
                    // CreateVFX then falls back to this hitbox's scale and position.
                    if (signature != null || ignoreSignature)
                    {
                        var vfx = CreateVFX(OnHitVfx, signature);
                        if (snapVfxToHitted)
                        {
                            vfx.transform.position = block.transform.position;
                        }

                        var vfxSettings = vfx.GetComponent<EffectSettings>();
                        if (vfxSettings != null && snapVfxToHitted)
                        {
                            vfxSettings.SetParent(block.transform);
                        }
                        
                        // Only effects with a SpriteTinting component get the blocked tint and the
                        // extra pooled block-impact effect at the blocker.
                        var tint = vfx.GetComponent<SpriteTinting>();
                        if (tint != null)
                        {
                            tint.Tint(Global.vfx_hitBlocked);

                            if (EffectsPool.instance != null)
                            {
                                
                                EffectsPool.instance.GetBlockImpactEffect(hittedObject.transform);
                            }
                        }
                    }
                }
                
                if (OnHitEnable != null)
                {
                    OnHitEnable.SetActive(true);
                }

                if (onHitSfx != null)
                {
                    SoundEffectsHandler.instance.PlaySfx(onHitSfx, transform.position);
                }
            }
        }
        
        // A collider with a BlockBox but no Hurtbox ends here; a collider with both is handled as
        // a block and then as a hurtbox in the same contact.
        var hurtbox = other.GetComponent<Hurtbox>();
        if (hurtbox == null)
        {
            
            
            return;
        }

        // Only projectile hitboxes are turned away by hurtboxes flagged to ignore projectiles.
        if (projectile && hurtbox.ignoreProjectiles)
        {
            return;
        }

        
        
        // && binds before ||, so a hurtbox qualifies if it is: of another faction, unless this is
        // a knockback hitbox; neutral; of its own faction when this is a knockback hitbox; of any
        // faction when water meets a burning or poisoned actor or fire meets a chilled or frozen
        // one; or of its own faction when this is a heal box.
        if (hurtbox.faction != faction && !knockbackHitbox || 
            hurtbox.faction == Global.Factions.neutral ||
            (knockbackHitbox && faction == hurtbox.faction) ||
            (damageType == Global.DamageType.water && hurtbox.actor.status_burning) 
            || (damageType == Global.DamageType.water && hurtbox.actor.status_poison) 
            || (damageType == Global.DamageType.fire && (hurtbox.actor.status_chill || hurtbox.actor.status_frozen)) 
            || (healBox && faction == hurtbox.faction))
        {
            // Missing, intangible and (when flagged) grounded targets are skipped without setting
            // hit or consuming piercing.
            if (hurtbox.actor == null)
            {
                return;
            }
            if (hurtbox.actor.intangible)
            {
                return;
            }
            
            if (cannotHitGrounded && hurtbox.actor.state_grounded)
            {
                return;
            }
            
            // The spread is drawn again for the mirrored case. With knockbackAngle 45 and
            // variation 10, a target on the left gets 135 plus a fresh value in -10..10.
            var knockbackAngleD = knockbackAngle + Random.Range(-knockbackAngleVariation, knockbackAngleVariation);
            // angle is the straight-line direction from this hitbox to the hurtbox in degrees,
            // separate from the knockback angle.
            var angle = Mathf.Atan2(hurtbox.transform.position.y - transform.position.y,
                hurtbox.transform.position.x - transform.position.x) * Mathf.Rad2Deg;
            
            if (hurtbox.transform.position.x < transform.position.x)
            {
                knockbackAngleD = 180 - knockbackAngle + Random.Range(-knockbackAngleVariation, knockbackAngleVariation);
            }

            hittedObject = hurtbox.gameObject;
            hittedActor = hurtbox.actor;
            hittedCharacterBehaviour = hurtbox.characterBehaviour;

            if (!healBox)
            {
                // Elemental counter hits replace the attack. The target receives only the damage
                // type, with zero damage, stun and knockback and no status effects. No source is
                // passed, so the hurtbox's achievement hook is not called.
                if ((damageType == Global.DamageType.water && hurtbox.actor.status_burning) || (damageType == Global.DamageType.water && hurtbox.actor.status_poison))
                {
                    hurtbox.TakeDamage(0, 0, 0, 0, 0, 0, new List<Global.StatusEffects>(), Global.DamageType.water, new AttackProperties(), false);
                }
                else if (damageType == Global.DamageType.fire && (hurtbox.actor.status_chill || hurtbox.actor.status_frozen))
                {
                    hurtbox.TakeDamage(0, 0, 0, 0, 0, 0, new List<Global.StatusEffects>(), Global.DamageType.fire, new AttackProperties(), false);
                }
                else
                {
                    hurtbox.TakeDamage(damage, hitStun, pushBack, angle, knockback, knockbackAngleD, statusEffects,
                        damageType, attackProperties, projectile, signature, this);
                }
                
            }
            else
            {
                // A heal box that qualified through the other-faction clause heals nobody and
                // deals no damage. It still counts as a hit below, with effects and piercing.
                if (faction == hurtbox.faction)
                {
                    hittedActor.HealHP(damage);
                }
            }

            // Turns on the struck character's own knockback hitbox.
            if (createActiveHitbox && hurtbox.characterBehaviour != null)
            {
                hurtbox.characterBehaviour.SetActiveKnockbackHitbox(true);
            }
            
            hit = true;
            
            
            // Only non-projectile hits turn the target. The damage must reach the target's
            // unflinching threshold, the target must be airborne, and it must orient on movement.
            // Its hurtbox armor, already reduced by this hit, must be used up. The target is then
            // turned to face this hitbox.
            if (!projectile && !cannotTurnTarget && hittedCharacterBehaviour != null && hittedActor.damage_unflinchingThreshold <= damage && !hittedActor.state_grounded && hurtbox.armor <= 0 &&
                !hittedCharacterBehaviour.dontOrientOnMovement)
            {
                if (hurtbox.transform.position.x < transform.position.x)
                {
                    hittedCharacterBehaviour.ForceFaceRight();
                }
                else
                {
                    hittedCharacterBehaviour.ForceFaceLeft();
                }
            }
            
            successfulHitCount++;

            if (onHitFreezeFrames > 0 && TimeHandler.instance != null)
            {
                TimeHandler.instance.SetFreezeFrames(onHitFreezeFrames);
            }

            // The attacker gains a flat lifeOnHit per hit, whatever the damage.
            if (lifeOnHit > 0 && signature != null)
            {
                signature.AddHP(lifeOnHit);
            }
            
            

            if (OnHitVfx != null)
            {
                if (signature != null || ignoreSignature)
                {
                    var vfx = CreateVFX(OnHitVfx, signature);

                    if (snapVfxToHitted)
                    {
                        vfx.transform.position = hittedObject.transform.position;
                    }

                    var vfxSettings = vfx.GetComponent<EffectSettings>();
                    if (vfxSettings != null && snapVfxToHitted)
                    {
                        vfxSettings.SetParent(hittedObject.transform);
                    }
                    
                    var tint = vfx.GetComponent<SpriteTinting>();
                    if (tint != null)
                    {
                        // Armor has already been reduced by this hit. Armor 30 with damage 10
                        // leaves 20, which is above 10, so the armor tint is used. Armor 15 leaves
                        // 5, which gets the normal tint, although the hurtbox still dropped stun
                        // and knockback.
                        if (hittedActor.hurtbox.armor > damage)
                        {
                            tint.Tint(Global.vfx_hitArmor);

                            if (EffectsPool.instance != null)
                            {
                                EffectsPool.instance.GetArmorImpactEffect(hittedObject.transform);
                            }
                        }
                        else
                        {
                            tint.Tint(Global.vfx_hitNormal);
                        }
                    }
                }
            }
            
            if (OnHitEnable != null)
            {
                OnHitEnable.SetActive(true);
            }
            
            if (hurtbox.impactEffect != null)
            {
                
                // The ray runs horizontally toward the hurtbox, with the full 3D distance as its
                // length; the effect is mirrored on x when the hurtbox is to the left.
                Vector3 direction = hurtbox.transform.position - transform.position;
                Vector3 dir = transform.position.x < hurtbox.transform.position.x ? Vector3.right : Vector3.left;
                Vector3 scale = transform.position.x < hurtbox.transform.position.x ? Vector3.one : new Vector3(-1, 1, 1);
                
                
                RaycastHit[] hits = Physics.RaycastAll(transform.position, dir, direction.magnitude);
                    
                // With no ray hits, the effect appears at the hitbox; otherwise it appears where
                // the ray meets the struck collider. If the ray hits other colliders but never
                // this one, no effect is spawned.
                if (hits.Length == 0)
                {
                    GameObject vfx = EffectsPool.instance.GetEffect(hurtbox.impactEffect, scale);
                    vfx.transform.position = transform.position;
                    vfx.SetActive(true);
                }
                else
                {
                    for (int j = 0; j < hits.Length; j++)
                    {
                        if (hits[j].collider == other)
                        {
                            GameObject vfx = EffectsPool.instance.GetEffect(hurtbox.impactEffect, scale);
                            vfx.transform.position = hits[j].point;
                            vfx.SetActive(true);
                            break;
                        }
                    }
                }
            }

            if (onHitSfx != null)
            {
                SoundEffectsHandler.instance.PlaySfx(onHitSfx, transform.position);
            }

            if (shakeCameraOnHit > 0 && CameraShakeEffect.instance != null)
            {
                // Intensity comes from shakeCameraOnHit; the second argument is fixed at 20.
                CameraShakeEffect.instance.ShakeCamera(shakeCameraOnHit, 20, transform.position);
            }

            // Each hit by a knockback hitbox costs the actor carrying it 1 point of final damage.
            if (knockbackHitbox && signature != null)
            {
                if (signature != null)
                {
                    signature.TakeFinalDamage(1, false);
                }
            }

            hitCount++;

            // Piercing -2 never ends the hitbox on hurtbox hits. Piercing -1 passes through
            // ordinary hurtboxes but ends on the first shield hurtbox. Other values count down and
            // end at 0 or on any shield: 2 allows two targets, and 0 or 1 allows one.
            if (piercing != -2)
            {
                if (piercing == -1)
                {
                    if (hurtbox.shield)
                    {
                        piercing--;

                        if (hitCount > piercing || hurtbox.shield || piercing == 0)
                        {
                            gameObject.SetActive(false);
                            return;

                        }
                    }
                }
                else
                {
                    piercing--;

                    if (piercing <= 0 || hurtbox.shield)
                    {
                        gameObject.SetActive(false);
                        return;

                    }
                }
            }
        }
    }

    /// <summary>
    /// With an actor, the pooled effect is mirrored to that actor's facing (x scale -1 when facing
    /// left) and placed at the actor; facingLeft is checked last, so it wins if both flags are set.
    /// Without an actor, the effect copies this hitbox's local scale and position. The effect is
    /// activated before it is returned, and callers may move it afterwards.
    /// </summary>
    private GameObject CreateVFX(GameObject fx, Actor actor = null)
    {
        GameObject vfx = null;
        if (actor != null)
        {
            var charBehaviour = actor.GetComponent<ActorCharacterBehaviour>();

            if (charBehaviour != null)
            {
                if (charBehaviour.facingRight)
                {
                    vfx = EffectsPool.instance.GetEffect(fx, Vector3.one, actor.transform);
                }

                if (charBehaviour.facingLeft)
                {
                    vfx = EffectsPool.instance.GetEffect(fx, new Vector3(-1, 1, 1), actor.transform);
                }

                vfx.transform.position = actor.transform.position;
            }
        }
        else
        {
            vfx = EffectsPool.instance.GetEffect(fx, transform.localScale);
            vfx.transform.position = transform.position;
        }

        

        vfx.SetActive(true);
        return vfx;
    }
}
