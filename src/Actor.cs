/*
 * Holds the combat stats, state flags and elemental status effects of one character or building,
 * and resolves every incoming hit against them. UpdateMe and FixedUpdateMe are not Unity message
 * names, so they run only when another object calls them. UpdateMe ticks status timers in seconds,
 * applies the burn and poison ticks those timers flag, and runs regeneration. FixedUpdateMe counts
 * down per-frame counters such as hitStun, blockStun and attack lag, and runs the death timer.
 * TakeDamage filters a hit, turns it into finaldmg through avoidance rolls and resistances,
 * applies status, flinch and knockback, then hands the amount to TakeFinalDamage, which drains
 * shield before HP and starts death. State changes go through TrySetState, which refuses a state
 * while blocking flags are set, or through OverTrySetState for the looser return to normal; both
 * end in SetState.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Rewired;

/// <summary>
/// Expects a Rigidbody on the same GameObject, which tumbling, knockback, pushback and Launch use
/// directly, and a Hurtbox among its children, which is switched off on death.
/// </summary>
public class Actor : MonoBehaviour
{
    /// <summary>
    /// These handlers are filled in Start from components on the same GameObject. Each may be
    /// missing, and every use in this class checks for null first.
    /// </summary>
    public AnimationHandler animationHandler { get; set; }
    public Animation3DHandler animation3DHandler { get; set; }
    public DogPassiveHandler passiveHandler { get; set; }
    public PlayerBase playerBase { get; set; }

    /// <summary>
    /// Recomputed from the world position in Awake, in Start, and then on every second UpdateMe
    /// call for actors that are not buildings, whenever a GridSystem exists.
    /// </summary>
    public Vector2 gridCoords;

    /// <summary>
    /// While the actor is confused this holds Factionless, and the real value waits in myFaction
    /// until confusion ends.
    /// </summary>
    public Global.Factions faction; // Faction identifier

    /// <summary>
    /// Optional. When present, TakeDamage asks it whether the hitting hitbox id may damage this
    /// actor, or fits its attack sequence, before any damage is computed.
    /// </summary>
    private AttackSignatureCheck attackCheck;

    public GameObject visualObject;
    /// <summary>
    /// A PlayerBase on this same GameObject. When one exists, TakeDamage never makes the rigidbody
    /// non-kinematic.
    /// </summary>
    private PlayerBase headquarters;
    /// <summary>
    /// A non-null value marks a player-driven actor. Such an actor is never destroyed on death, may
    /// trigger game over, receives controller vibration, and skips the death blink.
    /// </summary>
    public Player player;

    [Tooltip("parent will take damage from child, use with care")]
    public Actor parentActor;
    public ActorExtraSoundEffects extraSoundEffects;
    public bool shakeOnHit;

    public bool biological = true;
    public bool intangible = false;
    /// <summary>
    /// Blocks TakeDamage unless the attack has ignoreInvulnerable, blocks TakeFinalDamage unless
    /// its ignoreInvulnerable argument is true, and stops burn and poison ticks altogether.
    /// </summary>
    public bool invulnerable = false;
    public bool pacifist;
    /// <summary>
    /// A boss registers with BossUI on each enable and pushes every HP change to it.
    /// </summary>
    public bool boss;
    public bool cannotBeAimedAt;
    /// <summary>
    /// Lets a building take plain siege damage instead of the doubled amount.
    /// </summary>
    public bool ignoreSiege;
    /// <summary>
    /// Removes a dead actor on its first dead fixed frame instead of waiting for framesDead to run
    /// out.
    /// </summary>
    public bool disapearOnDeath;
    /// <summary>
    /// Keeps the body forever: no death timer is started and the object is never destroyed.
    /// </summary>
    public bool doNotDisappearOnDeath;
    public bool cannotBeKnockedBack;
    public bool cannotBeSnapped;
    public bool projectileInmune;
    /// <summary>
    /// Gates only the timed buildup in Update_Super_Build. Super gained from hits through AddSuper
    /// still arrives.
    /// </summary>
    public bool canChargeSuper;
    /// <summary>
    /// Set to a prefab in the inspector. Start replaces it with an instance parented to this actor.
    /// </summary>
    public LifeBar lifebar;
    /// <summary>
    /// Mechanical actors take extra electric damage with an extra shock roll, and take neither
    /// damage nor poison from poison hits.
    /// </summary>
    public bool mechanical;
    /// <summary>
    /// Buildings skip flinch and knockback from damage and refuse most TrySetState targets. Siege
    /// damage against them is doubled unless ignoreSiege is set.
    /// </summary>
    public bool building;
    /// <summary>
    /// A shield actor does not turn visualObject back on in OnEnable.
    /// </summary>
    public bool shield;

    [Header("Main Stats")]
    public float MaxHP = 1; public float HP = 1;
    /// <summary>
    /// HP5 is the amount added each time HPRTimeCounter runs out, which happens every
    /// HealthRegenTime seconds.
    /// </summary>
    public float HP5, HP5PerLevel;
    public float MaxSTA = 1; public float STA = 1;
    /// <summary>
    /// shieldValue absorbs damage before HP does in TakeFinalDamage.
    /// </summary>
    public float shieldValue, maxShield;
    /// <summary>
    /// STA1 is the stamina added each time STARTimeCounter runs out.
    /// </summary>
    public float STA1 = 1, STA1PerLevel;
    /// <summary>
    /// CanSuper is true once SuperBuildup reaches MaxSuper. Buildup is clamped to MaxSuper on every
    /// gain.
    /// </summary>
    public float MaxSuper, SuperBuildup;
    /// <summary>
    /// Added to SuperBuildup each time SuperRTimeCounter runs out, passing through AddSuper and its
    /// per-call cap.
    /// </summary>
    public float SuperRegenPer2;

    [Tooltip("Checking this makes you consume hp instead of stamina")]
    public bool bloodMagic;

    [Header("Multiplayer modifiers")]
    [Tooltip("multiplied per active player")]
    public float multiplayer_hpPercentIncrease;
    /// <summary>
    /// Added to damage_unflinchingThreshold in Awake, once per player beyond the first. Example:
    /// threshold 5, armor 2 and 3 players gives 9.
    /// </summary>
    [Tooltip("multiplied per active player")]
    public float multiplayer_unflinchArmor;

    [Header("Secondary Stats")]
    [Range(0.5f, 2.5f)]
    public float weight = 1.0f;
    /// <summary>
    /// Scales the incoming hitStun when it replaces the current one. Example: 20 frames at 0.5
    /// gives 10.
    /// </summary>
    public float hitstunMultiplier = 1.0f;

    [Header("Resistances")]
    public float resistance_physical;
    public float resistance_fire;
    public float resistance_electric;
    public float resistance_water;
    public float resistance_ice;
    public float resistance_poison;

    [Header("Avoidance")]
    public float avoid_physical;
    public float avoid_fire;
    public float avoid_electric;
    public float avoid_water;
    public float avoid_ice;
    public float avoid_poison;

    [Header("Armor")]
    public float damage_unflinchingThreshold;
    /// <summary>
    /// When true, projectile hits never put the actor into hitstun or blockstun extension.
    /// </summary>
    public bool projectile_unflinching;

    /// <summary>
    /// Becomes false while startupLag or activeFrames is counting. A pending shock stun waits for
    /// this to be true.
    /// </summary>
    public bool free_frame = true;
    /// <summary>
    /// Becomes false while non_activableFrames or recoveryLag is counting, and true again once both
    /// reach 0.
    /// </summary>
    public bool activable_frame = true;

    [Header("State")]
    public Global.ActorStates currentState;
    /// <summary>
    /// SetState clears all of these before setting new ones. TakeFinalDamage also sets state_dead
    /// directly.
    /// </summary>
    public bool state_normal { get; set; }
    public bool state_aerial { get; set; }
    public bool state_hitStun { get; set; }
    public bool state_blockStun { get; set; }
    public bool state_grabbing { get; set; }
    public bool state_grabbed { get; set; }
    public bool state_tumble { get; set; }
    public bool state_grounded { get; set; }
    public bool state_stunned { get; set; }
    public bool state_shockStunned { get; set; }
    public bool state_confused { get; set; }
    public bool state_rooted { get; set; }
    public bool state_frozen { get; set; }
    public bool state_disabled { get; set; }
    public bool state_dead { get; set; }

    [Header("Status")]
    public bool status_stunned;
    public bool status_postStunned;
    public bool status_burning;
    public bool status_poison;
    public bool status_infect;
    public bool status_shocked;
    public bool status_shockStunned;
    public bool status_shockStunnedPotencial;
    public bool status_slowed;
    public bool status_chill;
    public bool status_frozen;
    public bool status_postFrozen;
    public bool status_rooted;
    public bool status_confused;
    public bool status_wet;
    public bool status_emp;

    /// <summary>
    /// Each effect object is fetched from EffectsPool the first time its status is applied, then
    /// kept, so later applications reuse it.
    /// </summary>
    private GameObject status_stunned_effect_vfx;
    private GameObject status_burning_effect_vfx;
    private GameObject status_poison_effect_vfx;
    private GameObject status_shocked_effect_vfx;
    private GameObject status_chilled_effect_vfx;
    private GameObject status_frozen_effect_vfx;
    private GameObject status_rooted_effect_vfx;
    private GameObject status_confused_effect_vfx;
    private GameObject status_wet_effect_vfx;
    private GameObject status_emp_effect_vfx;

    /// <summary>
    /// Seconds of stun left. While above 0, FixedUpdateMe keeps trying to enter the stunned state.
    /// </summary>
    private float stunDuration;

    /// <summary>
    /// Seconds during which Status_ApplyStun refuses a new stun.
    /// </summary>
    private float postStunDuration;

    /// <summary>
    /// Copied from Time.deltaTime at the start of each unpaused UpdateMe. Every status timer counts
    /// down with it, so timers stand still while paused.
    /// </summary>
    private float deltaTime;

    /// <summary>
    /// Raised by Update_Status_Burning when a tick is due, and consumed by Update_Damage_Burn later
    /// in the same UpdateMe.
    /// </summary>
    private bool takeBurningDmg;
    /// <summary>
    /// Scales each burn tick. Capped at maxBurningPoints whenever points are added.
    /// </summary>
    public int burningPoints;
    /// <summary>
    /// Raised to an attack's maxFirePoints when that is higher, and reset to 1 whenever burning
    /// ends.
    /// </summary>
    public int maxBurningPoints = 1;
    /// <summary>
    /// Seconds until the next burn tick.
    /// </summary>
    private float burningSecondsCounter;

    private float shockStunDuration;
    /// <summary>
    /// Seconds until the next chance of a shock stun while shocked.
    /// </summary>
    private float shockInterval;

    private float empDuration;

    public float slowRate;
    /// <summary>
    /// Each point slows stamina regen by status_chill_slowDown × (1 − resistance_ice). When the
    /// total reaches 1, the actor freezes.
    /// </summary>
    public int chillPoints;
    public float chillSlowDown; // Only for displayment in GUI
    /// <summary>
    /// Each time this runs out, one chill point is removed.
    /// </summary>
    private float chillRemovalTimeCounter;

    /// <summary>
    /// Seconds during which Status_ApplyFrozen and Status_ApplyChill refuse new ice effects.
    /// </summary>
    private float postFrozenDuration;

    private bool takePoisonDmg;
    /// <summary>
    /// Scales each poison tick. Capped at maxPoisonPoints, which attacks can raise and which goes
    /// back to 1 when poison ends.
    /// </summary>
    public int poisonPoints;
    public int maxPoisonPoints = 1;
    /// <summary>
    /// Seconds until the next poison tick.
    /// </summary>
    private float poisonSecondsCounter;

    private float confusedDuration;
    /// <summary>
    /// Holds the real faction while confused, written only on the first application so that
    /// repeated confusion cannot save Factionless.
    /// </summary>
    private Global.Factions myFaction;

    [Header("Status Inmunity")]
    public bool inmune_stunned;
    public bool inmune_burning;
    public bool inmune_poison;
    public bool inmune_infect;
    public bool inmune_shocked;
    public bool inmune_slowed;
    public bool inmune_chill;
    public bool inmune_frozen;
    public bool inmune_rooted;
    public bool inmune_confused;
    public bool inmune_wet;
    public bool inmune_emp;

    [Header("Other options")]
    public int deathFramesOverwrite = Global.deathFrames;

    // Timers
    public float HPRTimeCounter { get; set; }

    public float STARTimeCounter { get; set; }

    public float SuperRTimeCounter { get; set; }
    /// <summary>
    /// OnEnable copies these periods from Global values.
    /// </summary>
    public float HealthRegenTime { get; set; }
    public float StaminaRegenTime { get; set; }
    public float SuperRegenTime { get; set; }

    /// <summary>
    /// Set by ConsumeSuper. While true, AddSuper ignores all gains.
    /// </summary>
    public bool inSuper { get; set; }

    /// <summary>
    /// Fixed frames during which the actor cannot act. Entering hitstun or being grabbed zeroes it.
    /// </summary>
    public int non_activableFrames { get; set; }
    /// <summary>
    /// Counts down one per fixed frame, except while tumbling. When it reaches 0, OverTrySetState
    /// returns the actor to normal.
    /// </summary>
    public int hitStun { get; set; }
    /// <summary>
    /// Counts down only while state_blockStun is set.
    /// </summary>
    public int blockStun { get; set; }
    /// <summary>
    /// Attack phase counters in fixed frames. startupLag and activeFrames tick together, each on
    /// its own, and keep free_frame false. recoveryLag keeps activable_frame false.
    /// </summary>
    public int startupLag { get; set; }
    public int activeFrames { get; set; }
    public int recoveryLag { get; set; }
    /// <summary>
    /// Remaining status durations in seconds. Each initial value keeps the full duration of the
    /// latest application.
    /// </summary>
    public float burningDuration { get; set; }
    public float initialBurningDuration { get; set; }
    public float shockDuration { get; set; }
    public float initialShockDuration { get; set; }
    public float slowDuration { get; set; }
    public float frozenDuration { get; set; }
    public float initialFrostDuration { get; set; }
    public float poisonDuration { get; set; }
    public float initialPoisonDuration { get; set; }
    public float rootedDuration { get; set; }
    public float wetDuration { get; set; }
    /// <summary>
    /// Set to Global.combat_minTumbleFrames on entering tumble. A new tumble is only accepted while
    /// tumbling once this is 0 or less.
    /// </summary>
    public int tumbleFrames { get; set; }

    /// <summary>
    /// The first Hurtbox among the children. It is switched off when the actor dies.
    /// </summary>
    public Hurtbox hurtbox { get; set; }
    /// <summary>
    /// Counts down one per fixed frame while HP is 0 or less. When it reaches 0, a non-player actor
    /// is destroyed.
    /// </summary>
    public int framesDead { get; set; }
    /// <summary>
    /// Set by attacks with ignoreCollisionOnTumble. Cleared on entering normal, hitStun or
    /// grounded.
    /// </summary>
    public bool ignoreCollisionOnTumble { get; set; }
    /// <summary>
    /// Start sets this, so OnEnable registers with TrackerActor only on later enables. Unity runs
    /// OnEnable before Start on the first enable, and Start registers that time.
    /// </summary>
    public bool initiated { get; set; }

    private Rigidbody rigidbody;
    /// <summary>
    /// Blocks TakeDamage even against ignoreInvulnerable attacks. TakeFinalDamage lets
    /// ignoreInvulnerable through it.
    /// </summary>
    public bool godMode { get; set; }
    /// <summary>
    /// Grows only when no shield was up at the moment of damage. Overflow through a shield is not
    /// counted.
    /// </summary>
    public float totalDamageTaken { get; set; }

    /// <summary>
    /// Position at the end of the last UpdateMe. Tumble direction is measured from it.
    /// </summary>
    private Vector2 prevPos;
    private float tumbleAngle;

    /// <summary>
    /// Flips on every UpdateMe, so grid coordinates are recomputed every other call.
    /// </summary>
    private bool switchUpdate;

    /// <summary>
    /// Set when damage launches the actor and cleared in UpdateMe, so at most one launch from
    /// damage lands between two UpdateMe calls.
    /// </summary>
    private bool knockedbackThisFrame;

    /// <summary>
    /// Pooled effect shown at the actor's position by DeathEffect.
    /// </summary>
    public GameObject effectOnDeath;

    // Initiation

    private void Awake() {

        if (GridSystem.instance != null) {
            // Computed here so other objects' Start methods can already read the grid position.
            gridCoords = GridSystem.instance.CheckGridCoords(transform.position);
        }

        attackCheck = GetComponent<AttackSignatureCheck>();

        headquarters = GetComponent<PlayerBase>();

        if (MultiplayerController.instance != null) {

            // Awake runs before OnEnable, so the HP refill in OnEnable already uses the scaled
            // MaxHP.
            MaxHP = MaxHP + (MaxHP * multiplayer_hpPercentIncrease) * (MultiplayerController.instance.players.Count - 1);

            damage_unflinchingThreshold = damage_unflinchingThreshold + (multiplayer_unflinchArmor * (MultiplayerController.instance.players.Count - 1));
        }
    }

    private void Start()
    {
        // Start caches the components. Code that uses the rigidbody, handlers or hurtbox before
        // Start has run finds them unset.
        rigidbody = GetComponent<Rigidbody>();
        hurtbox = GetComponentInChildren<Hurtbox>();
        animationHandler = GetComponent<AnimationHandler>();
        animation3DHandler = GetComponent<Animation3DHandler>();
        passiveHandler = GetComponent<DogPassiveHandler>();
        player = GetComponent<Player>();

        if (GridSystem.instance != null) {
            gridCoords = GridSystem.instance.CheckGridCoords(transform.position);
        }

        if (lifebar != null) {
            // Start runs once per object, so the lifebar is instantiated only once even if the
            // actor is disabled and re-enabled.
            lifebar = Instantiate(lifebar, transform);
        }

        initiated = true;

        TrackerActor.instance.AddActor(this);
    }

    private void OnEnable() {
        // Every enable restores full HP and stamina, so a reactivated actor comes back fresh.
        HP = MaxHP;
        STA = MaxSTA;

        // Each regen counter starts at a full period, so the first regen comes one period after
        // enabling.
        HPRTimeCounter = HealthRegenTime = Global.actor_HP_regenTime;
        STARTimeCounter = StaminaRegenTime = Global.actor_STA_regenTime;
        SuperRTimeCounter = SuperRegenTime = Global.actor_Super_regenTime;

        // The death blink in FixedUpdateMe toggles visualObject and may leave it hidden, so it is
        // switched back on here.
        if (visualObject != null) {

            if (!shield) {
                visualObject.SetActive(true);
            }            
        }

        if (boss && BossUI.instance != null) {
            BossUI.instance.AddBoss(this);
        }

        if (initiated) {
            TrackerActor.instance.AddActor(this);
        }
    }

    /// <summary>
    /// Unconditional change: it clears every state flag, sets those of the new state and plays its
    /// animation, and always returns true. Gated changes go through TrySetState.
    /// </summary>
    public bool SetState(Global.ActorStates state)
    {
        // Reset all flags
        state_normal = false;
        state_aerial = false;
        state_hitStun = false;
        state_blockStun = false;
        state_grabbing = false;
        state_grabbed = false;
        state_tumble = false;
        state_grounded = false;
        state_stunned = false;
        state_shockStunned = false;
        state_confused = false;
        state_rooted = false;
        state_frozen = false;
        state_disabled = false;
        state_dead = false;

        switch (state)
        {
            case Global.ActorStates.state_normal:

                state_normal = true;

                // Leaving a tumble for normal ends any collision exemption the tumble had.
                ignoreCollisionOnTumble = false;

                break;

            case Global.ActorStates.state_aerial:

                state_aerial = true;

                if (animationHandler != null) {
                    animationHandler.PlayFall();
                }

                if (animation3DHandler != null) {
                    animation3DHandler.PlayFall();
                }

                break;
                
            case Global.ActorStates.state_hitStun:

                if (animationHandler != null)
                {
                    animationHandler.PlayGetHit();
                }

                if (animation3DHandler != null)
                {
                    animation3DHandler.PlayGetHit();
                }

                state_hitStun = true;

                // Hitstun overrides any action lock, so the remaining non-activable frames are
                // dropped.
                non_activableFrames = 0;

                ignoreCollisionOnTumble = false;

                break;

            case Global.ActorStates.state_blockStun:

                state_blockStun = true;

                break;

            case Global.ActorStates.state_grabbing:

                state_grabbing = true;

                break;

            case Global.ActorStates.state_grabbed:

                non_activableFrames = 0;

                if (animationHandler != null) {
                    animationHandler.PlayBeGrabbed();
                }

                if (animation3DHandler != null) {
                    animation3DHandler.PlayBeGrabbed();
                }

                state_grabbed = true;

                break;

            case Global.ActorStates.state_tumble:

                if (animationHandler != null) {
                    animationHandler.PlayKnockedback();
                }

                if (animation3DHandler != null) {
                    animation3DHandler.PlayKnockedback();
                }

                // Gravity is switched on here so the launched body falls.
                rigidbody.useGravity = true;

                state_tumble = true;

                tumbleFrames = Global.combat_minTumbleFrames;
                
                break;

            case Global.ActorStates.state_grounded:

                // Landing with no HP turns grounded into death. The death timer is started only if
                // it is not already counting.
                if (HP <= 0)
                {
                    if (!doNotDisappearOnDeath && framesDead <= 0) {
                        framesDead = deathFramesOverwrite;
                    }

                    if (animationHandler != null)
                    {
                        animationHandler.PlayGrounded();
                    }

                    if (animation3DHandler != null)
                    {
                        animation3DHandler.PlayGrounded();
                    }

                    // The hurtbox goes off so the dead body takes no further hits.
                    hurtbox.gameObject.SetActive(false);

                    state_dead = true;
                }
                else {
                    if (animationHandler != null) {
                        animationHandler.PlayGrounded();
                    }

                    if (animation3DHandler != null) {
                        animation3DHandler.PlayGrounded();
                    }

                    // The grounded animation plays for both the dead and the living branch. Only
                    // the flag differs.
                    state_grounded = true;
                }

                ignoreCollisionOnTumble = false;

                break;

            case Global.ActorStates.state_stunned:

                if (animationHandler != null)
                {
                    animationHandler.PlayStunned();
                }

                if (animation3DHandler != null)
                {
                    animation3DHandler.PlayStunned();
                }
                
                state_stunned = true;

                break;

            case Global.ActorStates.state_shockStunned:

                if(animationHandler != null)
                {
                    animationHandler.PlayGetHit();
                }

                if (animation3DHandler != null)
                {
                    animation3DHandler.PlayGetHit();
                }

                state_shockStunned = true;

                break;

            case Global.ActorStates.state_confused:

                state_shockStunned = true;

                break;

            case Global.ActorStates.state_frozen:

                state_frozen = true;

                break;

            case Global.ActorStates.state_disabled:

                state_disabled = true;

                break;

            case Global.ActorStates.state_dead:

                if (animationHandler != null)
                {
                    animationHandler.PlayDead();
                }

                if (animation3DHandler != null)
                {
                    animation3DHandler.PlayDead();
                }

                state_dead = true;

                break;

            default:

                break;
        }

        // currentState is written after the switch. UpdateMe and FixedUpdateMe compare against it,
        // for example to skip re-entering death.
        currentState = state;

        return true;
    }

    /// <summary>
    /// Each case names the current flags that block the target state, and SetState runs only when
    /// none of them is set. The returned bool reports whether the change happened. Frozen, disabled
    /// and dead block almost everything.
    /// </summary>
    public bool TrySetState(Global.ActorStates state)
    {
        bool stateSet = false;

        switch (state)
        {
            case Global.ActorStates.state_normal:

                // It can always go back to normal unless is disabled
                if (!state_dead && !state_disabled && !state_frozen && !state_tumble && !state_grounded && !state_grabbed && 
                    !state_stunned && !state_shockStunned && !state_confused && !state_rooted && !state_hitStun && !state_blockStun 
                    && !state_grabbing)
                {
                    // Leaving the air for normal plays the landing animation before the flags are
                    // cleared.
                    if (state_aerial) {
                        if (animationHandler != null) {
                            animationHandler.PlayLand();
                        }

                        if (animation3DHandler != null) {
                            animation3DHandler.PlayLand();
                        }
                    }

                    if (state_grounded) {
                        if (animationHandler != null) {
                            animationHandler.PlayStandup();
                        }

                        if (animation3DHandler != null) {
                            animation3DHandler.PlayStandup();
                        }
                    }

                    stateSet = SetState(state);
                }

                break;

            // Buildings can never become aerial, grabbed, grabbing, rooted, grounded or tumbling
            // through this method.
            case Global.ActorStates.state_aerial:

                if (!building && !state_dead && !state_disabled && !state_frozen && !state_tumble && !state_grounded && !state_grabbed && !state_stunned && 
                    !state_shockStunned && !state_confused && !state_rooted && !state_hitStun && !state_blockStun && !state_grabbing)
                {
                    stateSet = SetState(state);
                }

                break;

            case Global.ActorStates.state_hitStun:

                // Blockstun and hitstun do not block a new hitstun, so repeated hits keep
                // refreshing it.
                if (!state_dead && !state_disabled && !state_frozen && !state_tumble && !state_grounded && !state_grabbed && !state_stunned &&
                    !state_shockStunned && !state_confused && !state_rooted)
                {
                    stateSet = SetState(state);
                }

                break;

            case Global.ActorStates.state_blockStun:

                // It can always go back to normal unless is disabled
                if (!building && !state_dead && !state_disabled && !state_frozen && !state_tumble && !state_grounded && !state_grabbed &&
                    !state_stunned && !state_shockStunned && !state_confused && !state_rooted && !state_hitStun)
                {
                    stateSet = SetState(state);
                }

                break;

            case Global.ActorStates.state_grabbing:

                if (!building && !state_dead && !state_disabled && !state_frozen && !state_tumble && !state_grounded && !state_grabbed && !state_stunned &&
                    !state_shockStunned && !state_confused && !state_rooted && !state_hitStun && !state_blockStun)
                {
                    stateSet = SetState(state);
                }

                break;

            case Global.ActorStates.state_grabbed:

                if (!building && !state_dead && !state_disabled && !state_frozen && !state_tumble && !state_grounded)
                {
                    stateSet = SetState(state);
                }

                break;

            case Global.ActorStates.state_tumble:

                // Tumble ignores most states, so a dead actor can still be launched. While already
                // tumbling, a new launch waits for tumbleFrames to reach 0. Example: with
                // tumbleFrames 3, a second launch is refused.
                if (!building && !state_disabled && !state_frozen)
                {
                    if (!state_tumble || (state_tumble && tumbleFrames <= 0))
                    {
                        stateSet = SetState(state);
                    }
                }

                break;

            case Global.ActorStates.state_grounded:

                // A grabbed or stunned actor may still be grounded. Only tumbling, frozen,
                // disabled, dead and buildings block it.
                if (!building && !state_dead && !state_disabled && !state_frozen && !state_tumble)
                {
                    stateSet = SetState(state);
                }

                break;

            case Global.ActorStates.state_stunned:

                if (!state_dead && !state_disabled && !state_frozen && !state_tumble && !state_grounded && !state_grabbed)
                {
                    stateSet = SetState(state);
                }

                break;

            case Global.ActorStates.state_shockStunned:

                if (!state_dead && !state_disabled && !state_frozen && !state_tumble && !state_grounded && !state_grabbed &&
                    !state_stunned)
                {
                    stateSet = SetState(state);
                }

                break;

            case Global.ActorStates.state_frozen:

                // Freezing is refused only for dead or disabled actors and overrides every other
                // state.
                if (!state_dead && !state_disabled)
                {
                    stateSet = SetState(state);
                }

                break;

            case Global.ActorStates.state_confused:

                if (!state_dead && !state_disabled && !state_frozen && !state_tumble && !state_grounded && !state_grabbed && 
                    !state_stunned && !state_shockStunned)
                {
                    stateSet = SetState(state);
                }

                break;

            case Global.ActorStates.state_rooted:

                if (!building && !state_dead && !state_disabled && !state_frozen && !state_tumble && !state_grounded && 
                    !state_grabbed && !state_stunned && !state_shockStunned && !state_confused)
                {
                    stateSet = SetState(state);
                }

                break;

            case Global.ActorStates.state_disabled:

                if (!state_dead)
                {
                    stateSet = SetState(state);
                }

                break;

            case Global.ActorStates.state_dead:

                // The result of SetState is not kept here, so the switch to dead always happens
                // while the method returns false.
                SetState(state);

                break;

            default:

                break;
        }

        return stateSet;
    }

    /// <summary>
    /// Looser return to normal, used when hitstun, blockstun, shock stun or post-stun ends. Unlike
    /// TrySetState, it ignores hitStun, blockStun, shockStunned, grabbed and grabbing, which are
    /// usually still set at that moment. activable_frame is set to true even when the change is
    /// refused.
    /// </summary>
    public bool OverTrySetState(Global.ActorStates state)
    {
        bool stateSet = false;

        switch (state)
        {
            case Global.ActorStates.state_normal:

                // It can always go back to normal unless is disabled
                if (!state_dead && !state_disabled && !state_frozen && !state_tumble && !state_grounded && !state_stunned && !state_confused && !state_rooted)
                {
                    if (state_aerial) {
                        if (animationHandler != null) {
                            animationHandler.PlayLand();
                        }

                        if (animation3DHandler != null) {
                            animation3DHandler.PlayLand();
                        }
                    }

                    if (state_grounded) {
                        if (animationHandler != null) {
                            animationHandler.PlayStandup();
                        }

                        if (animation3DHandler != null) {
                            animation3DHandler.PlayStandup();
                        }
                    }

                    stateSet = SetState(state);
                }

                break;

            default:

                break;
        }

        activable_frame = true;

        return stateSet;
    }
    
    // Update functions
    public void UpdateMe()
    {
        // During pause or pseudo-pause nothing ticks, so status timers and regen freeze in place.
        if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused()) {
            return;
        }

        deltaTime = Time.deltaTime; // Each actor can have its own deltaTime

        // Statuses are updated first, because they raise the burn and poison tick flags that
        // Update_Damage_OverTime reads below.
        Update_Status();

        if (currentState == Global.ActorStates.state_tumble)
        {
            // Runs before prevPos is overwritten, so the direction is measured against the
            // previous UpdateMe position.
            UpdateTumbleState();
        }

        prevPos = transform.position;

        if(HP > 0)
        {
            // A burn or poison tick can kill, so HP is checked again before any regeneration.
            Update_Damage_OverTime();

            if (HP > 0)
            {
                Update_Regen_Health();

                Update_Regen_Stamina();

                Update_Super_Build();
            }
        }

        // Death is put off while aerial or tumbling, so a launched body finishes its flight.
        // Landing in grounded then turns it into death.
        if (HP <= 0 && !state_dead && !state_aerial && !state_tumble)
        {
            SetState(Global.ActorStates.state_dead);
        }

        if (knockedbackThisFrame) {
            knockedbackThisFrame = false;
        }

        if (!building) {
            // Grid coordinates cost a lookup, so they are refreshed only when switchUpdate is
            // true, every second call.
            if (switchUpdate) {

                if (GridSystem.instance != null) {
                    gridCoords = GridSystem.instance.CheckGridCoords(transform.position);
                }
            }

            switchUpdate = !switchUpdate;
        }
    }

    public void FixedUpdateMe()
    {
        // Pause stops every frame counter here as well, including the death timer.
        if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused()) {
            return;
        }

        // You're dumb, this goes first:
        if (HP <= 0)
        {
            // While dead, the death timer runs and the rest of the fixed update is skipped.
            framesDead -= 1;

            // For non-player actors, the body's visibility toggles each time framesDead equals one
            // of the Global.deathFrameEffect values, which makes it blink.
            if (player == null && visualObject != null) {
                for (int i = 0; i < Global.deathFrameEffect.Length; i++) {
                    if (framesDead == Global.deathFrameEffect[i]) {
                        visualObject.SetActive(!visualObject.activeInHierarchy);

                        break;
                    }
                }
            }

            if (!doNotDisappearOnDeath)
            {
                // Removal happens when the timer is done, or at once with disapearOnDeath. A
                // player actor with gameOverOnDeath ends the game instead and returns before its
                // state is touched.
                if ((framesDead <= 0 || disapearOnDeath))
                {
                    if (player != null && player.gameOverOnDeath)
                    {
                        // Here the game over screen!

                        GeneralGameController.instance.GameOver(true, false);
                        
                        return;
                    }

                    try { // It sporadically crashes

                        // We only destroy the player AIs, DO NOT DESTROY THE PLAYER!
                        if (player == null)
                        {
                            // Only actors without a Player component are destroyed. Players stay
                            // in the scene.
                            Destroy(gameObject);
                        }
                    }
                    catch (System.Exception)
                    {

                    }
                }
            }

            // A dead actor still tumbling keeps its tumble state until it stops.
            if (!state_tumble && currentState != Global.ActorStates.state_dead)
            {
                SetState(Global.ActorStates.state_dead);
            }

            return; // Do not update the rest of the actor info
        }

        // The action lock ends only when recoveryLag is also done. Example: non_activableFrames 1
        // and recoveryLag 3 leaves activable_frame false until the recovery counter finishes.
        if (non_activableFrames > 0)
        {
            activable_frame = false;

            non_activableFrames -= 1;

            if (non_activableFrames <= 0 && recoveryLag <= 0)
            {
                activable_frame = true;
            }
        }

        if(stunDuration > 0)
        {
            // Entering stun is retried on each frame while stun time remains, so a stun refused
            // earlier can still take hold later.
            TrySetState(Global.ActorStates.state_stunned);
        }

        // Hitstun is paused while tumbling. When it runs out, OverTrySetState is used because
        // state_hitStun is still set and would make TrySetState refuse normal.
        if(hitStun > 0 && !state_tumble)
        {
            hitStun -= 1;

            if (hitStun <= 0)
            {
                OverTrySetState(Global.ActorStates.state_normal);
            }
            else {
                // If another state pushed the actor out of hitstun while frames remain, it tries
                // to re-enter hitstun.
                if (!state_hitStun) {
                    TrySetState(Global.ActorStates.state_hitStun);
                }
            }
        }

        if(state_blockStun && blockStun > 0)
        {
            blockStun -= 1;

            if (blockStun <= 0)
            {
                OverTrySetState(Global.ActorStates.state_normal);
            }
        }


        // Both attack phases count down in the same frame and not one after the other. free_frame
        // turns true the first frame both are 0.
        if (startupLag > 0 || activeFrames > 0)
        {
            if (startupLag > 0)
            {
                startupLag -= 1;
            }

            if(activeFrames > 0)
            {
                activeFrames -= 1;
            }

            free_frame = false;
        }
        else
        {
            free_frame = true;
        }

        if(recoveryLag > 0)
        {
            recoveryLag -= 1;

            // The last recovery frame frees the actor, and every earlier frame keeps it locked.
            if(recoveryLag <= 0)
            {
                activable_frame = true;
            }
            else
            {
                activable_frame = false;
            }
        }

        if(blockStun > 0)
        {
            // Blockstun set from outside is entered on the next fixed frame if the current state
            // allows it.
            TrySetState(Global.ActorStates.state_blockStun);
        }
    }

    // Actor Functions

    public void Revive(float revivePercent) {
        // Forces normal without the TrySetState checks. HP becomes MaxHP minus the argument as a
        // flat amount: MaxHP 100 and 30 gives 70.
        SetState(Global.ActorStates.state_normal);

        HP = MaxHP - revivePercent;
        framesDead = deathFramesOverwrite;
    }
    
    /// <summary>
    /// Only adds when below MaxHP, then clamps. Example: HP 95, MaxHP 100, value 10 gives 100 and
    /// true. At HP 100 nothing changes and it returns false.
    /// </summary>
    public bool AddHP(float value)
    {
        // Adds health to the actor and returns true/false if the change was successful
        // It will return false if the HP is already full :D

        if (HP < MaxHP)
        {
            HP += value;

            HPCap();

            if (boss && BossUI.instance != null) {
                BossUI.instance.ChangeHPBoss(this);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// The heal effect is shown only when HP is below max. The result is that of AddHP.
    /// </summary>
    public bool HealHP(float value)
    {
        if(HP < MaxHP && EffectsPool.instance != null)
        {
            EffectsPool.instance.GetHealEffect(gameObject.transform);
        }

        if (boss && BossUI.instance != null) {
            BossUI.instance.ChangeHPBoss(this);
        }

        return AddHP(value);
    }

    private void Update_Regen_Health()
    {
        // No regen at all inside a no-combat zone.
        if (GameController.instance != null && GameController.instance.noCombatZone) {
            return;
        }

        // Freezing pauses the regen countdown.
        if (!status_frozen)
        {
            HPRTimeCounter -= deltaTime;
        }

        if (HPRTimeCounter <= 0)
        {
            AddHP(HP5);

            HPRTimeCounter = HealthRegenTime;

            if (passiveHandler != null) {
                passiveHandler.AtHP5();
            }
        }

        // Catches HP reaching 0 or less during this regen step, and starts the death timer and
        // death state here.
        if (HP <= 0)
        {
            framesDead = deathFramesOverwrite;
            hurtbox.gameObject.SetActive(false);

            SetState(Global.ActorStates.state_dead);
        }
    }

    public void HPCap()
    {
        if (HP > MaxHP)
        {
            HP = MaxHP;
        }
    }

    public void MaxOutHP()
    {
        HP = MaxHP;
    }

    /// <summary>
    /// Only the upper bound is clamped. A negative value can take stamina below 0.
    /// </summary>
    public void AddStamina(float value)
    {
        STA += value; // No return condition required

        STACap();
    }

    private void Update_Regen_Stamina()
    {
        if (GameController.instance != null && GameController.instance.noCombatZone) {
            return;
        }

        // Chill slows the countdown by its points. Example: 3 points, slowDown 0.1 and ice
        // resistance 0 make the counter run at 0.7 speed. Chill takes priority over slow when both
        // are active.
        if (status_chill)
        {
            STARTimeCounter -= (deltaTime * (1.0f - (chillPoints * (Global.status_chill_slowDown * (1.0f - resistance_ice)))));
        }
        else if (status_slowed)
        {
            STARTimeCounter -= (deltaTime * Global.status_slow_multiplier);
        }
        else
        {
            STARTimeCounter -= deltaTime;
        }

        if (STARTimeCounter <= 0)
        {
            STA += STA1;

            STACap();

            STARTimeCounter = StaminaRegenTime;
        }

        // AtSP1 runs on every regen update, not only when stamina is added, unlike AtHP5, which
        // follows an HP regen.
        if (passiveHandler != null) {
            passiveHandler.AtSP1();
        }
    }

    public void STACap()
    {
        if (STA > MaxSTA)
        {
            STA = MaxSTA;
        }
    }

    public void MaxOutSP()
    {
        STA = MaxSTA;
    }    

    //

    public void AddSuper(float value) {
        // Each single gain is capped at Global.super_buildup_cap, then the total is clamped to
        // MaxSuper. Example: cap 10, value 25 and buildup 95 of 100 gives 100.
        if (inSuper) {
            return;
        } 

        if (value > Global.super_buildup_cap) {
            value = Global.super_buildup_cap;
        }

        SuperBuildup += value; // No return condition required

        SuperCap();
    }
    
    public void Update_Super_Build()
    {
        if (!canChargeSuper) {
            // False usually for bosses
            return;
        }

        if (GameController.instance != null && GameController.instance.noCombatZone) {
            return;
        }

        // The super countdown ignores freeze and chill, unlike HP and stamina regen.
        SuperRTimeCounter -= deltaTime;

        if (SuperRTimeCounter <= 0)
        {
            AddSuper(SuperRegenPer2);

            SuperRTimeCounter = SuperRegenTime;
        }
    }

    public void SuperCap()
    {
        if (SuperBuildup > MaxSuper)
        {
            SuperBuildup = MaxSuper;
        }
    }

    public bool CanSuper() {
        if (SuperBuildup >= MaxSuper) {
            return true;
        }

        return false;
    }

    public void ConsumeSuper() {
        // Buildup goes to 0 and inSuper blocks new gains. inSuper is not cleared in this class.
        SuperBuildup = 0;

        inSuper = true;
    }

    //

    private void Update_Damage_OverTime()
    {
        // These flags were raised earlier in the same UpdateMe by the burning and poison status
        // updates, and each is consumed once per tick.
        if (takeBurningDmg)
        {
            Update_Damage_Burn();
        }

        if (takePoisonDmg)
        {
            Update_Damage_Poison();
        }
    }

    //

    private void Update_Status()
    {
        // UpdateCheck all status. Status that need it gets refreshed

        if (status_stunned)
        {
            // Order matters: a finished freeze sets post-freeze, which is then counted down in the
            // same call, and a pending shock stun starts before the shock stun timer ticks.
            Update_Status_Stun();
        }

        if (status_postStunned) {
            Update_Status_PostStun();
        }

        if (status_burning)
        {
            Update_Status_Burning();
        }

        if (status_poison)
        {
            Update_Status_Poison();
        }

        if (status_shocked)
        {
            Update_Status_Shocked();
        }

        if (status_shockStunnedPotencial)
        {
            Update_Status_ShockStunPotential();
        }

        if (status_shockStunned)
        {
            Update_Status_ShockStunned();
        }

        if (status_slowed)
        {
            Update_Status_Slow();
        }

        if (status_chill)
        {
            Update_Status_Chill();
        }

        if (status_frozen)
        {
            Update_Status_Frozen();
        }

        if (status_postFrozen) {
            Update_Status_PostFrozen();
        }

        if (status_wet) {
            Update_Status_Wet();
        }

        if (status_rooted)
        {
            Update_Status_Rooted();
        }

        if (status_confused)
        {
            Update_Status_Confused();
        }

        if (status_emp) {
            Update_Status_EMP();
        }
    }

    public void ClearAllStatus()
    {
        // Ends a stun by starting the post-stun immunity window rather than just clearing it.
        // Freeze is ended the same way further down, which also forces normal state.
        Status_ApplyPostStun();

        burningPoints = 0;
        burningDuration = 0;
        maxBurningPoints = 1;
        status_burning = false;

        poisonPoints = 0;
        poisonDuration = 0;
        poisonSecondsCounter = 0;
        maxPoisonPoints = 1;
        status_poison = false;

        shockDuration = 0;
        shockInterval = 0;
        status_shocked = false;

        slowDuration = 0;
        slowRate = 0;
        status_slowed = false;

        chillPoints = 0;
        status_chill = false;

        Status_ApplyPostFrozen();

        wetDuration = 0;
        status_wet = false;

        rootedDuration = 0;
        status_rooted = false;

        empDuration = 0;
        status_emp = false;
    }

    // This is mostly for the player

    public bool CheckStamina(float cost) {

        // With bloodMagic, enough HP to stay at 1 or more after paying passes. Example: HP 10 and
        // cost 9 passes. Otherwise the stamina check decides.
        if (bloodMagic && HP >= cost + 1) {
            return true;
        }
        else {
            if (STA >= cost) {
                return true;
            }
        }

        return false;
    }

    public void ConsumeStamina(float cost) {

        // Nothing is spent while a horde spawner exists and its horde has not started.
        if (HordeSpawner.instance != null && !HordeSpawner.instance.hordeStart) {
            return;
        }

        if (bloodMagic) {

            // Blood magic spends HP directly. Only the upper cap runs afterwards.
            HP -= cost;
            HPCap();
        }
        else {
            STA -= cost;
            STACap();
        }
    }

    public void SetNonActivableFrames(int frames)
    {
        // Locks actions for the given number of fixed frames. FixedUpdateMe unlocks once the
        // frames and recoveryLag are done.
        non_activableFrames = frames;

        activable_frame = false;
    }

    private void UpdateTumbleState()
    {

        // Atan2 of (dx, dy) measures the movement angle in degrees from straight up toward +x. Up
        // is 0, +x is 90, −x is −90, and down is ±180. Example: equal movement right and up gives
        // 45, which plays the front animation.
        tumbleAngle = Mathf.Atan2(transform.position.x - prevPos.x, transform.position.y - prevPos.y) * Mathf.Rad2Deg;

        // An angle of exactly 0 comes from no movement or movement straight up, and both leave the
        // current animation as it is.
        if (tumbleAngle == 0) {
            return;
        }

        if (animationHandler != null)
        {
            // Bands: from −45 up to 45 is up, from 45 up to 135 is front (toward +x), from −135 up
            // to −45 is back (toward −x), and the rest is down. Front and back follow world x, not
            // the facing.
            if (tumbleAngle < 45f && tumbleAngle >= -45f)
            {
                animationHandler.PlayKnockedback_Up();
            }
            else if (tumbleAngle < 135f && tumbleAngle >= 45f)
            {
                animationHandler.PlayKnockedback_Front();
            }
            else if (tumbleAngle < -45f && tumbleAngle >= -135f)
            {
                animationHandler.PlayKnockedback_Back();
            }
            else
            {
                animationHandler.PlayKnockedback_Down();
            }
        }

        if (animation3DHandler != null)
        {
            if (tumbleAngle < 45f && tumbleAngle >= -45f)
            {
                animation3DHandler.PlayKnockedback_Up();
            }
            else if (tumbleAngle < 135f && tumbleAngle >= 45f)
            {
                animation3DHandler.PlayKnockedback_Front();
            }
            else if (tumbleAngle < -45f && tumbleAngle >= -135f)
            {
                animation3DHandler.PlayKnockedback_Back();
            }
            else
            {
                animation3DHandler.PlayKnockedback_Down();
            }
        }
    }

    public void AddResistance(Global.DamageType damageType, float value) //USE THIS!!!1!
    {
        switch (damageType)
        {
            case Global.DamageType.normal:

                resistance_physical += value;

                break;

            case Global.DamageType.fire:

                resistance_fire += value;

                break;

            case Global.DamageType.electric:

                resistance_electric += value;

                break;

            case Global.DamageType.water:

                resistance_water += value;

                break;

            case Global.DamageType.ice:

                resistance_ice += value;

                break;

            case Global.DamageType.poison:

                resistance_poison += value;

                break;

            case Global.DamageType.siege:

                // Siege damage is reduced by resistance_physical, so siege resistance is stored
                // there too.
                resistance_physical += value;

                break;

            default:
                break;
        }
    }

    public void ControlVibrate(float intensity, float duration) {
        // Vibrates this actor's own controller, so it needs the Player component with its input.
        InputBuffer.instance.Vibrate(player.playerInput.playerId, intensity, duration);
    }

    public void ControlVibrate(int playerId, float intensity, float duration) {
        InputBuffer.instance.Vibrate(playerId, intensity, duration);
    }

    //

    public void TakeDamage(float dmg, int hitStun, float PB, float attackAngle, float KB, float KBAngle, List<Global.StatusEffects> statusEffects, Global.DamageType damageType,
        AttackProperties attackProperties, bool projectile = false, Actor signature = null, Hitbox source = null, bool ignoreUnflinch = false)
    {
        // Quick checks then damage

        // GameOverChecks
        if (GeneralGameController.instance != null) { 
            // Once the game is won or lost, hits do nothing.
            if (GeneralGameController.instance.gameOver || GeneralGameController.instance.victory) {
                return;
            }
        }

        // Global checks:
        if (invulnerable && !attackProperties.ignoreInvulnerable || godMode)
        {
            // && binds tighter than ||, so godMode blocks every hit, while plain invulnerability
            // yields to ignoreInvulnerable.
            return; // God Mode!
        }

        if(projectile && projectileInmune)
        {
            return;
        }

        if(attackProperties.cannotHitGrabbed && state_grabbed || attackProperties.cannotHitTumble && state_tumble)
        {
            return;
        }

        if (source != null && attackCheck != null) {

            // With a damageable list, only listed hitbox ids can hurt this actor.
            if (attackCheck.hasDamageable) {
                if (!attackCheck.CheckDamagableAttack(source.hitboxId)) {
                    return;
                }
            }

            if (attackCheck.hasSequence) {

                bool isCompleteCombo = false;

                // A hit outside the sequence is ignored. A hit inside it that does not complete
                // the combo is ignored only when mustCompleteCombo is set. Completing it
                // multiplies the damage, so 10 with a multiplier of 3 becomes 30.
                if (attackCheck.CheckSequentialAttack(source.hitboxId, out isCompleteCombo)) {

                    if (!isCompleteCombo && attackCheck.mustCompleteCombo) {
                        return;
                    }

                    if (isCompleteCombo) {
                        dmg *= attackCheck.comboCompleteDamageMultiplier;
                    }
                }
                else {
                    return;
                }
            }
        }

        // Starts at 0, so a damage type that assigns nothing below, such as poison on a mechanical
        // actor, deals no damage.
        float finaldmg = 0;

        #region Avoidance

        if (!building && biological && headquarters == null) { // Only biological enemies are affected by kb, exceptions
            // Once made non-kinematic here, the body is never set kinematic again by this class.
            rigidbody.isKinematic = false;
        }

        switch (damageType) {
            case Global.DamageType.normal:

                if (UnityEngine.Random.Range(0f, 1f) >= avoid_physical) {
                    finaldmg = dmg * (1 - resistance_physical);
                }
                else {
                    finaldmg = 0;
                }

                break;

            case Global.DamageType.fire:

                // A wet target takes no fire damage. The burn applied below then dries it with a
                // steam effect instead of igniting it.
                if (!status_wet) {
                    finaldmg = dmg * (1 - resistance_fire);
                }
                
                if (UnityEngine.Random.Range(0f, 1f) >= avoid_fire) {

                    // The burn cap rises to the attack's maximum before points are added, so
                    // stronger fire can stack higher.
                    if(maxBurningPoints < attackProperties.maxFirePoints) {
                        maxBurningPoints = attackProperties.maxFirePoints;
                    }

                    if (!inmune_burning) {
                        Status_ApplyBurn(attackProperties.firePoints);
                    }
                }
                else {
                    finaldmg = 0;
                }

                break;

            case Global.DamageType.electric:

                // The base electric damage is always computed, and a failed avoidance roll zeroes
                // it. Each bonus below has its own shock roll, so a wet mechanical target gets up
                // to three rolls.
                finaldmg = dmg * (1 - resistance_electric); // Go to shit!

                if (UnityEngine.Random.Range(0f, 1f) >= avoid_electric) {

                    if (UnityEngine.Random.Range(0f, 1f) <= attackProperties.shockChance && !inmune_shocked) {
                        Status_ApplyShock();
                    }

                    if (mechanical) {
                        // Mechanical targets take 1.5× extra. Example: dmg 10 with no resistance
                        // gives 10 + 15 = 25.
                        finaldmg += dmg * 1.5f * (1 - resistance_electric); // Go to shit!

                        if (UnityEngine.Random.Range(0f, 1f) <= attackProperties.shockChance && !inmune_shocked) {
                            Status_ApplyShock();
                        }
                    }

                    if (status_wet) {
                        finaldmg += dmg * Global.electric_dmgIfWet * (1 - resistance_electric);

                        if (UnityEngine.Random.Range(0f, 1f) <= attackProperties.shockChance && !inmune_shocked) {
                            Status_ApplyShock();
                        }
                    }
                }
                else {
                    finaldmg = 0;
                }

                break;

            case Global.DamageType.water:

                // Water has no avoidance roll. Every water hit applies wet with the attack's slow
                // values.
                finaldmg += dmg * (1 - resistance_water);

                Status_ApplyWet(attackProperties.slowRate, attackProperties.slowDuration);

                break;

            case Global.DamageType.ice:

                // The damage is computed first, and a successful avoidance roll then zeroes both
                // damage and chill.
                finaldmg = dmg * (1 - resistance_ice);

                if (UnityEngine.Random.Range(0f, 1f) >= avoid_ice) {
                    if (!inmune_chill) {
                        Status_ApplyChill(attackProperties.icePoints);
                    }
                }
                else {
                    finaldmg = 0;
                }

                break;

            case Global.DamageType.poison:

                // Mechanical targets take nothing from poison and cannot be poisoned.
                if (!mechanical) {
                    finaldmg = dmg * (1 - resistance_poison);

                    if (UnityEngine.Random.Range(0f, 1f) >= avoid_poison) {
                        if (maxPoisonPoints < attackProperties.maxPoisonPoints) {
                            maxPoisonPoints = attackProperties.maxPoisonPoints;
                        }

                        if (!inmune_poison) {
                            Status_ApplyPoison(attackProperties.poisonPoints);
                        }
                    }
                    else {
                        finaldmg = 0;
                    }
                }

                break;

            case Global.DamageType.siege:

                // Example: dmg 10 and physical resistance 0.2 give 8, doubled to 16 against a
                // building without ignoreSiege.
                finaldmg = dmg * (1 - resistance_physical);

                if (UnityEngine.Random.Range(0f, 1f) >= avoid_physical) {

                    if (building) {
                        if (!ignoreSiege) {
                            finaldmg *= 2;
                        }
                    }
                }
                else {
                    finaldmg = 0;
                }

                break;

            default:

                // Other damage types ignore resistances and only roll physical avoidance.
                if (UnityEngine.Random.Range(0f, 1f) >= avoid_physical) {
                    finaldmg = dmg;
                }
                else {
                    finaldmg = 0;
                }

                break;
        }

        // EMP is applied whatever the avoidance roll decided.
        if (attackProperties.EMP) {

            if (!inmune_emp) {
                Status_ApplyEmp();
            }
        }

        #endregion

        if (attackProperties.ignoreDeathFrames) {
            // The change stays on this actor after the hit, so any later death removes the body at
            // once.
            deathFramesOverwrite = 0;
        }

        // Flat damage bypasses avoidance and resistance and is applied before the main damage.
        if(attackProperties.flatDmg > 0) {
            TakeFinalDamage(attackProperties.flatDmg);
        }

        if(source != null) {
            if (attackProperties.snapToHitbox && !building && !cannotBeSnapped) {
                // A zero local point snaps onto the hitbox. Otherwise the offset is mirrored in x
                // when the hitbox's ActorCharacterBehaviour faces left. Without that component
                // there is no snap.
                if(attackProperties.snapToLocalPoint == Vector3.zero) {
                    transform.position = source.transform.position;
                }
                else {
                    ActorCharacterBehaviour acb = source.GetComponent<ActorCharacterBehaviour>();

                    if(acb != null) {
                        if (acb.facingLeft) {
                            transform.position = source.transform.position + new Vector3(-attackProperties.snapToLocalPoint.x, attackProperties.snapToLocalPoint.y, attackProperties.snapToLocalPoint.z);
                        }
                        else {
                            transform.position = source.transform.position + attackProperties.snapToLocalPoint;
                        }
                    }
                }
            }
        }

        // Wind hitboxes move the target even when finaldmg is 0, and regardless of the unflinching
        // threshold. The knockback here always uses weight.
        if (source != null && source.windBox && !cannotBeKnockedBack && !status_frozen && !status_rooted) {
            if (KB > 0 && !state_blockStun) { // Can't be knocked back when blocking
                if (TrySetState(Global.ActorStates.state_tumble)) {
                    Launch(KB, KBAngle, false);
                }
            }
            else {
                if (PB > 0) {
                    // An attack angle within ±90 degrees pushes toward +x and any other angle
                    // toward −x.
                    if (attackAngle <= 90 && attackAngle >= -90) {
                        rigidbody.AddForce(Vector3.right * (PB / weight), ForceMode.Impulse);
                    }
                    else {
                        rigidbody.AddForce(Vector3.left * (PB / weight), ForceMode.Impulse);
                    }
                }

                if (PB < 0)
                {
                    // A negative pushback pulls toward the attacker. Example: PB −4, weight 2 and
                    // angle 0 give an impulse of 2 toward −x.
                    if (attackAngle <= 90 && attackAngle >= -90) {
                        rigidbody.AddForce(Vector3.left * -(PB / weight), ForceMode.Impulse);
                    }
                    else {
                        rigidbody.AddForce(Vector3.right * -(PB / weight), ForceMode.Impulse);
                    }
                }
            }
        }

        // if damage is 0 it's like it didn't exist
        if (finaldmg > 0 && !building) {

            // Counts hits from no hitbox, from another faction, or from a same-faction hitbox with
            // knockbackHitbox. Other friendly hits still lose HP through TakeFinalDamage below,
            // but cause no flinch, knockback or status.
            if (source == null || source.faction != faction || (source.faction == faction && source.knockbackHitbox)) {

                // You got hidden hit //PostUnstun is an active status in stun
                if (status_stunned) {
                    // Any damaging hit ends a stun and starts the post-stun immunity window.
                    Status_ApplyPostStun();
                }

                if (!projectile || !projectile_unflinching) { //If projectile, only unflinch if is a non-unflinching projectile

                    if (finaldmg >= damage_unflinchingThreshold || ignoreUnflinch) {

                        // While blocking, blockStun rises to a quarter of the incoming hitstun
                        // with integer division. Example: 25 gives 6.
                        if (state_blockStun) {
                            if (blockStun < hitStun / 4) {
                                blockStun = hitStun / 4;
                            }
                        }
                        else if (this.hitStun < hitStun) {
                            // The stored hitstun is replaced only when it is shorter than the
                            // incoming one. The comparison uses the unscaled incoming value, while
                            // the stored value is scaled.
                            this.hitStun = (int)(hitStun * hitstunMultiplier);

                            TrySetState(Global.ActorStates.state_hitStun); // Add to force hit state!
                        }
                    }
                }

                if (attackProperties.ignoreCollisionOnTumble) {
                    ignoreCollisionOnTumble = true;
                }

                if (KB != 0 || PB != 0) { // In case we're dumbasses
                    if (!knockedbackThisFrame && !status_frozen && !status_rooted) { // It can only be knocked back once per frame (this is to avoid certain bugs in combos)

                        if (KB != 0 && !state_blockStun && !cannotBeKnockedBack) { // Can't be knocked back when blocking
                            // A launch needs the unflinching threshold, an unblockable source or
                            // ignoreUnflinch. The once-per-frame flag is set even when the tumble
                            // is refused.
                            if (finaldmg >= damage_unflinchingThreshold || (source != null && source.unblockable) || ignoreUnflinch) {
                                if (TrySetState(Global.ActorStates.state_tumble)) {
                                    Launch(KB, KBAngle, attackProperties.ignoreWeightOnKnockback);
                                }

                                knockedbackThisFrame = true;
                            }
                            else if (PB > 0 && finaldmg >= (damage_unflinchingThreshold / 2) && !cannotBeKnockedBack || ignoreUnflinch) {
                                if (attackAngle <= 90 && attackAngle >= -90) {
                                    rigidbody.AddForce(Vector3.right * (PB / weight), ForceMode.Impulse);
                                }
                                else {
                                    rigidbody.AddForce(Vector3.left * (PB / weight), ForceMode.Impulse);
                                }
                            }
                        }
                        else if (PB > 0 && finaldmg >= (damage_unflinchingThreshold / 2) && !cannotBeKnockedBack || ignoreUnflinch) {
                            if (attackAngle <= 90 && attackAngle >= -90) {
                                rigidbody.AddForce(Vector3.right * (PB / weight), ForceMode.Impulse);
                            }
                            else {
                                rigidbody.AddForce(Vector3.left * (PB / weight), ForceMode.Impulse);
                            }
                        }
                    }
                }
            }
        }

        // Statuses from the list apply even when the avoidance roll zeroed the damage.
        if (!(statusEffects is null)) {

            /*-------------------------------------------------------------------------------*/
            // Status effects

            if (source == null || source.faction != faction || (source.faction == faction && source.knockbackHitbox)) {

                for (var index = 0; index < statusEffects.Count; index++) {
                    switch (statusEffects[index]) {

                        case Global.StatusEffects.None:

                            break;
                        case Global.StatusEffects.Slow:

                            if (!inmune_slowed) {
                                // Slow overwrites any current slow rate and duration.
                                Status_ApplySlow(attackProperties.slowRate, attackProperties.slowDuration);
                            }

                            break;
                        case Global.StatusEffects.Stun:

                            if (!inmune_stunned) {
                                // A stun duration of 0 from the attack falls back to the global
                                // default inside Status_ApplyStun.
                                Status_ApplyStun(attackProperties.stunDuration);
                            }

                            break;
                        case Global.StatusEffects.Freeze:

                            if (!inmune_frozen) {
                                Status_ApplyFrozen();
                            }

                            break;
                        case Global.StatusEffects.Shock:

                            if (!inmune_shocked) {
                                Status_ApplyShock();
                            }

                            break;
                        case Global.StatusEffects.Rooted:

                            if (!inmune_rooted) {
                                Status_ApplyRooted(attackProperties.rootedDuration);

                                if (source != null) {
                                    // Rooting pulls the target to the hitbox's x and z and keeps
                                    // its own height.
                                    transform.position = new Vector3(source.transform.position.x, transform.position.y, source.transform.position.z);
                                }
                            }

                            break;
                        case Global.StatusEffects.Confuse:

                            // Buildings are never confused.
                            if (!building) {
                                if (!inmune_confused) {
                                    Status_ApplyConfused();
                                }
                            }

                            break;
                        default:

                            break;
                    }
                }
            }
        }

        if (finaldmg > 0 && shakeOnHit) {
            // Requires visualObject to carry a ShakeOnHitEffect.
            visualObject.GetComponent<ShakeOnHitEffect>().Shake();
        }

        if (signature != null && signature.player != null) {
            // Damage numbers appear only for hits whose attacker is a player-controlled actor.
            ShowDamageNumber(finaldmg);
        }

        if (passiveHandler != null) {
            // The passive sees the computed damage before it is taken from HP.
            passiveHandler.AtTakeDamage(finaldmg, attackProperties);
        }

        // This runs after the faction filter, so friendly hits still reach HP here.
        TakeFinalDamage(finaldmg, attackProperties.ignoreInvulnerable);

        // The victim's super gain is ignored while it is in super.
        AddSuper(finaldmg * Global.super_getHit_multiplier);

        if(source != null && source.explosive)
        {
            // Explosive hits detonate the remaining burn and poison at once.
            TakeExplosiveDmg();
        }

        if (signature != null)
        {
            ComboHandler comb = signature.GetComponent<ComboHandler>();

            if (comb != null)
            {
                comb.AddCombo();
            }

            // The attacker's super gain also passes through its AddSuper cap and is ignored while
            // the attacker is in super.
            if (!attackProperties.doesNotChargeSuper) {
                signature.AddSuper(finaldmg * Global.super_hit_multiplier);
            }

            if(Player.instance != null && signature.player != null) {
                // Example: PB 5, KB 9 and 20 damage give intensity (5 + 9 + 1) / 30 = 0.5 for 0.1
                // + 20/200 = 0.2 seconds. The victim below gets 0.3 seconds, because its divisor
                // is 100.
                ControlVibrate(signature.player.playerInput.playerId, (Mathf.Abs(PB) + Mathf.Abs(KB) + 1) / 30, 0.1f + (finaldmg / 200));
            }
        }

        if (player != null) {
            ControlVibrate((Mathf.Abs(PB) + Mathf.Abs(KB) + 1) / 30, 0.1f + (finaldmg / 100));
        }
    }

    public void TakeFinalDamage(float dmg, bool ignoreInvulnerable = false, AttackProperties attackProperties = null)
    {
        // With ignoreInvulnerable, both invulnerability and godMode are skipped here.
        if (!ignoreInvulnerable) {
            if (invulnerable || godMode)
            {
                return; //God Mode
            }
        }

        {
            // The shield absorbs first and any overflow reaches HP. Example: shield 5 and damage 8
            // leave a shield of −3, so HP drops by 3 and the shield is set to 0.
            if (shieldValue > 0) {
                shieldValue -= dmg;

                if (playerBase != null) {
                    VanShieldEffect.instance.TakeDamage(dmg);
                }

                if (shieldValue < 0) {
                    HP += shieldValue;
                    shieldValue = 0;
                }
            }
            else {
                HP -= dmg;
                totalDamageTaken += dmg;
            }
        }

        if (boss && BossUI.instance != null) {
            BossUI.instance.ChangeHPBoss(this);
        }

        // The parent takes the full amount, whatever this actor's shield absorbed, and without
        // ignoreInvulnerable.
        if (parentActor != null) {
            // We forward the damage to the parent actor

            parentActor.TakeFinalDamage(dmg);
        }

        // HP is clamped to 0 and the death effect runs only on the first killing blow. state_dead
        // is set directly, so currentState may lag until the update methods catch up.
        if (HP <= 0)
        {
            HP = 0;

            if (!state_dead) {
                DeathEffect();
            }

            state_dead = true;
        }

        // Every call resets regen, including burn and poison ticks and zero-damage calls.
        HPRTimeCounter = HealthRegenTime; //Regen is cut when taking damage
    }

    //

    public void DeathEffect() {
        if(effectOnDeath != null) {
            GameObject p = EffectsPool.instance.GetEffect(effectOnDeath);

            if (p != null) {
                p.transform.position = transform.position;
                p.SetActive(true);
            }
        }

        // Starts the removal timer and switches off the hurtbox. A tumbling actor keeps its state
        // here and becomes dead when it lands or in FixedUpdateMe.
        if (!doNotDisappearOnDeath) {

            framesDead = deathFramesOverwrite;

            if(hurtbox != null) {
                hurtbox.gameObject.SetActive(false);
            }            

            if (currentState != Global.ActorStates.state_tumble) {
                if (framesDead <= 0) {
                    framesDead = deathFramesOverwrite * 2;
                }

                TrySetState(Global.ActorStates.state_dead);
            }
        }
    }

    //

    public void ShowDamageNumber(float dmg, Global.DamageType damageType = Global.DamageType.normal) {

        if (OptionsController.instance.showDamageNumbers) {
            if (UINumbersShootingOutSystem.instance != null) {
                // Shows damage × 10 truncated to an integer. Example: 2.57 shows as 25.
                UINumbersShootingOutSystem.instance.ShootNumber((int)(dmg * 10), transform.position);
            }
        }
    }

    //

    public void TakeExplosiveDmg()
    {
        // Burn multiplies by the remaining burn seconds. Poison multiplies by the remaining whole
        // ticks. Example: 3 poison points, 2 per point, no resistance, 5 seconds left and 1-second
        // ticks give 30.
        float totalDmg = (burningPoints * (Global.status_burning_damage_perPoint * (1 - resistance_fire))) * burningDuration;

        TakeFinalDamage(totalDmg);

        float totalPDmg = (poisonPoints * (Global.status_poison_damagePerPoint * (1 - resistance_poison))) * Mathf.Floor((poisonDuration / Global.status_poison_tics));

        TakeFinalDamage(totalPDmg);

        // After detonation, burn, poison, wet and chill are all cleared at once.
        burningPoints = 0;
        burningDuration = 0;
        maxBurningPoints = 1;
        status_burning = false;

        poisonPoints = 0;
        poisonDuration = 0;
        poisonSecondsCounter = 0;
        maxPoisonPoints = 1;
        status_poison = false;

        wetDuration = 0;
        status_wet = false;

        chillPoints = 0;
        status_chill = false;
    }

    //

    private void Update_Damage_Burn()
    {
        // The flag is cleared even when invulnerability skipped the damage, so a skipped tick is
        // lost, not retried.
        if (!invulnerable)
        {
            float totalDmg = burningPoints * (Global.status_burning_damage_perPoint * (1 - resistance_fire));

            TakeFinalDamage(totalDmg);
        }

        takeBurningDmg = false;
    }

    private void Update_Damage_Poison()
    {
        if (!invulnerable) {
            float totalDmg = poisonPoints * (Global.status_poison_damagePerPoint * (1 - resistance_poison));

            TakeFinalDamage(totalDmg);
        }

        takePoisonDmg = false;
    }

    //

    public void Launch(float force, float angle, bool ignoreWeight = false)
    {
        // The angle is in degrees: 0 points to +x and 90 to +y. Example: force 10, angle 90 and
        // weight 2 give an impulse of (0, 5, 0).
        float rad = (Mathf.PI / 180) * angle;

        Vector3 dir = new Vector3(Mathf.Cos(rad), Mathf.Sin(rad), 0.0f);

        // The velocity is zeroed so the launch replaces the current motion instead of adding to
        // it.
        rigidbody.velocity = Vector3.zero;

        if (!ignoreWeight) {
            rigidbody.AddForce(dir * (force / weight), ForceMode.Impulse); //weight affects force
        }
        else {
            rigidbody.AddForce(dir * (force), ForceMode.Impulse);
        }
    }

    public void ZLaunch(float force)
    {
        // Adds to the current velocity along +z without zeroing it.
        Vector3 dir = new Vector3(0.0f, 0.0f, 1.0f);

        rigidbody.AddForce(dir * (force / weight), ForceMode.Impulse); //weight affects force
    }

    public void TakePushback(float PB, Vector3 direction)
    {
        // Uses the direction as given, without normalising it or dividing by weight.
        rigidbody.AddForce(direction * PB, ForceMode.Impulse);
    }

    // Status - Apply - List

    public void Status_ApplyStun(float stunValue = 0)
    {
        // Refused while frozen or in post-stun immunity. Reapplying during a stun overwrites the
        // remaining time. Example: physical resistance 0.4 scales the duration by 0.8.
        if (!status_frozen && !status_postStunned) {

            status_stunned = true;

            if (stunValue == 0) {
                stunValue = Global.status_stun_duration;
            }

            stunDuration = stunValue * (1 - (resistance_physical / 2));
        }
    }

    public void Status_ApplyPostStun() {

        stunDuration = 0;
        status_stunned = false;
        state_stunned = false;

        status_postStunned = true;
        // Immunity grows with resistance as base × (1 + 2 × resistance). Example: resistance 0.25
        // gives 1.5 × the base.
        postStunDuration = Global.status_stun_postInmunity + (Global.status_stun_postInmunity * resistance_physical * 2);

        OverTrySetState(Global.ActorStates.state_normal);
    }

    //

    public void Status_ApplyBurn(int bp = 1)
    {
        // Fire chips at a freeze first. If that thaws it, post-freeze starts and nothing burns.
        if (status_frozen) {
            frozenDuration -= Global.status_freeze_reductionTime;

            if (frozenDuration <= 0) {

                Status_ApplyPostFrozen();

                return;
            }
        }

        // Fire on a chilled target removes one chill point instead of igniting.
        if (status_chill) {
            chillPoints -= 1;

            if (chillPoints <= 0) {
                status_chill = false;
            }
        }
        else {

            if (status_wet) {
                status_wet = false;

                if (EffectsPool.instance != null) {
                    EffectsPool.instance.GetInteractionSteamEffect(gameObject.transform);
                }
            }
            else {
                // Full fire resistance prevents ignition. Otherwise the points add up to the cap
                // and the duration refreshes to its full scaled value.
                if (resistance_fire < 1) {
                    if(status_burning_effect_vfx == null) {
                        status_burning_effect_vfx = EffectsPool.instance.GetBurningEffect(gameObject.transform);
                    }

                    burningPoints += bp;

                    if(burningPoints > maxBurningPoints) {
                        burningPoints = maxBurningPoints;
                    }

                    burningDuration = Global.status_burning_duration * (1 - resistance_fire);

                    initialBurningDuration = burningDuration;

                    // The tick timer restarts only on a fresh ignition, so reapplying keeps the
                    // existing tick rhythm.
                    if (!status_burning) {
                        burningSecondsCounter = Global.status_burning_tics;
                    }

                    if(extraSoundEffects != null) {
                        extraSoundEffects.PlayBurning();
                    }

                    status_burning = true;
                }
            }
        }
    }

    public void Status_ApplyPoison(int pp = 1)
    {
        if (!status_frozen) {
            // poison doesn't affect frozen targets (simple approach)

            if (resistance_poison < 1) {
                // Full poison resistance prevents poisoning. Otherwise points stack up to
                // maxPoisonPoints and the duration refreshes.
                if (status_poison_effect_vfx == null) {
                    status_poison_effect_vfx = EffectsPool.instance.GetPoisonedEffect(gameObject.transform);
                }

                poisonPoints += pp;

                if(poisonPoints > maxPoisonPoints) {
                    poisonPoints = maxPoisonPoints;
                }

                poisonDuration = Global.status_poison_duration * (1 - resistance_poison);

                initialPoisonDuration = poisonDuration;

                if (!status_poison) {
                    poisonSecondsCounter = Global.status_poison_tics;
                }

                status_poison = true;
            }
        }
    }

    public void Status_ApplyInfect() // USELESS
    {
        if (!status_frozen) {
            status_infect = true;
        }
    }

    public void Status_ApplyShock()
    {
        if (!status_frozen) {
            status_shocked = true;

            // The shock duration is refreshed to the full global value on every application.
            shockDuration = Global.status_shock_duration;

            initialShockDuration = shockDuration;

            // With no stun pending, a random interval is rolled. Otherwise the wait shrinks by a
            // fifth of a random roll, so repeated shocks bring the next stun sooner.
            if (shockInterval <= 0) {
                shockInterval = UnityEngine.Random.Range(Global.status_shock_stunMinInterval, Global.status_shock_stunMaxInterval);
            }
            else {
                shockInterval -= UnityEngine.Random.Range(Global.status_shock_stunMinInterval, Global.status_shock_stunMaxInterval) / 5;
            }

            if (status_shocked_effect_vfx == null) {
                status_shocked_effect_vfx = EffectsPool.instance.GetShockingEffect(gameObject.transform);
            }
            else {
                // Any exception while restarting the effect, such as a missing ShockedEffect, is
                // swallowed.
                try {
                    status_shocked_effect_vfx.GetComponent<ShockedEffect>().RestartShockEffect();
                }
                catch (System.Exception) {

                }
            }
        }
    }

    public void Status_ApplySlow(float slowRate, float slowDuration)
    {
        // No immunity check here. The new rate and duration replace the old ones.
        status_slowed = true;

        this.slowRate = slowRate;

        this.slowDuration = slowDuration;
    }

    public void Status_ApplyChill(int points = 1)
    {
        // Ice on a burning target removes one burn point instead of chilling, and ends burning
        // when none are left.
        if (status_burning) {

            burningPoints -= 1;

            if (burningPoints <= 0) {
                maxBurningPoints = 1;
                status_burning = false;
            }
        }
        else {
            if (!status_frozen && !status_postFrozen) {

                status_chill = true;

                if (status_chilled_effect_vfx == null) {
                    status_chilled_effect_vfx = EffectsPool.instance.GetChilledEffect(gameObject.transform);
                }

                if (status_wet) {
                    // A wet target gains double chill points.
                    chillPoints += points * 2;
                }
                else {
                    chillPoints += points;
                }

                chillSlowDown = chillPoints * (Global.status_chill_slowDown * (1 - resistance_ice));

                // Chill turns into freeze when the slowdown reaches 1. Example: slowDown 0.25 and
                // no ice resistance freeze at the fourth point.
                if (chillSlowDown >= 1) {

                    status_chill = false;
                    chillPoints = 0;
                    chillRemovalTimeCounter = 0;
                    chillSlowDown = 0;

                    Status_ApplyFrozen();
                }
                else {
                    // The removal timer restarts on each chill, as base × (1 − ice resistance /
                    // 2).
                    chillRemovalTimeCounter = Global.status_chill_removelTimer * (1 - (resistance_ice / 2));
                }
            }
        }
    }

    public void Status_ApplyFrozen()
    {
        // Refused during post-freeze immunity. Reapplying while frozen refreshes the duration.
        if (!status_postFrozen) {
            status_frozen = true;

            if (status_frozen_effect_vfx == null) {
                status_frozen_effect_vfx = EffectsPool.instance.GetFrozenEffect(gameObject.transform);
            }

            TrySetState(Global.ActorStates.state_frozen);

            frozenDuration = Global.status_freeze_duration * (1 - resistance_ice);

            initialFrostDuration = frozenDuration;
        }
    }

    public void Status_ApplyPostFrozen() {
        //We stop the freeze
        status_frozen = false;
        status_postFrozen = true;

        // SetState forces normal without checks, whatever state the actor was in.
        SetState(Global.ActorStates.state_normal);

        // Freeze immunity uses the same formula as stun: base × (1 + 2 × ice resistance).
        postFrozenDuration = Global.status_freeze_postImmunity + (Global.status_freeze_postImmunity * resistance_ice * 2);
    }

    public void Status_ApplyRooted(float roodDuration = -1)
    {
        status_rooted = true;

        // −1 selects the global default. Any other value is used as given, so 0 expires on the
        // next status update.
        if (roodDuration == -1) {
            rootedDuration = Global.status_rooted_duration;
        }
        else {
            rootedDuration = roodDuration;
        }
    }

    public void Status_ApplyConfused()
    {
        if (!status_frozen && !status_stunned)
        {
            // The real faction is saved and restored when confusion ends. An actor that is already
            // confused keeps the faction saved earlier.
            if (!status_confused) {
                myFaction = faction;
            }

            status_confused = true;

            // Confusion is refused while frozen or stunned. Physical resistance halves its effect:
            // 0.5 resistance gives 0.75 × the base duration.
            confusedDuration = Global.status_confused_duration * (1 - (resistance_physical / 2));

            faction = Global.Factions.Factionless; // Bye! Now you're enemy with both factions
        }
    }

    public void Status_ApplyWet(float slowRate, float slowDuration)
    {
        // Water picks one outcome in this order: it quenches poison, else quenches burning, else
        // deepens chill, else makes the target wet and slowed.
        if (status_poison) { //Quenched the poison until...
            status_poison = false;
            poisonPoints = 0;
            poisonDuration = 0;
            maxPoisonPoints = 1;
            poisonSecondsCounter = 0;

            if (EffectsPool.instance != null) {
                EffectsPool.instance.GetInteractionSteamEffect(gameObject.transform);
            }
        }
        else {
            if (status_burning) { //Quenched the fire

                status_burning = false;
                burningPoints = 0;
                maxBurningPoints = 1;
                burningDuration = 0;
                burningSecondsCounter = 0;

                if (EffectsPool.instance != null) {
                    EffectsPool.instance.GetInteractionSteamEffect(gameObject.transform);
                }
            }
            else {
                if (status_chill) {

                    // Doubling points can trigger a freeze. Example: 2 points at slowDown 0.3
                    // become 4, giving 1.2, which freezes.
                    chillPoints *= 2;

                    chillSlowDown = chillPoints * (Global.status_chill_slowDown * (1 - resistance_ice));

                    if (chillSlowDown >= 1) {

                        status_chill = false;
                        chillPoints = 0;
                        chillRemovalTimeCounter = 0;
                        chillSlowDown = 0;

                        Status_ApplyFrozen();
                    }
                }
                else {
                    // Only this last outcome makes the target wet, which doubles later chill and
                    // blocks fire damage.
                    Status_ApplySlow(slowRate, slowDuration);

                    status_wet = true;

                    if(status_wet_effect_vfx == null) {
                        status_wet_effect_vfx = EffectsPool.instance.GetSoakedEffect(gameObject.transform);
                    }

                    wetDuration = Global.status_wet_duration;
                }
            }
        }
    }

    private void Status_ApplyEmp()
    {
        status_emp = true;

        empDuration = Global.status_emp_duration;
    }

    // Status - Updates

    private void Update_Status_Stun()
    {
        // When the stun time runs out, the post-stun window starts and the actor returns to
        // normal.
        stunDuration -= deltaTime;

        if (stunDuration <= 0)
        {
            Status_ApplyPostStun();
        }
    }

    private void Update_Status_PostStun() {

        postStunDuration -= deltaTime;

        if (postStunDuration <= 0) {
            postStunDuration = 0;
            status_postStunned = false;
        }
    }

    private void Update_Status_Burning()
    {
        burningSecondsCounter -= deltaTime;

        // Each time the tick timer expires it reloads and flags damage for Update_Damage_Burn.
        // Example: 0.5-second ticks over 3 seconds give about 6 ticks.
        if (burningSecondsCounter <= 0)
        {
            burningSecondsCounter = Global.status_burning_tics;

            takeBurningDmg = true;
        }

        burningDuration -= deltaTime;

        // Expiry clears all burn values, so the next ignition starts from 1 point and a fresh cap.
        if (burningDuration <= 0)
        {
            burningPoints = 0; //Just in case, prevent deformed values of point due to time scale
            burningDuration = 0;
            maxBurningPoints = 1;
            status_burning = false;
        }
    }

    private void Update_Status_Poison()
    {
        poisonSecondsCounter -= deltaTime;

        // Poison ticks work the same way, flagging damage for Update_Damage_Poison.
        if (poisonSecondsCounter <= 0)
        {
            poisonSecondsCounter = Global.status_poison_tics;

            takePoisonDmg = true;
        }

        poisonDuration -= deltaTime;

        if (poisonDuration <= 0)
        {
            poisonPoints = 0;
            poisonDuration = 0;
            poisonSecondsCounter = 0;
            maxPoisonPoints = 1;
            status_poison = false;
        }
    }

    private void Update_Status_Shocked()
    {
        shockInterval -= deltaTime;

        // When the interval expires, a shock stun becomes pending and the next interval is rolled.
        // Shock ends when shockDuration runs out.
        if (shockInterval <= 0)
        {
            status_shockStunnedPotencial = true;

            shockInterval = UnityEngine.Random.Range(Global.status_shock_stunMinInterval, Global.status_shock_stunMaxInterval);
        }

        shockDuration -= deltaTime;

        if (shockDuration <= 0)
        {
            shockDuration = 0;
            shockInterval = 0;
            status_shocked = false;
        }
    }

    private void Update_Status_ShockStunPotential()
    {
        // The pending stun waits until the actor is not in attack startup or active frames, and
        // stays pending until then.
        if (free_frame)
        {
            status_shockStunnedPotencial = false;
            status_shockStunned = true;

            shockStunDuration = Global.status_shock_stunTime;

            TrySetState(Global.ActorStates.state_shockStunned);
        }
    }

    private void Update_Status_ShockStunned()
    {
        shockStunDuration -= deltaTime;

        // Ending the shock stun uses OverTrySetState, since state_shockStunned would block a plain
        // return to normal, and then rolls a fresh interval.
        if (shockStunDuration <= 0)
        {
            shockStunDuration = 0;
            status_shockStunned = false;
            OverTrySetState(Global.ActorStates.state_normal);

            shockInterval = UnityEngine.Random.Range(Global.status_shock_stunMinInterval, Global.status_shock_stunMaxInterval);
        }
    }

    private void Update_Status_Slow()
    {
        slowDuration -= deltaTime;

        if (slowDuration <= 0)
        {
            slowDuration = 0;
            slowRate = 0;
            status_slowed = false;
        }
    }

    private void Update_Status_Chill()
    {
        chillRemovalTimeCounter -= deltaTime;

        // One point is removed per removal period. The timer reloads even when no points remain.
        if (chillRemovalTimeCounter <= 0)
        {
            if (chillPoints > 0)
            {
                chillPoints -= 1;

                chillSlowDown = chillPoints * (Global.status_chill_slowDown * (1 - resistance_ice)); //Adjust

                if (chillPoints <= 0)
                {
                    status_chill = false;
                }
            }

            chillRemovalTimeCounter = Global.status_chill_removelTimer * (1 - (resistance_ice / 2));
        }
    }

    private void Update_Status_Frozen()
    {
        frozenDuration -= deltaTime;

        // When frozen time runs out, the post-freeze window starts and the actor is forced back to
        // normal.
        if (frozenDuration <= 0)
        {
            frozenDuration = 0;

            Status_ApplyPostFrozen();
        }
    }

    private void Update_Status_PostFrozen() {
        postFrozenDuration -= deltaTime;

        if (postFrozenDuration <= 0) {
            postFrozenDuration = 0;

            status_postFrozen = false;
        }
    }

    private void Update_Status_Rooted()
    {
        rootedDuration -= deltaTime;

        if (rootedDuration <= 0)
        {
            rootedDuration = 0;

            status_rooted = false;
        }
    }

    private void Update_Status_Confused()
    {
        confusedDuration -= deltaTime;

        // When confusion expires, the faction saved at its first application is restored.
        if (confusedDuration <= 0)
        {
            confusedDuration = 0;

            // YOU'RE OUT OF THE SHADOWRUN! HAHAHAHAHA

            faction = myFaction;

            status_confused = false;
        }
    }

    private void Update_Status_Wet()
    {
        wetDuration -= deltaTime;

        // Drying only clears the flag. The slow applied together with wet runs on its own timer.
        if (wetDuration <= 0)
        {
            wetDuration = 0;

            status_wet = false;
        }
    }

    private void Update_Status_EMP()
    {
        empDuration -= deltaTime;

        // The EMP flag simply expires after its global duration.
        if(empDuration <= 0) {
            empDuration = 0;

            status_emp = false;
        }
    }
}
