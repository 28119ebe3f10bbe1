/*
 * Runs one timed attack as a frame-counted state machine driven from FixedUpdate: startup, one or
 * more active windows that switch on hitboxes, then recovery, after which the object is
 * deactivated for pooling or destroyed. OnEnable restores the values stored in Awake, starts the
 * attack and waits until the end of the frame to apply accumulated damage bonuses and copy
 * overrides onto the hitboxes. Hits on the current hitbox grant life and stamina once, spawn hit
 * effects and, at recovery, queue natural follow-up attacks on the owner's character behaviour.
 * Effects spawned with settings are tracked so OnDisable can cancel them and clear the per-use
 * bonuses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Attack : MonoBehaviour
{
    public Actor actor;
    public ActorCharacterBehaviour characterBehaviour;
    /// <summary>
    /// Found in Awake; ForceRecovery uses it to move the movement curve to the recovery frame.
    /// </summary>
    AttackMovement attackMovement;
    /// <summary>
    /// Copied from the owning actor in GetComponents and PayThePrice unless dontChangeFaction is
    /// set, then pushed onto the hitboxes in SetHitboxValues.
    /// </summary>
    public Global.Factions faction;
    public bool dontChangeFaction;
    public bool canBePooled;

    [Header("Cost")]
    public float staminaCost;

    [Header("Frame control")]
    public Vector2 startUp;
    /// <summary>
    /// Frame range, x the first and y the last frame, with both ends inclusive when the hitbox
    /// duration is counted. Example: (7,9) gives three active frames.
    /// </summary>
    public Vector2 active;
    /// <summary>
    /// Used only in single-hitbox mode; when null, activeList and hitboxes drive activation
    /// instead.
    /// </summary>
    public Hitbox hitbox;
    /// <summary>
    /// Frame range of recovery. The attack ends once frameCount reaches recovery.y plus the rolled
    /// variance.
    /// </summary>
    public Vector2 recovery;
    /// <summary>
    /// When not zero, Recover swaps it in for recovery after a successful hit.
    /// </summary>
    public Vector2 recoveryOnHit;
    /// <summary>
    /// Exclusive upper bound for the random extra recovery frames rolled in Recover. A value of
    /// zero adds none.
    /// </summary>
    public int recoveryVariance;
    int currentRecoveryVariance;
    /// <summary>
    /// Detaches the attack from its owner when it activates, so it keeps running on its own.
    /// </summary>
    public bool unparentOnActive;
    /// <summary>
    /// Multi-hitbox mode only. If a window ends and its hitbox has not hit, recovery is forced
    /// once.
    /// </summary>
    public bool stopOnHitMiss;
    bool alreadyMissed;

    [Header("Special frame control")]
    public Vector2[] activeList;
    /// <summary>
    /// Paired by index with activeList: hitboxes[i] is switched on when frameCount reaches
    /// activeList[i].x. It also receives damage bonuses when damage is zero or less.
    /// </summary>
    public Hitbox[] hitboxes;

    [Header("Attack properties")]
    [Tooltip("Replaces value from Hitbox if set. \nLeaves a trail of elemental behind, value = duration \n works only if projectile")]
    public int piercing;
    public int chaining;
    public float damage;
    [Tooltip("Replaces value from Hitbox if set. \nHit stun if hit successful")]
    public int hitStun;
    [Tooltip("Replaces value from Hitbox if set. \nPushback if hit is blocked or no knock back is set")]
    public float pushBack;
    [Tooltip("Replaces value from Hitbox if set. \nKnockback if hit successful")]
    public float knockback;
    [Tooltip("Replaces value from Hitbox if set. \nAngle of the knock back. If facing right, Right is 0, Up is 90")]
    public float knockbackAngle;
    [Tooltip("Adds a static life value if hit is successful")]
    public float lifePerHit;
    [Tooltip("Adds a percentage of damage value as health if hit is successful")]
    public float lifeAbsorb;
    [Tooltip("Adds a static stamina value if hit is successful")]
    public float staminaPerHit;
    [Tooltip("Adds a percentage of damage value as stamina if hit is successful")]
    public float staminaAbsorb;
    [Tooltip("Cannot be stoped, regardless of what an external force does")]
    public bool unstopable;
    [Tooltip("activates the actor property: disappearOnDeath, used for kamikazes, triggers on recovery")]
    public bool activateActorDisapearOnDeath;
    [Tooltip("Set as Super attack")]
    public bool superAttack;

    [Header("Next natural attack")]
    public GameObject nextBasic;
    public GameObject nextStrong;
    [Tooltip("Frames during recovery that the attack can be executed\nIf left as zero, the entire recovery is the window.\nAn attack must have been set previously")]
    public Vector2 naturalComboWindow;
    /// <summary>
    /// When above zero at the end of the attack, it is handed to the character behaviour and the
    /// pending natural attacks are left in place instead of being cleared.
    /// </summary>
    public int extraDelayChance;
    public bool cannotBeCanceled;

    /// <summary>
    /// Counts FixedUpdate ticks since the attack started. It starts at 0 and is incremented before
    /// any frame comparison, so the first checked frame is 1.
    /// </summary>
    int frameCount;
    bool attacking;
    /// <summary>
    /// The hitbox most recently activated. It is read for hit detection and is reset in OnEnable
    /// when the object is reused from the pool.
    /// </summary>
    Hitbox currentHitbox;
    public bool hitSuccess;
    bool inRecovery;

    [Header("Effects")]
    public GameObject effectOnStart;
    public GameObject effectOnActive;
    public GameObject effectOnHit;
    public GameObject effectOnHitAttach;
    public GameObject effectOnRecovery;
    EffectSettings effectOnStartSettings;
    EffectSettings effectOnActiveSettings;
    EffectSettings effectOnHitSettings;
    EffectSettings effectOnHitAttachSettings;
    EffectSettings effectOnRecoverySettings;
    public EffectFrames[] effectOnFrame;
    public EffectFrames[] attachToActor;
    /// <summary>
    /// Settings of effects spawned by CheckEffectsFrames, kept so OnDisable can cancel them.
    /// </summary>
    List<EffectSettings> effectOnFrameSettings;

    /// <summary>
    /// When above zero, the actor gets this many non-activable frames on enable. ForceAttack and
    /// ForceRecovery replace the count with the span that remains.
    /// </summary>
    public int nonActivableFrames;

    /// <summary>
    /// Flat and relative bonuses collected through AddToDamage and SetAdditionalAttackPower. They
    /// are applied once at the end of the enabling frame and zeroed in OnDisable.
    /// </summary>
    float addedDamage;
    float addedPower;
    float originalDamage;
    float originalLifeAbsorb;
    float originalLifePerHit;
    float originalStaminaAborb;
    float originalStamiaPerHit;
    float originalStaminaCost;
    /// <summary>
    /// Per-hitbox damage snapshot taken in Awake, so each reuse starts from the authored values
    /// rather than from values that were already boosted.
    /// </summary>
    float[] originalHitboxDamage;
    bool started;

    /// <summary>
    /// Snapshots the authored stats before any bonus can change them, because OnEnable restores
    /// from these copies on every activation.
    /// </summary>
    private void Awake()
    {
        GetComponents();
        originalDamage = damage;
        originalLifeAbsorb = lifeAbsorb;
        originalLifePerHit = lifePerHit;
        originalStaminaAborb = staminaAbsorb;
        originalStamiaPerHit = staminaPerHit;
        originalStaminaCost = staminaCost;
        // A null hitboxes array gives an empty snapshot, so the restore loop in OnEnable does
        // nothing.
        originalHitboxDamage = new float[hitboxes != null ? hitboxes.Length : 0];
        for (int i = 0; i < originalHitboxDamage.Length; i++)
        {
            if (hitboxes[i] != null)
            {
                originalHitboxDamage[i] = hitboxes[i].damage;
            }
        }
        effectOnFrameSettings = new List<EffectSettings>();
        attackMovement = GetComponent<AttackMovement>();
        // Defaults the combo window to the whole recovery length when no window is set. Example:
        // recovery (10,20) gives (0,10).
        if(nextBasic != null || nextStrong != null)
        {
            if(naturalComboWindow.x == 0 && naturalComboWindow.y == 0)
            {
                naturalComboWindow = new Vector2(0, recovery.y - recovery.x);
            }
        }
    }

    /// <summary>
    /// Runs every time the object is enabled, whether it is new or reused from the pool. It clears
    /// the previous run's hit state and restores the base stats before starting again.
    /// </summary>
    private void OnEnable()
    {
        GetComponents();
        frameCount = 0;
        alreadyMissed = false;
        attacking = false;
        hitSuccess = false;
        inRecovery = false;
        // The hitbox keeps its hit flags across deactivation. Without this reset a reused attack
        // would count the old hit on its first tick.
        if(currentHitbox != null)
        {
            currentHitbox.hit = false;
            currentHitbox.hitCount = 0;
            currentHitbox.hittedActor = null;
            currentHitbox.hittedBlock = false;
            currentHitbox.hittedCharacterBehaviour = null;
            currentHitbox.hittedObject = null;
        }

        // Restoring before the end-of-frame coroutine means bonuses are always applied to base
        // values and never stack across uses.
        damage = originalDamage;
        lifeAbsorb = originalLifeAbsorb;
        lifePerHit = originalLifePerHit;
        staminaAbsorb = originalStaminaAborb;
        staminaPerHit = originalStamiaPerHit;
        staminaCost = originalStaminaCost;
        for (int i = 0; i < originalHitboxDamage.Length; i++)
        {
            if (hitboxes[i] != null)
            {
                hitboxes[i].damage = originalHitboxDamage[i];
            }
        }

        // StartAttack needs actor, which GetComponents has just set from the parents.
        StartAttack();
        if (lifePerHit > 0 && hitbox != null)
        {
            hitbox.lifeOnHit = lifePerHit; 
        }

        // Deferred so that callers who spawn this attack can add damage and power in the same
        // frame before they are applied.
        StartCoroutine(WaitOneFrame());
    }

    /// <summary>
    /// Resolves the owner from the parent hierarchy. Used from Awake and OnEnable, because a pooled
    /// attack may be reparented under a different actor.
    /// </summary>
    void GetComponents()
    {
        actor = GetComponentInParent<Actor>();
        characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();

        if (!dontChangeFaction)
        {
            // Throws if no Actor is found in the parents while dontChangeFaction is false.
            faction = actor.faction;
        }

        if(nonActivableFrames > 0)
        {
            actor.SetNonActivableFrames(nonActivableFrames);
        }
    }

    /// <summary>
    /// Applies the flat bonus first and then the multiplier. Example: damage 10, addedDamage 5,
    /// addedPower 0.2 gives (10+5)*1.2 = 18.
    /// </summary>
    IEnumerator WaitOneFrame()
    {
        yield return new WaitForEndOfFrame();
        // A positive damage value means the attack-level value overrides the hitboxes. Otherwise
        // the bonuses go directly into each entry of hitboxes.
        if(damage > 0)
        {
            damage += addedDamage;
            damage *= 1 + addedPower;
        }
        else
        {
            for(int i = 0; i < hitboxes.Length; i++)
            {
                hitboxes[i].damage += addedDamage;
                hitboxes[i].damage *= 1 + addedPower;
            }
        }
        // Runs after the bonuses so the hitbox receives the boosted damage.
        SetHitboxValues();
    }

    /// <summary>
    /// In single-hitbox mode, each nonzero attack value replaces the hitbox's own value, so zero
    /// means keep the hitbox's setting. In multi-hitbox mode, only faction and owner are copied.
    /// </summary>
    public void SetHitboxValues()
    {
        if (hitbox != null)
        {
            if (!dontChangeFaction)
            {
                hitbox.faction = faction;
            }
            if (actor != null)
            {
                hitbox.signature = actor;
            }
            // Zero is treated as not set for every override below, so an override cannot force a
            // hitbox value to zero.
            if (piercing != 0)
            {
                hitbox.piercing = piercing;
            }
            if (damage != 0)
            {
                hitbox.damage = damage;
            }
            if (hitStun != 0)
            {
                hitbox.hitStun = hitStun;
            }
            if (pushBack != 0)
            {
                hitbox.pushBack = pushBack;
            }
            if (knockback != 0)
            {
                hitbox.knockback = knockback;
            }
            if (knockbackAngle != 0)
            {
                hitbox.knockbackAngle = knockbackAngle;
            }
        }
        else
        {
            // Damage, stun and knockback overrides are not copied here; multi-hitbox attacks keep
            // the values on each hitbox.
            for (int i = 0; i < hitboxes.Length; i++)
            {
                if (!dontChangeFaction)
                {
                    hitboxes[i].faction = faction;
                }
                if(actor != null)
                {
                    hitboxes[i].signature = actor;
                }
            }
        }
    }

    /// <summary>
    /// Rescales every phase by dividing its length and rounding up, then lays the phases end to
    /// end. Example at speed 2 with startUp (0,6), active (7,9), recovery (10,20): startUp becomes
    /// (0,3), active (4,5), recovery (6,11).
    /// </summary>
    public void SetAttackSpeed(float atkSpeed)
    {
        // startUp.y is overwritten with the scaled length, not startUp.x plus the length.
        float start = startUp.y - startUp.x;
        start = Mathf.Ceil(start / atkSpeed);
        startUp = new Vector2(startUp.x, start);

        float act = active.y - active.x;
        act = Mathf.Ceil(act / atkSpeed);
        // Active and recovery are rebuilt to start one frame after the previous phase ends, so any
        // original gaps between phases are dropped.
        active = new Vector2(start + 1, start + 1 + act);

        float rec = recovery.y - recovery.x;
        rec = Mathf.Ceil(rec / atkSpeed);
        recovery = new Vector2(active.y + 1, active.y+ 1 + rec);

        // A zero recoveryOnHit means none is set, so it is left at zero and Recover keeps using
        // recovery.
        if (recoveryOnHit != Vector2.zero)
        {
            float rec2 = recoveryOnHit.y - recoveryOnHit.x;
            rec2 = Mathf.Ceil(rec2 / atkSpeed);
            recoveryOnHit = new Vector2(active.y + 1, active.y + 1 + rec2);
        }
        
        AnimationOverwrite ao = GetComponent<AnimationOverwrite>();
        if(ao != null)
        {
            ao.ChangeAnimationSpeed(atkSpeed);
        }

        AttackMovement atkMovement = GetComponent<AttackMovement>();
        if (atkMovement != null)
        {
            atkMovement.ChangeSpeed(atkSpeed);
        }

        HurtboxPerFrameModifier hurtboxMod = GetComponent<HurtboxPerFrameModifier>();
        if(hurtboxMod != null)
        {
            hurtboxMod.ChangeSpeed(atkSpeed);
        }
    }

    /// <summary>
    /// Accumulates a flat bonus. It only takes effect in WaitOneFrame, so it must be called before
    /// the end of the frame in which the attack is enabled.
    /// </summary>
    public void AddToDamage(float additionalDamage)
    {
        addedDamage += additionalDamage;
    }

    /// <summary>
    /// Changes the current damage at once, bypassing the deferred bonus step. It uses the same
    /// positive-damage test to choose between the attack value and the hitboxes.
    /// </summary>
    public void AddToFinalDamage(float additionalDamage)
    {
        if (damage > 0)
        {
            damage += additionalDamage;
        }
        else
        {
            for (int i = 0; i < hitboxes.Length; i++)
            {
                hitboxes[i].damage += additionalDamage;
            }
        }
    }

    /// <summary>
    /// Adds to the relative multiplier applied in WaitOneFrame. Example: two calls of 0.1 give a
    /// factor of 1.2.
    /// </summary>
    public void SetAdditionalAttackPower(float additionalPower)
    {
        addedPower += additionalPower;
    }

    /// <summary>
    /// Multiplies the current damage at once. Example: damage 18 with 0.5 gives 27.
    /// </summary>
    public void SetAdditionalFinalAttackPower(float additionalPower)
    {
        if(damage > 0)
        {
            damage *= 1+additionalPower;
        }else
        {
            for(int i = 0; i < hitboxes.Length; i++)
            {
                hitboxes[i].damage *= 1 + additionalPower;
            }
        }
    }

    /// <summary>
    /// Charges stamina when the cost is zero or more and the actor can afford it. Otherwise it
    /// plays the low-stamina cue when there is a player and clears the character's current attack,
    /// so the caller must not start the attack.
    /// </summary>
    public bool PayThePrice() //Returns if can pay
    {
        if(actor == null)
        {
            actor = GetComponentInParent<Actor>();
            characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();
            faction = actor.faction;
        }

        // The actor lookup above means this can run before OnEnable has set actor.
        if (staminaCost >= 0 && actor.CheckStamina(staminaCost))
        {
            actor.ConsumeStamina(staminaCost);
            return true;
        }
        else
        {
            // Reached for a negative cost as well as for a cost the actor cannot afford.
            if(actor.player != null)
            {
                actor.player.PlayLowStamina();
            }
            characterBehaviour.currentAttack = null;
            return false;
        }
    }

    /// <summary>
    /// Check without side effects against any actor. A zero cost passes without asking the actor.
    /// </summary>
    public bool CanPayPrice(Actor actor)
    {
        // Unlike PayThePrice, a negative cost is passed to CheckStamina here.
        if(staminaCost == 0 || actor.CheckStamina(staminaCost))
        {
            return true;
        }
        else { return false; }
    }

    /// <summary>
    /// Advances the attack one frame per physics tick. Hit rewards are handled first, then phase
    /// transitions, the end of the attack, unparenting and frame-timed effects. Nothing advances
    /// while the game is paused, so frame counts stay in step with the paused animation.
    /// </summary>
    private void FixedUpdate()
    {
        if (GeneralGameController.instance.IsPaused())
        {
            return;
        }
        // Only the most recently activated hitbox is checked; in multi-hitbox mode an earlier
        // hitbox's hit is read only while it is still current.
        if (currentHitbox != null)
        {
            // hitSuccess latches, so rewards and hit effects are granted once per use even if the
            // hitbox reports several hits.
            if (currentHitbox.hit && !hitSuccess)
            {
                // A negative cost is charged on hit rather than when the attack starts.
                if(staminaCost < 0)
                {
                    actor.ConsumeStamina(staminaCost);
                }
                if(lifePerHit > 0)
                {
                    actor.AddHP(lifePerHit);
                }
                if(lifeAbsorb > 0)
                {
                    // Absorb values are fractions of the hitbox damage. Example: damage 20 with
                    // lifeAbsorb 0.25 heals 5.
                    actor.AddHP(currentHitbox.damage * lifeAbsorb);
                }
                if(staminaPerHit > 0)
                {
                    actor.AddStamina(staminaPerHit);
                }
                if(staminaAbsorb > 0)
                {
                    actor.AddStamina(currentHitbox.damage * staminaAbsorb);
                }
                // An actor was hit, so the effect is tinted by outcome. A non-actor hit spawns the
                // plain effect further down.
                if (currentHitbox.hittedActor != null)
                {
                    if (effectOnHit != null)
                    {
                        SpriteTinting spriteTinting = CreateVFX(effectOnHit).GetComponent<SpriteTinting>();
                        if (spriteTinting != null)
                        {
                            if (currentHitbox.hittedBlock)
                            {
                                // Blocked takes priority. Armor applies only when the target's
                                // armor is greater than the damage, and every other case uses the
                                // normal tint.
                                spriteTinting.Tint(Global.vfx_hitBlocked);
                                if(EffectsPool.instance != null)
                                {
                                    EffectsPool.instance.GetBlockImpactEffect(currentHitbox.hittedObject.transform);
                                }
                            }
                            else if (currentHitbox.hittedActor.hurtbox.armor > currentHitbox.damage)
                            {
                                spriteTinting.Tint(Global.vfx_hitArmor);
                                if (EffectsPool.instance != null)
                                {
                                    EffectsPool.instance.GetArmorImpactEffect(currentHitbox.hittedObject.transform);
                                }
                            }
                            else
                            {
                                spriteTinting.Tint(Global.vfx_hitNormal);
                            }
                        }
                    }
                    // Parented to the hit actor so it follows the target.
                    if (effectOnHitAttach != null)
                    {
                        GameObject vfx = CreateVFX(effectOnHitAttach);
                        vfx.transform.parent = currentHitbox.hittedActor.transform;
                        vfx.transform.position = currentHitbox.hittedActor.transform.position;
                    }
                }
                else if (effectOnHit != null)
                {
                    // The settings are kept so OnDisable can cancel this effect.
                    CreateVFX(effectOnHit, null, out effectOnHitSettings);
                }

                hitSuccess = true;
            }
        }
        
        // attacking is set in StartUp, so nothing below runs until OnEnable has started the
        // attack.
        if (attacking)
        {
            // Incremented before the comparisons, so a phase starting at frame n triggers on the
            // nth tick.
            frameCount += 1;
            if (hitbox != null)
            {
                // Equality is used, so activation fires exactly once per pass; ForceAttack relies
                // on this by setting the count one frame earlier.
                if ((int)active.x == frameCount)
                {
                    Activate(active, hitbox);
                }
                // Recovery starts on the first frame after the active window. The inRecovery flag
                // keeps Recover from running twice.
                if ((int)active.y < frameCount && !inRecovery)
                {
                    Recover();
                }
            }
            else
            {
                for(int i = 0; i < activeList.Length; i++)
                {
                    // A window counts as missed once frameCount passes its end without a hit.
                    // alreadyMissed stops a second forced recovery, and the break skips later
                    // activations this tick.
                    if(stopOnHitMiss && !alreadyMissed && (int)activeList[i].y < frameCount && !hitboxes[i].hit)
                    {
                        ForceRecovery();
                        alreadyMissed = true;
                        break;
                    }

                    if ((int)activeList[i].x == frameCount)
                    {
                        Activate(activeList[i], hitboxes[i]);
                    }
                }
                // Recovery begins after the last window in the list, so activeList is expected in
                // frame order.
                if (activeList.Length > 0 && frameCount > activeList[activeList.Length - 1].y && !inRecovery)
                {
                    Recover();
                }
            }

            // End of the attack: recovery end plus the variance rolled in Recover. Example:
            // recovery.y 20 with variance 2 ends on tick 22.
            if(frameCount >= recovery.y + currentRecoveryVariance)
            {
                if(characterBehaviour != null)
                {
                    // With an extra delay chance, the queued natural attacks are kept and the
                    // actor is not marked activable here.
                    if(extraDelayChance > 0)
                    {
                        characterBehaviour.extraDelayChance = extraDelayChance;
                    }
                    else
                    {
                        characterBehaviour.naturalAttack = null;
                        characterBehaviour.naturalStrong = null;
                        characterBehaviour.currentAttackComp = null;
                        actor.activable_frame = true;
                    }
                }
                else if(actor != null)
                {
                    actor.activable_frame = true;
                }

                // Pooled attacks are deactivated, which runs OnDisable. Others are destroyed,
                // which also runs OnDisable.
                if(canBePooled)
                {
                    if (characterBehaviour != null)
                    {
                        characterBehaviour.currentAttack = null;
                        characterBehaviour.currentAttackComp = null;
                        actor.activable_frame = true;
                    }
                    gameObject.SetActive(false);
                }
                else
                {
                    Destroy(gameObject);
                }
            }

            // The default of -1 turns this off. A positive value detaches the attack at that exact
            // frame.
            if(unparentOnFrame > 0)
            {
                if (unparentOnFrame == frameCount)
                {
                    transform.parent = null;
                    characterBehaviour.currentAttack = null;
                    characterBehaviour.currentAttackComp = null;
                }
            }

            CheckEffectsFrames();
            CheckAttachToActor();
        }
    }

    /// <summary>
    /// Sets recoveryLag to -1, starts the startup phase and blocks the actor from acting, since
    /// actor.activable_frame is false until the attack ends.
    /// </summary>
    public void StartAttack()
    {
        actor.recoveryLag = -1;
        StartUp();
        actor.activable_frame = false;
        started = true;
    }

    /// <summary>
    /// Skips the startup: the count is set one frame before active.x so the next tick reaches it
    /// and activates, and the animations jump to match.
    /// </summary>
    public void ForceAttack()
    {
        if(nonActivableFrames > 0)
        {
            // The lock covers the remaining span from the active start to the recovery end.
            actor.SetNonActivableFrames((int)(recovery.y - active.x));
        }
        frameCount = (int)active.x - 1;
        if(characterBehaviour.animationHandler != null)
        {
            characterBehaviour.animationHandler.GoToFrame(frameCount);
        }
        if(characterBehaviour.animation3DHandler != null)
        {
            characterBehaviour.animation3DHandler.GoToFrame(frameCount);
        }
        if(currentHitbox != null)
        {
            Destroy(currentHitbox.gameObject);
        }
    }

    /// <summary>
    /// Reports the startup length to the actor and turns on frame counting.
    /// </summary>
    void StartUp()
    {
        // Counted as y−x without the +1 used for active and recovery. Example: (0,6) gives 6.
        int count = (int)startUp.y - (int)startUp.x;
        actor.startupLag = count;
        attacking = true;
        if (effectOnStart != null)
        {
            CreateVFX(effectOnStart, actor, out effectOnStartSettings);
        }
    }

    /// <summary>
    /// Switches on the given hitbox for its window and makes it current for hit checks. Example:
    /// window (7,9) gives a duration of 3 frames.
    /// </summary>
    void Activate(Vector2 active, Hitbox hitbox)
    {
        int count = (int)active.y - (int)active.x + 1;
        actor.startupLag = 0;
        actor.activeFrames = count;
        hitbox.durationFrames = count;
        hitbox.gameObject.SetActive(true);
        currentHitbox = hitbox;

        if (effectOnActive != null)
        {
            CreateVFX(effectOnActive, actor, out effectOnActiveSettings);
        }

        // Once detached, the character behaviour no longer treats this as its current attack, and
        // Recover will drop the owner references.
        if (unparentOnActive)
        {
            transform.parent = null;
            characterBehaviour.currentAttack = null;
            characterBehaviour.currentAttackComp = null;
        }
    }

    /// <summary>
    /// Jumps straight to recovery.x, moves movement and animations to that frame, removes the
    /// current hitbox and then runs the normal recovery step.
    /// </summary>
    public void ForceRecovery()
    {
        if (nonActivableFrames > 0)
        {
            actor.SetNonActivableFrames((int)(recovery.y - recovery.x));
        }
        // Because the count now sits at recovery.x, the end check still waits the full recovery
        // length plus variance.
        frameCount = (int)recovery.x;
        if (attackMovement != null)
        {
            attackMovement.SetFrame(frameCount);
        }
        if (characterBehaviour.animationHandler != null)
        {
            characterBehaviour.animationHandler.currentSpriteAnimation.forcePlay = false;
            characterBehaviour.animationHandler.GoToFrame(frameCount);
        }
        if (characterBehaviour.animation3DHandler != null)
        {
            characterBehaviour.animation3DHandler.GoToFrame(frameCount);
        }
        if (currentHitbox != null)
        {
            Destroy(currentHitbox.gameObject);
        }
        Recover();
    }

    /// <summary>
    /// Runs once at the start of recovery. It sets the recovery lag, rolls the extra frames and,
    /// for attacks still attached, queues natural follow-ups and triggers the recovery effect.
    /// </summary>
    void Recover()
    {
        if(actor == null)
        {
            return;
        }
        // Chosen only after a hit during this use, because OnEnable resets hitSuccess.
        if(hitSuccess && recoveryOnHit != Vector2.zero)
        {
            recovery = recoveryOnHit;
        }

        int count = (int)recovery.y - (int)recovery.x + 1;
        // The random state is seeded from the actor's current HP, so the same HP gives the same
        // variance.
        UnityEngine.Random.InitState((int)actor.HP);
        currentRecoveryVariance = UnityEngine.Random.Range(0, recoveryVariance);
        // Detached attacks still report lag to the actor, then drop their owner references. Later
        // Recover calls stop at the first check because actor is null.
        if (unparentOnActive || unparentOnFrame > 0)
        {
            if(actor != null)
            {
                actor.activeFrames = 0;
                actor.recoveryLag = count;
            }
            actor = null;
            characterBehaviour = null;
            return;
        }

        actor.activeFrames = 0;
        actor.recoveryLag = count;
        // Natural follow-ups share one window, so when both are set the later assignment simply
        // writes the same value.
        if (nextBasic != null && characterBehaviour != null)
        {
            characterBehaviour.naturalAttack = nextBasic;
            characterBehaviour.naturalWindow = naturalComboWindow;
        }
        if (nextStrong != null && characterBehaviour != null)
        {
            characterBehaviour.naturalStrong = nextStrong;
            characterBehaviour.naturalWindow = naturalComboWindow;
        }
        inRecovery = true;
        if(effectOnRecovery != null)
        {
            CreateVFX(effectOnRecovery, actor, out effectOnRecoverySettings);
        }

        // Marks the owner to disappear on death, for example a kamikaze that goes away after its
        // strike.
        if(activateActorDisapearOnDeath)
        {
            actor.disapearOnDeath = true;
        }
    }

    /// <summary>
    /// Multiplies the x and y of the scale factor on spawned effects that have EffectSettings.
    /// </summary>
    public float effectScale = 1;
    /// <summary>
    /// Gets a pooled effect, placed at this attack's position. With an actor, it is mirrored by
    /// facing and placed under the actor's transform; without one, it takes this attack's local
    /// scale.
    /// </summary>
    GameObject CreateVFX(GameObject fx, Actor actor = null, EffectSettings settings = null)
    {
        GameObject vfx = null;
        if(actor != null)
        {
            if (characterBehaviour.facingRight)
            {
                vfx = EffectsPool.instance.GetEffect(fx, Vector3.one, actor.transform);
            }
            if (characterBehaviour.facingLeft)
            {
                vfx = EffectsPool.instance.GetEffect(fx, new Vector3(-1, 1, 1), actor.transform);
            }
        }
        else
        {
            // Hit effects come through here, so they are not attached to the owner.
            vfx = EffectsPool.instance.GetEffect(fx, transform.localScale);
        }

        vfx.transform.position = transform.position;
        EffectSettings s = vfx.GetComponent<EffectSettings>();
        // this.actor is the attack's owner, which can differ from the actor parameter. Effects
        // that follow their parent are attached to the owner.
        if (s != null && this.actor != null)
        {
            if (s.followParent)
            {
                vfx.transform.parent = this.actor.transform;
            }
            s.scaleFactor = new Vector3(1 * effectScale, 1 * effectScale, 1);
            settings = s;
        }
        vfx.SetActive(true);
        return vfx;
    }
    /// <summary>
    /// Same spawning rules as the overload above, but the EffectSettings found on the effect is
    /// returned so the caller can cancel it later. It is null when the effect has none or the owner
    /// is gone.
    /// </summary>
    GameObject CreateVFX(GameObject fx, Actor actor, out EffectSettings settings)
    {
        GameObject vfx = null;
        settings = null;
        if (actor != null)
        {
            if (characterBehaviour.facingRight)
            {
                vfx = EffectsPool.instance.GetEffect(fx, Vector3.one, actor.transform);
            }
            if (characterBehaviour.facingLeft)
            {
                vfx = EffectsPool.instance.GetEffect(fx, new Vector3(-1, 1, 1), actor.transform);
            }
        }
        else
        {
            vfx = EffectsPool.instance.GetEffect(fx, transform.localScale);
        }

        vfx.transform.position = transform.position;
        EffectSettings s = vfx.GetComponent<EffectSettings>();
        if (s != null && this.actor != null)
        {
            if (s.followParent)
            {
                vfx.transform.parent = this.actor.transform;
            }
            s.scaleFactor = new Vector3(1 * effectScale, 1 * effectScale, 1);
            settings = s;
        }
        vfx.SetActive(true);
        return vfx;
    }

    /// <summary>
    /// Spawns each configured effect on its exact frame, mirrored by facing. Effects set to follow
    /// their parent are attached to the attack rather than the actor, and their settings are
    /// recorded for cancelling.
    /// </summary>
    void CheckEffectsFrames()
    {
        for(int i = 0; i < effectOnFrame.Length; i++)
        {
            if (frameCount == effectOnFrame[i].frame)
            {
                GameObject vfx = EffectsPool.instance.GetEffect(effectOnFrame[i].effect);
                EffectSettings vfxSettings = vfx.GetComponent<EffectSettings>();
                // Any facing other than right is treated as left here, unlike CreateVFX, which
                // checks both flags.
                if (characterBehaviour.facingRight)
                {
                    vfx.transform.localScale = Vector3.one;
                }
                else
                {
                    vfx.transform.localScale = new Vector3(-1, 1, 1);
                }

                vfx.transform.position = transform.position;

                if (vfxSettings != null)
                {
                    // Attached to the attack's own transform, so the effect moves with the attack,
                    // including after it is unparented.
                    if (vfxSettings.followParent)
                    {
                        vfx.transform.parent = transform;
                    }
                    effectOnFrameSettings.Add(vfxSettings);
                }
                vfx.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Instantiates a new copy of each configured effect on its frame, as a child of the owner,
    /// outside the effects pool.
    /// </summary>
    void CheckAttachToActor()
    {
        if(attachToActor != null)
        {
            for (int i = 0; i < attachToActor.Length; i++)
            {
                if (attachToActor[i] != null)
                {
                    if (frameCount == attachToActor[i].frame)
                    {
                        // Returns from the whole method, so no later entries are spawned on this
                        // frame once the owner has been dropped.
                        if (actor == null)
                        {
                            return;
                        }
                        // These copies are not tracked, so OnDisable does not cancel them.
                        GameObject vfx = Instantiate(attachToActor[i].effect, actor.transform);
                        vfx.transform.position = actor.transform.position;
                        vfx.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs on pooling and on destruction. It ends the super state, cancels the tracked effects and
    /// clears the per-use bonuses and owner references, so the next OnEnable starts from a clean
    /// state.
    /// </summary>
    private void OnDisable()
    {
        if (superAttack && actor != null)
        {
            actor.inSuper = false;
        }

        if(effectOnStartSettings != null)
        {
            effectOnStartSettings.TryCancel();
        }
        if(effectOnActiveSettings != null)
        {
            effectOnActiveSettings.TryCancel();
        }
        if(effectOnHitSettings != null)
        {
            effectOnHitSettings.TryCancel();
        }
        if(effectOnRecoverySettings != null)
        {
            effectOnRecoverySettings.TryCancel();
        }
        if(effectOnFrameSettings != null)
        {
            for(int i = 0; i < effectOnFrameSettings.Count; i++)
            {
                effectOnFrameSettings[i].TryCancel();
            }           
        }
        // Zeroed so that bonuses from one use do not carry into the next WaitOneFrame.
        addedDamage = 0;
        addedPower = 0;
        actor = null;
        characterBehaviour = null;
    }
    /// <summary>
    /// Frame at which a running attack detaches from its owner. The default of -1 means never.
    /// </summary>
    public int unparentOnFrame = -1;
}
