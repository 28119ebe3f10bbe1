/*
 * Controls one combat character on a lane-based stage: running with momentum, timed hops between
 * depth lanes, jumps, attacks, grabs and throws, blocking, and reaction animations. Awake and
 * Start cache sibling components, and Start registers the character with TrackerCharacterBehaviour
 * when a GeneralUI is present. UpdateMe and FixedUpdateMe are public per-frame entry points, while
 * Unity's LateUpdate decays momentum on frames where no move call set the moving flag. Move
 * requests only build currentMomentum, which MoveForward applies each UpdateMe unless an attack
 * object is current. Every attack, reaction and expression is a child GameObject started through
 * SetAndOrientAttack, which replaces currentAttack, and the Actor's frame counters decide when a
 * new attack may start or cancel recovery. Grabs link two instances: the grabber holds
 * currentGrabbedActor, and the victim follows the grab point until Drop, Dropped or Thrown
 * restores it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActorCharacterBehaviour : MonoBehaviour
{
    // Movement control
    [Tooltip("this is multiplied by final movement speed to determine current momentum"), Range(0, 1)]
    public float momentumBuildup = 1;

    /// <summary>
    /// Child object whose localScale x is set to -1 or 1 by the Face methods; when it is null,
    /// turning only updates the facing flags.
    /// </summary>
    public GameObject sprite;

    // Cache
    private DogActor dogActor;
    /// <summary>
    /// Cached in Awake from the same GameObject; Awake reads actor.cannotBeKnockedBack directly, so
    /// an Actor component must be present, and most checks here read its frame counters and state
    /// flags.
    /// </summary>
    public Actor actor { get; set; }
    public AnimationHandler animationHandler { get; set; }
    public Animation3DHandler animation3DHandler { get; set; }
    /// <summary>
    /// When present on a player character, the idle animation in UpdateMe plays only while its
    /// inCombatMode is true.
    /// </summary>
    public CharacterGameModeController gameModeController { get; set; }
    public Player player { get; set; }
    /// <summary>
    /// Optional hook: when present it is told about row exit and entry, runs after each update and
    /// fixed update, and can modify attacks both before and after their cost is paid.
    /// </summary>
    public DogPassiveHandler passiveHandler { get; set; }
    /// <summary>
    /// Used only by SetSpriteSortingOrder; when missing, sorting requests are ignored.
    /// </summary>
    private SpriteLayerOrder spriteLayerOrder;
    [Header("Collision checks")]
    public Transform Up;
    public Transform Down;
    public Transform Left;
    public Transform Right;
    /// <summary>
    /// All four permissions are set true in Start. GoLeft and MoveLeft refuse to move while
    /// canMoveLeft is false, and FixedUpdateMe reverts any leftward drift detected while it is
    /// false.
    /// </summary>
    public bool canMoveLeft  { get; set; }
    public bool canMoveRight { get; set; }
    public bool canMoveUp    { get; set; }
    public bool canJump      { get; set; }

    // Movement
    [Header("Movement")]
    public float walkSpeed;
    /// <summary>
    /// Units per second used by GoLeft, GoRight and GoingToPoint; a value of zero or less makes
    /// GoLeft and GoRight do nothing.
    /// </summary>
    public float runSpeed;
    /// <summary>
    /// Jump impulses are jumpStrength/10 upward and jumpStrength/20 sideways; e.g. 50 gives an
    /// upward impulse of 5 and a side impulse of 2.5.
    /// </summary>
    public float jumpStrength;
    /// <summary>
    /// Fractional bonus on runSpeed: 0.2 makes the effective base speed runSpeed * 1.2 before slow
    /// effects and deltaTime are applied.
    /// </summary>
    public float additinalMovementSpeedMultiplier;
    /// <summary>
    /// Last per-frame distance computed by GoLeft or GoRight, already multiplied by deltaTime.
    /// </summary>
    public float finalMovementSpeed;
    /// <summary>
    /// Signed x displacement applied by MoveForward on every UpdateMe, negative meaning leftward.
    /// BuildMomentum adds to it, LateUpdate decays it on frames without movement, and
    /// SetAndOrientAttack zeroes it when anything starts.
    /// </summary>
    public float currentMomentum;

    /// <summary>
    /// Cleared at the start of each FixedUpdateMe and set by any accepted move call; LateUpdate
    /// reads it to decide whether momentum decays and runningFrames resets.
    /// </summary>
    private bool moving;
    /// <summary>
    /// Set from the sign of currentMomentum in UpdateMe and cleared in LateUpdate; while either
    /// direction flag is set the idle animation is not played.
    /// </summary>
    public bool movingLeft { get; set; }
    public bool movingRight { get; set; }
    /// <summary>
    /// Recomputed each FixedUpdateMe from the x change since the previous fixed step, with a 0.01
    /// dead zone.
    /// </summary>
    public bool translatingLeft  { get; set; }
    public bool translatingRight { get; set; }
    /// <summary>
    /// Counts RunLeft and RunRight calls on activable frames; LateUpdate resets it to zero on any
    /// frame without accepted movement.
    /// </summary>
    public int runningFrames { get; set; }

    // Row Shifts
    public int currentRow = 2;
    /// <summary>
    /// y position captured when a voluntary shift starts; the hop arc is added on top of it each
    /// frame.
    /// </summary>
    private float originalRowShiftHeight;
    /// <summary>
    /// Seconds elapsed in the current shift, divided by rowShiftTime to get the lerp progress.
    /// </summary>
    private float rowShiftTimeCounter;
    /// <summary>
    /// Loaded with rowShiftCooldown when a shift starts and counted down only after the shift has
    /// ended; rowShiftAvailable becomes true once it reaches zero.
    /// </summary>
    private float rowShiftCooldownCounter;
    /// <summary>
    /// Starts false and the cooldown counter starts at zero, so the first UpdateMe runs the counter
    /// below zero and makes a voluntary shift available from then on.
    /// </summary>
    private bool rowShiftAvailable;
    /// <summary>
    /// Target lane index of the shift in progress; copied into currentRow when the shift completes.
    /// </summary>
    private int newRow;
    /// <summary>
    /// Set true in Start; while false, TryShiftLane refuses every lane.
    /// </summary>
    public bool shiftRowCapable { get; set; }
    /// <summary>
    /// STA must be at least this for TryShiftLane, and ShiftRow consumes it; ForceShiftRow charges
    /// nothing.
    /// </summary>
    public int rowShiftStaminaCost = 3;
    public float rowShiftTime = 0.2f;
    public float rowShiftCooldown = 0.2f;
    /// <summary>
    /// Peak of the sine hop: at t = 0.5 the y offset is sin(pi/2) * 0.5 = 0.5 with the default
    /// value.
    /// </summary>
    public float rowShiftJumpHeight = 0.5f;
    public bool rowShifting;
    /// <summary>
    /// Set by ForceShiftRow so UpdateMe moves only z and skips the hop arc; cleared when the shift
    /// completes or is cancelled by root.
    /// </summary>
    private bool forceRowShifting;

    // General gameplay
    public bool isAerial { get; set; }
    public bool dontOrientOnMovement; // set this to true if the character needs its scale to remain the same
    /// <summary>
    /// FaceLeft, FaceRight and the Force variants keep facingLeft and facingRight opposite. If both
    /// are false, attacks are not mirrored, Drop and Dropped apply no pushback, and GenerateEffect
    /// mirrors the effect.
    /// </summary>
    public bool facingLeft ;
    public bool facingRight ;
    /// <summary>
    /// Stops FaceLeft and FaceRight entirely; ForceFaceLeft and ForceFaceRight still flip the
    /// sprite but leave the facing flags unchanged.
    /// </summary>
    public bool cannotTurn;
    /// <summary>
    /// Read by HurtboxHandler: while true and not blocking, actor.intangible is set and the hurtbox
    /// is left in whatever active state it already had.
    /// </summary>
    public bool isInvulnerable { get; set; }
    public bool inSuper { get; set; }
    /// <summary>
    /// Added to 1 and passed to SetAttackSpeed for basic, tilt, dash, aerial and strong attacks;
    /// 0.25 gives a speed of 1.25, and zero skips the call.
    /// </summary>
    public float additionalBasicAttackSpeedMultiplier;
    /// <summary>
    /// Same scheme as the basic multiplier, applied in ExecuteSpecial only after the special's cost
    /// is paid.
    /// </summary>
    public float additionalSpecialAttackSpeedMultiplier;
    /// <summary>
    /// Increased in Awake by multiplayer_dmgPercentIncrease for each player beyond the first, and
    /// passed to every spawned Attack in SetAndOrientAttack when non-zero.
    /// </summary>
    public float additionalAttackPower;
    /// <summary>
    /// When true, Grabbed returns immediately, including for the null release call.
    /// </summary>
    public bool cannotBeGrabbed;

    /// <summary>
    /// x position at the end of the previous FixedUpdateMe; the drift guard measures against it and
    /// restores it when movement went in a blocked direction.
    /// </summary>
    private float prevXPos;
    /// <summary>
    /// True while held in a grab; it disables the drift guard in FixedUpdateMe and the
    /// momentum-driven direction flags in UpdateMe.
    /// </summary>
    private bool ignoreMovementRestrictions;
    /// <summary>
    /// Set by Block while activable; HurtboxHandler swaps to the blockbox while it is true and
    /// stamina remains, and dying clears it.
    /// </summary>
    public bool isBlocking;
    private Rigidbody rigidBody;

    // Multiplayer modifiers
    [Header("Multiplayer modifiers")]
    [Tooltip("multiplied per active player")]
    public float multiplayer_dmgPercentIncrease;

    // Attacks
    [Header("Attacks")]
    public GameObject basicAttack;
    public GameObject strongAttack;
    public GameObject rangedAttack;
    public GameObject tiltUpAttack;
    public GameObject tiltDownAttack;
    public GameObject tiltSideAttack;
    public GameObject tiltUpStrong;
    public GameObject tiltDownStrong;
    public GameObject tiltSideStrong;
    public GameObject dashAttack;
    public GameObject aerialAttack;
    public GameObject aerialSideAttack;
    public GameObject grab;
    public GameObject throwAfterGrab;
    public GameObject grabTech;
    public GameObject special1;
    public GameObject special2;
    public GameObject special3;
    public GameObject special4;
    public GameObject superAttack;
    public GameObject dodge;
    /// <summary>
    /// Live instance of the running attack or animation, parented to this transform. While it is
    /// set, MoveForward applies no momentum, and SetAndOrientAttack disposes of it before starting
    /// the next one.
    /// </summary>
    public GameObject currentAttack;
    /// <summary>
    /// Attack component of currentAttack, or null for prefabs without one; its unstopable,
    /// cannotBeCanceled, hitSuccess and recovery values drive interrupts and combo windows.
    /// </summary>
    public Attack currentAttackComp;
    /// <summary>
    /// Actor currently held by this character; FixedUpdateMe counts grabDuration while it is set
    /// and drops it on timeout or when the victim is hit or dead.
    /// </summary>
    public Actor currentGrabbedActor;

    /// <summary>
    /// Consumed only by ExecuteGenericAttack during recovery from a landed hit; it is cleared
    /// whenever SetAndOrientAttack starts an Attack and when extraDelayChance reaches zero.
    /// </summary>
    public GameObject naturalAttack { get; set; } // natural attack this character possesses means it may execute natural combos
    public GameObject naturalStrong { get; set; }
    /// <summary>
    /// Compared with the frames already spent in recovery, recovery.y minus the remaining
    /// recoveryLag: with recovery.y 20 and recoveryLag 14 that is 6, which lies inside a window of
    /// (4, 8).
    /// </summary>
    public Vector2 naturalWindow { get; set; } // the start of that window and the end
    /// <summary>
    /// Decremented once per FixedUpdateMe; while it is positive it keeps activable_frame false and
    /// lets natural follow-ups fire even outside naturalWindow.
    /// </summary>
    public int extraDelayChance { get; set; } // counts how long "natural" combos will be available for the current hit

    /// <summary>
    /// Added, after truncation to int, to the special's staminaCost for the cost shown by
    /// SetupPlayerUI; nothing else in this class reads these extra costs.
    /// </summary>
    public float special1ExtraCost { get; set; }
    public float special2ExtraCost { get; set; }
    public float special3ExtraCost { get; set; }
    public float special4ExtraCost { get; set; }

    // Attack handling
    private Hurtbox hurtbox;
    private BlockBox blockbox;
    /// <summary>
    /// Child Hitbox found in Awake unless the actor cannot be knocked back or noKnockbackHitbox is
    /// set; Start disables it and Thrown enables it.
    /// </summary>
    private Hitbox knockbackHitbox;
    public bool noKnockbackHitbox;
    /// <summary>
    /// Taken in Start from the rangedAttack object; ExecuteRangedAttack uses it without a null
    /// check, so rangedAttack must be assigned before ranged attacks are requested.
    /// </summary>
    private RangedAttack rangedAttackControl;

    // Cancelling
    public int superChargeFrames;
    private int superChargeFramesCounter;

    // Moving to point
    private Vector3 pointToGoTo;
    /// <summary>
    /// While true, GoingToPoint drives the character along x first and then across lanes, and
    /// HoldPosition does not clear the moving flag.
    /// </summary>
    public bool goingToPoint { get; set; }
    /// <summary>
    /// True during the x phase; cleared when x is snapped onto the target, after which the z phase
    /// uses row shifts.
    /// </summary>
    private bool goingToPointX;
    /// <summary>
    /// Requested final facing, applied with the Force methods once the target is reached and then
    /// reset.
    /// </summary>
    private bool faceLeftOnPoint;
    private bool faceRightOnPoint;
    private GameObject enableOnPoint; // this character will enable a process when it reaches that point

    // Expressions
    [Header("Expressions and others")]
    public GameObject idle;
    public GameObject constructionModeEnter;
    public GameObject constructionModeStay;
    public GameObject constructionModeExit;
    public GameObject activateSuper;
    public GameObject grabDrop;
    public GameObject taunt;
    public GameObject surprise;
    public GameObject tired;
    public GameObject celebrate;
    public GameObject onHitstun;
    public GameObject onDeath;

    // Expressions blocking
    private bool blockPlayed;

    // Effects
    [Header("Effects")]
    public GameObject effectOnAppear;
    public GameObject effectOnDeath;
    /// <summary>
    /// Limits the death effect to one spawn; it is re-armed when the 2D idle animation plays in
    /// UpdateMe.
    /// </summary>
    private bool effectOnDeathSpawned;

    // Grab handling
    [Header("Aditional Things")]
    [Tooltip("Where you are grabbing from, normally hands")]
    public Transform grabPoint;
    [Tooltip("Where you are being grabbed from, normally neck")]
    public Transform grabPivot;
    /// <summary>
    /// The grabber's grab point, set in Grabbed and cleared by Dropped, Thrown or a hitstun release
    /// in FixedUpdateMe.
    /// </summary>
    public Transform beingGrabedBy { get; set; }
    [Tooltip("Things to disable on grab, such as collision boxes")]
    public GameObject[] disableOnGrab;
    public bool reenableOnRelease;
    /// <summary>
    /// No method here assigns it; when it is set and this character takes hitstun, FixedUpdateMe
    /// makes that grabber Drop and clears both grab references.
    /// </summary>
    public ActorCharacterBehaviour beingGrabbedByCharacter;
    /// <summary>
    /// Seconds since the grab or last throw began; ExecuteGrab, ExecuteThrow and Drop reset it to
    /// zero.
    /// </summary>
    public float grabDuration;
    /// <summary>
    /// Decremented by one per FixedUpdateMe; ExecuteThrow waits until it is zero or below.
    /// </summary>
    public float minGrabFrames;

    // Innefects
    public bool forceBlock;

    // Extra animation handler
    private GameObject extraAnimTracker;

    /// <summary>
    /// Set at the end of Start only when GeneralUI exists; OnEnable re-registers with the tracker
    /// only after this is true.
    /// </summary>
    public bool initiated { get; set; }

    /// <summary>
    /// Caches sibling and child components. The multiplayer bonus scales with players beyond the
    /// first: with 3 players and a per-player increase of 0.1, additionalAttackPower grows by 0.2.
    /// </summary>
    private void Awake()
    {
        this.actor = GetComponent<Actor>();
        this.rigidBody = GetComponent<Rigidbody>();

        this.animationHandler = GetComponent<AnimationHandler>();
        this.animation3DHandler = GetComponent<Animation3DHandler>();
        this.player = GetComponent<Player>();
        this.passiveHandler = GetComponent<DogPassiveHandler>();
        this.spriteLayerOrder = GetComponent<SpriteLayerOrder>();

        this.gameModeController = GetComponent<CharacterGameModeController>();

        this.dogActor = GetComponent<DogActor>();

        this.hurtbox = GetComponentInChildren<Hurtbox>();
        this.blockbox = GetComponentInChildren<BlockBox>();
        if (!this.actor.cannotBeKnockedBack && !this.noKnockbackHitbox)
        {
            this.knockbackHitbox = GetComponentInChildren<Hitbox>();
        }

        if (MultiplayerController.instance != null)
        {
            additionalAttackPower += multiplayer_dmgPercentIncrease * (MultiplayerController.instance.players.Count - 1);
        }
    }

    /// <summary>
    /// Applies factions, disables the knockback hitbox, grants all movement permissions and
    /// resolves the lane from z. Without a GeneralUI it returns before the UI setup, appear effect
    /// and tracker registration, leaving initiated false.
    /// </summary>
    private void Start()
    {
        if (rangedAttack != null)
        {
            rangedAttackControl = rangedAttack.GetComponent<RangedAttack>();
        }
        SetFaction();

        SetActiveKnockbackHitbox(false);

        canMoveLeft = true;
        canMoveRight = true;
        canMoveUp = true;
        canJump = true;
        shiftRowCapable = true;

        if (LevelLaneCoords.instance != null)
        {
            currentRow = LevelLaneCoords.instance.CheckWhatLane(transform.position.z);
            // The passive handler's EnterRow for the starting lane runs at the end of the first
            // frame rather than here.
            StartCoroutine(WaitOneFrameAfterStart());
        }

        if (GeneralUI.instance == null)
            return;

        SetupPlayerUI();

        if (effectOnAppear != null)
        {
            GameObject effect = EffectsPool.instance.GetEffect(effectOnAppear);
            effect.transform.position = transform.position;
            effect.SetActive(true);
        }
        initiated = true;
        // First registration; OnEnable repeats it on later re-activations once initiated is set.
        TrackerCharacterBehaviour.instance.AddCharacter(this);
    }

    /// <summary>
    /// Unity calls OnEnable before Start on the first activation, so the initiated check skips that
    /// call and only later re-activations register again.
    /// </summary>
    private void OnEnable()
    {
        if(initiated)
        {
            TrackerCharacterBehaviour.instance.AddCharacter(this);
        }
    }

    IEnumerator WaitOneFrameAfterStart()
    {
        yield return new WaitForEndOfFrame();
        if(passiveHandler != null)
        {
            passiveHandler.EnterRow();
        }
    }


    /// <summary>
    /// Copies the actor's faction onto the hurtbox and, when present, the blockbox and knockback
    /// hitbox; call it again after the actor's faction changes. A hurtbox child is required.
    /// </summary>
    public void SetFaction()
    {
        this.hurtbox.faction = this.actor.faction;
        if (blockbox != null)
        {
            blockbox.faction = this.actor.faction;
        }
        if (this.knockbackHitbox != null)
        {
            this.knockbackHitbox.faction = this.actor.faction;
        }
    }

    /// <summary>
    /// Only for player-controlled characters: shows each special's cost in UI slots 1 to 4 as the
    /// truncated base cost plus the truncated extra cost, e.g. 2.9 and 1.5 show as 2 + 1 = 3. Empty
    /// slots are skipped.
    /// </summary>
    public void SetupPlayerUI()
    {
        if (GetComponent<Player>() != null)
        {
            for (int i = 0; i < 4; i++)
            {
                switch (i)
                {
                    case 0:
                        if (special1 != null)
                        {
                            GeneralUI.instance.SetSkillCost((int)special1.GetComponent<Attack>().staminaCost + (int)special1ExtraCost, 1);
                        }
                        break;
                    case 1:
                        if (special2 != null)
                        {
                            GeneralUI.instance.SetSkillCost((int)special2.GetComponent<Attack>().staminaCost + (int)special2ExtraCost, 2);
                        }
                        break;
                    case 2:
                        if (special3 != null)
                        {
                            GeneralUI.instance.SetSkillCost((int)special3.GetComponent<Attack>().staminaCost + (int)special3ExtraCost, 3);
                        }
                        break;
                    case 3:
                        if (special4 != null)
                        {
                            // special4 is a Counter prefab, so its cost is read from the Counter
                            // component instead of Attack.
                            GeneralUI.instance.SetSkillCost((int)special4.GetComponent<Counter>().staminaCost + (int)special4ExtraCost, 4);
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Recomputes currentRow from the z position; UpdateMe calls it every frame, and it does
    /// nothing without lane coordinates.
    /// </summary>
    public void RefreshLane()
    {
        if (LevelLaneCoords.instance != null)
        {
            this.currentRow = LevelLaneCoords.instance.CheckWhatLane(this.transform.position.z);
        }
    }

    /// <summary>
    /// Teleports straight to the lane's z with no hop, cooldown or passive notification; lane must
    /// be a valid index into laneCoords.
    /// </summary>
    public void SetLane(int lane)
    {
        this.currentRow = lane;
        this.transform.position = new Vector3(transform.position.x, transform.position.y, LevelLaneCoords.instance.laneCoords[lane]);
    }

    /// <summary>
    /// Fixed-step housekeeping. Under any disabling condition it cancels attacks, grabs and ranged
    /// attacks and plays the hitstun or death reactions; it then applies forced blocking, the grab
    /// timeout, the natural-combo countdown and the drift guard. Dead non-player characters stop
    /// after the death handling.
    /// </summary>
    public void FixedUpdateMe()
    {
        if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause()) { return; }

        // Cleared each fixed step; any move call after this sets it again before LateUpdate reads
        // it.
        this.moving = false;

        if ((this.actor.hitStun > 0 || this.actor.blockStun > 0 || this.actor.status_stunned || this.actor.state_shockStunned ||
            this.actor.state_frozen || this.actor.state_grabbed || this.actor.state_disabled || this.actor.currentState == Global.ActorStates.state_dead ||
            this.actor.currentState == Global.ActorStates.state_tumble) || this.actor.HP <= 0)
        {
            if (this.currentAttack != null)
            {
                // Unstoppable attacks keep playing unless their object is already inactive; the
                // currentAttack reference is dropped in both cases, while currentAttackComp is
                // left as it was.
                if (this.currentAttackComp == null || !this.currentAttackComp.unstopable || !this.currentAttack.activeInHierarchy)
                {
                    this.InterruptCurrentAttack();
                }
                this.currentAttack = null;
            }

            if (this.currentGrabbedActor != null)
            {
                this.Drop();
            }

            // Only hitstun frees this character from its grabber; the other disabling states keep
            // the hold.
            if (this.beingGrabbedByCharacter != null && this.actor.hitStun > 0)
            {
                this.beingGrabbedByCharacter.Drop();
                this.beingGrabbedByCharacter = null;
                this.beingGrabedBy = null;
            }

            if (this.rangedAttack != null)
            {
                this.rangedAttack.GetComponent<RangedAttack>().Interrupt();
            }

            // currentAttack was cleared above, so this check passes here; ExecuteOnHitstun itself
            // still declines while currentAttackComp is unstopable.
            if (this.actor.currentState == Global.ActorStates.state_hitStun || this.actor.hitStun > 0)
            {
                if (this.currentAttack == null)
                {
                    this.ExecuteOnHitstun();
                }
            }
            if (this.actor.currentState == Global.ActorStates.state_dead || this.actor.HP <= 0)
            {
                if (this.currentAttack == null)
                {
                    this.ExecuteOnDeath();
                }
                // effectOnDeathSpawned keeps the death effect from spawning again on later fixed
                // steps.
                if (this.effectOnDeath != null && !this.effectOnDeathSpawned)
                {
                    this.GenerateEffect(this.effectOnDeath);
                    this.effectOnDeathSpawned = true;
                }
                forceBlock = false;
                this.isBlocking = false;

                // Non-player characters stop processing here once dead; players continue through
                // blocking, grab and drift handling.
                if (this.player == null)
                {
                    return;
                }
            }
        }

        // Forced blocking and block stun re-assert the block on every step through Block(true).
        if(forceBlock || this.actor.blockStun > 0)
        {
            Block(true);
        }

        // A held grab times out after Global.combat_grabbed_release seconds and ends early if the
        // victim is in hitstun or dead; both paths drop the victim and return this actor to the
        // normal state.
        if (this.currentGrabbedActor != null)
        {
            this.grabDuration += Time.fixedDeltaTime;
            if (this.grabDuration >= Global.combat_grabbed_release)
            {
                this.Drop();
                this.actor.OverTrySetState(Global.ActorStates.state_normal);
            }
            else if (this.currentGrabbedActor.hitStun > 0 || this.currentGrabbedActor.HP <= 0)
            {
                this.Drop();
                this.actor.OverTrySetState(Global.ActorStates.state_normal);
            }
        }


        // Grace counter for natural combos: each step keeps the actor non-activable, and the last
        // tick forgets both follow-ups and restores control unless recovery lag or non-activable
        // frames remain.
        if (this.extraDelayChance > 0)
        {
            this.extraDelayChance--;
            actor.activable_frame = false;
            if (this.extraDelayChance == 0)
            {
                this.naturalAttack = null;
                this.naturalStrong = null;
                if (this.actor.recoveryLag <= 0 && this.actor.non_activableFrames <= 0)
                {
                    actor.activable_frame = true;
                }
            }
        }

        if (this.minGrabFrames > 0)
        {
            this.minGrabFrames--;
        }

        // protect against movement bugs, such as translating when going against a wall
        this.translatingLeft = false;
        this.translatingRight = false;
        if (!ignoreMovementRestrictions)
        {
            // The 0.01 dead zone ignores tiny jitter. Movement beyond it in a blocked direction is
            // undone, e.g. prevXPos 3.00, current x 2.98 and canMoveLeft false resets x to 3.00.
            if (this.transform.position.x + 0.01f < prevXPos)
            {
                this.translatingLeft = true;
            }
            else if (this.transform.position.x > prevXPos + 0.01f)
            {
                this.translatingRight = true;
            }

            if ((this.translatingLeft && !this.canMoveLeft) || (this.translatingRight && !this.canMoveRight))
            {
                this.transform.position = new Vector3(this.prevXPos, transform.position.y, transform.position.z);
            }

            // Stored after any correction, so the next step measures from the allowed position.
            this.prevXPos = this.transform.position.x;
        }

        if(this.passiveHandler != null)
        {
            this.passiveHandler.RunPostFixedUpdate();
        }

    }

    /// <summary>
    /// Per-frame driver: advances a running row shift, counts down the shift cooldown, flags
    /// direction from momentum, chooses the idle animation, then applies momentum, updates hurt and
    /// block boxes, refreshes the lane and steps GoToPoint.
    /// </summary>
    public void UpdateMe()
    {
        if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause()) { return; }

        if (this.rowShifting)
        {
            // Becoming rooted mid-shift cancels the shift at once, leaving z partway between lanes
            // with currentRow unchanged, and skips the rest of this frame.
            if (this.actor.status_rooted)
            {
                this.rowShifting = false;
                this.forceRowShifting = false;
                return;
            }

            // A shift interrupts any stoppable attack, and the currentAttack reference is dropped
            // either way.
            if (this.currentAttack != null)
            {
                if (this.currentAttackComp == null || !this.currentAttackComp.unstopable)
                {
                    this.InterruptCurrentAttack();
                }
                this.currentAttack = null;
            }

            // Progress t is elapsed time over rowShiftTime, clamped to 1; with rowShiftTime 0.2
            // and 0.05 s frames, t runs 0.25, 0.5, 0.75, 1.
            this.rowShiftTimeCounter += Time.deltaTime;
            float t = this.rowShiftTimeCounter / this.rowShiftTime;
            if (t > 1f) t = 1f;
            // The lerp always starts from the origin lane's z rather than the current z, so the
            // position depends only on t.
            transform.position = Vector3.Lerp(new Vector3(this.transform.position.x, this.transform.position.y, LevelLaneCoords.instance.laneCoords[currentRow]),
                                                             new Vector3(this.transform.position.x, this.transform.position.y, LevelLaneCoords.instance.laneCoords[newRow]), t);

            if (!this.forceRowShifting)
            {
                // The hop follows sin(pi * t): zero at both ends and rowShiftJumpHeight at t =
                // 0.5, added to the y recorded when the shift began.
                this.transform.position = new Vector3(this.transform.position.x, this.originalRowShiftHeight + (Mathf.Sin(Mathf.PI * t) * this.rowShiftJumpHeight), this.transform.position.z);
            }

            // t equals 1 only through the clamp; reaching it commits the new row, restores control
            // and notifies the passive handler.
            if (t == 1)
            {
                this.rowShifting = false;
                this.currentRow = this.newRow;
                this.actor.activable_frame = true;
                this.forceRowShifting = false;
                if(this.passiveHandler != null)
                {
                    this.passiveHandler.EnterRow();
                }
            }
        }

        // The cooldown only runs while no shift is in progress, so it starts counting after the
        // shift lands.
        if (!this.rowShiftAvailable && !this.rowShifting)
        {
            this.rowShiftCooldownCounter -= Time.deltaTime;
            if (this.rowShiftCooldownCounter <= 0)
            {
                this.rowShiftAvailable = true;
            }
        }

        // The momentum sign sets movingLeft or movingRight, which stay set until LateUpdate clears
        // them and keep the idle animation from playing.
        if (this.currentMomentum != 0 && !this.ignoreMovementRestrictions)
        {
            if (this.currentMomentum < 0)
            {
                this.movingLeft = true;
            }
            else if (this.currentMomentum > 0)
            {
                this.movingRight = true;
            }
        }

        if (this.passiveHandler != null)
        {
            this.passiveHandler.RunPostUpdate(Time.deltaTime);
        }

        // Idle plays only when activable, in the normal state, not moving or shifting, and either
        // not blocking or the block animation did not play; player characters with a game-mode
        // controller idle only in combat mode.
        if (this.actor.activable_frame && this.actor.state_normal && !this.movingLeft && !this.movingRight && !this.rowShifting)
        {
            if (!this.isBlocking || (this.isBlocking && !blockPlayed))
            {
                if (this.currentAttackComp == null)
                {
                    // The 2D idle is skipped for characters with a DogActor; playing it also
                    // re-arms the death effect.
                    if (this.animationHandler != null && this.dogActor == null)
                    {
                        if (this.player == null)
                        {
                            this.animationHandler.PlayIdle();
                        }
                        else if (this.gameModeController != null)
                        {
                            if (this.gameModeController.inCombatMode)
                            {
                                this.animationHandler.PlayIdle();
                            }
                        }
                        else
                        {
                            this.animationHandler.PlayIdle();
                        }
                        this.effectOnDeathSpawned = false;
                    }
                    if (this.animation3DHandler != null)
                    {
                        if (this.player == null)
                        {
                            this.animation3DHandler.PlayIdle();
                        }
                        else if (this.gameModeController != null)
                        {
                            if (this.gameModeController.inCombatMode)
                            {
                                this.animation3DHandler.PlayIdle();
                            }
                        }
                        else
                        {
                            this.animation3DHandler.PlayIdle();
                        }
                    }
                }
            }
        }


        // MoveForward runs before GoingToPoint, so momentum built there by RunLeft or RunRight
        // moves the body on the next UpdateMe.
        MoveForward();
        HurtboxHandler();
        RefreshLane();
        GoingToPoint();

        transform.position = transform.position; // Trigger a movement calculation, ensures up-to-date collision state

    }
    /// <summary>
    /// Clears the direction flags and, on frames with no accepted movement, decays momentum toward
    /// zero and resets runningFrames.
    /// </summary>
    void LateUpdate()
    {
        if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause()) { return; }
        this.movingLeft = false;
        this.movingRight = false;


        if (!this.moving)
        {
            // Ground decay is proportional: with a loss rate of 0.2, momentum 0.5 becomes 0.4 and
            // then 0.32, and the sign checks clamp any overshoot to exactly zero.
            if (this.actor.state_normal)
            {
                if (this.currentMomentum > 0)
                {
                    this.currentMomentum -= Mathf.Abs(this.currentMomentum) * Global.movement_momentum_loss_rate;
                    if (this.currentMomentum <= 0)
                    {
                        this.currentMomentum = 0;
                    }
                }
                if (this.currentMomentum < 0)
                {
                    this.currentMomentum += Mathf.Abs(this.currentMomentum) * Global.movement_momentum_loss_rate;
                    if (this.currentMomentum >= 0)
                    {
                        this.currentMomentum = 0;
                    }
                }
            }
            else if (this.actor.state_aerial)
            {
                if (this.currentMomentum > 0)
                {
                    this.currentMomentum -= this.currentMomentum * Global.movement_momentum_loss_rate_aerial;
                    if (this.currentMomentum <= 0)
                    {
                        this.currentMomentum = 0;
                    }
                }
                if (this.currentMomentum < 0)
                {
                    this.currentMomentum -= this.currentMomentum * Global.movement_momentum_loss_rate_aerial;
                    if (this.currentMomentum >= 0)
                    {
                        this.currentMomentum = 0;
                    }
                }
            }
            else
            {
                this.currentMomentum = 0;
            }

            this.runningFrames = 0;
        }
    }

    // Sprite Layer Orders
    public void SetSpriteSortingOrder(int order)
    {
        // Attacks use order 1, specials and super 2, dodge and block 0, being grabbed -1 and being
        // thrown -2.
        if (this.spriteLayerOrder != null)
        {
            this.spriteLayerOrder.SetSortingLayer(order);
        }
    }

    /// <summary>
    /// Marks this frame as stationary so LateUpdate decays momentum, unless a GoToPoint is driving
    /// movement.
    /// </summary>
    public void HoldPosition()
    {
        if (!this.goingToPoint)
        {
            this.moving = false;
        }
    }

    /// <summary>
    /// Returns true whenever a turn was wanted and cannotTurn allows it, even if activable_frame
    /// was false and nothing changed; returns false when already facing left or turning is blocked.
    /// </summary>
    public bool FaceLeft()
    {
        if (this.facingLeft == false && !this.cannotTurn)
        {
            if (this.actor.activable_frame)
            {
                if (!this.dontOrientOnMovement && this.sprite != null)
                {
                    this.sprite.transform.localScale = new Vector3(-1, 1, 1);
                }
                this.facingLeft = true;
                this.facingRight = false;
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// Ignores activable_frame. The sprite flips even under cannotTurn, but the facing flags change
    /// only when turning is allowed.
    /// </summary>
    public void ForceFaceLeft()
    {
        if (!this.dontOrientOnMovement && this.sprite != null)
        {
            this.sprite.transform.localScale = new Vector3(-1, 1, 1);
        }

        if (!this.cannotTurn)
        {
            this.facingLeft = true;
            this.facingRight = false;
        }

    }

    /// <summary>
    /// Raw translation by setSpeed units with no momentum, facing or activable check; it is ignored
    /// while shifting, blocked left, shock-stunned, in hitstun, or when setSpeed is not positive.
    /// </summary>
    public void MoveLeft(float setSpeed)
    {
        if (this.actor.status_rooted)
        {
            return;
        }

        if (!this.rowShifting && this.canMoveLeft && !this.actor.state_shockStunned && this.actor.hitStun <= 0 && setSpeed > 0)
        {
            this.moving = true;
            this.transform.position = new Vector3(this.transform.position.x - setSpeed, this.transform.position.y, this.transform.position.z);
        }
    }

    /// <summary>
    /// Counts a running frame only on activable frames, then leaves the rest to GoLeft.
    /// </summary>
    public void RunLeft(float deltaTime)
    {
        if (!this.actor.activable_frame) { return; }

        this.runningFrames++;
        this.GoLeft(deltaTime);
    }

    /// <summary>
    /// Computes this frame's distance and feeds it into momentum instead of moving directly;
    /// MoveForward applies it during UpdateMe.
    /// </summary>
    public void GoLeft(float deltaTime)
    {
        if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause()) { return; }

        if (this.actor.status_rooted)
        {
            return;
        }

        if (!this.rowShifting && this.canMoveLeft && this.actor.activable_frame && !this.actor.state_shockStunned && this.actor.hitStun <= 0 && this.runSpeed > 0)
        {
            this.moving = true;
            this.FaceLeft();
            // runSpeed 5, bonus 0.2, no slow or chill and a deltaTime of 0.02 give (5 + 1) * 1 * 1
            // * 0.02 = 0.12 units; slowRate is treated as a percentage and chillSlowDown as a
            // fraction removed.
            this.finalMovementSpeed = (this.runSpeed + (this.runSpeed * this.additinalMovementSpeedMultiplier)) * (1 - (this.actor.slowRate / 100)) * (1 - this.actor.chillSlowDown) * deltaTime;
            this.BuildMomentum(-this.finalMovementSpeed);

            if (this.animationHandler != null)
            {
                // Run versus run-away depends on the nearest enemy base: moving left with that
                // base at a smaller x plays PlayRun, otherwise PlayRunAway.
                if(BasesHandler.instance != null)
                {
                    if(BasesHandler.instance.FindClosestEnemyBase(this.transform.position, this.actor.faction).x < this.transform.position.x)
                    {
                        this.animationHandler.PlayRun();
                    }
                    else
                    {
                        this.animationHandler.PlayRunAway();
                    }
                }
                else
                {
                    this.animationHandler.PlayRun();
                }

            }
            if (this.animation3DHandler != null)
            {
                if (BasesHandler.instance != null)
                {
                    if (BasesHandler.instance.FindClosestEnemyBase(this.transform.position, this.actor.faction).x < this.transform.position.x)
                    {
                        this.animation3DHandler.PlayRun();
                    }
                    else
                    {
                        this.animation3DHandler.PlayRunAway();
                    }
                }
                else
                {
                    this.animation3DHandler.PlayRun();
                }
            }
        }
    }

    /// <summary>
    /// Turns toward the point by x only; an equal x leaves facing unchanged, and FaceLeft's and
    /// FaceRight's activable and cannotTurn rules still apply.
    /// </summary>
    public void FacePoint(Vector3 point)
    {
        if (point.x < this.transform.position.x)
        {
            this.FaceLeft();
        }
        if (point.x > this.transform.position.x)
        {
            this.FaceRight();
        }
    }

    public bool FaceRight()
    {
        if (this.facingRight == false && !this.cannotTurn)
        {
            if (this.actor.activable_frame)
            {
                if (!this.dontOrientOnMovement && this.sprite != null)
                {
                    this.sprite.transform.localScale = new Vector3(1, 1, 1);
                }
                this.facingRight = true;
                this.facingLeft = false;
            }

            return true;
        }

        return false;
    }

    public void ForceFaceRight()
    {
        if (!this.dontOrientOnMovement && this.sprite != null)
        {
            this.sprite.transform.localScale = new Vector3(1, 1, 1);
        }

        if (!this.cannotTurn)
        {
            this.facingLeft = false;
            this.facingRight = true;
        }

    }

    /// <summary>
    /// Mirror of MoveLeft: raw rightward translation by setSpeed under the same conditions, with
    /// canMoveRight as the gate.
    /// </summary>
    public void MoveRight(float setSpeed)
    {
        if (this.actor.status_rooted)
        {
            return;
        }

        if (!this.rowShifting && this.canMoveRight && !this.actor.state_shockStunned && this.actor.hitStun <= 0 && setSpeed > 0)
        {
            this.moving = true;
            this.transform.position = new Vector3(this.transform.position.x + setSpeed, this.transform.position.y, this.transform.position.z);
        }
    }

    /// <summary>
    /// Mirror of RunLeft: counts a running frame only on activable frames, then calls GoRight.
    /// </summary>
    public void RunRight(float deltaTime)
    {
        if (!this.actor.activable_frame) { return; }

        this.runningFrames++;
        this.GoRight(deltaTime);
    }



    /// <summary>
    /// Mirror of GoLeft: same speed formula, with positive momentum.
    /// </summary>
    public void GoRight(float deltaTime)
    {
        if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause()) { return; }

        if (this.actor.status_rooted)
        {
            return;
        }

        if (!this.rowShifting && this.canMoveRight && this.actor.activable_frame && !this.actor.state_shockStunned && this.actor.hitStun <= 0 && this.runSpeed > 0)
        {
            this.moving = true;
            this.FaceRight();
            this.finalMovementSpeed = (this.runSpeed + (this.runSpeed * this.additinalMovementSpeedMultiplier)) * (1 - (this.actor.slowRate / 100)) * (1 - this.actor.chillSlowDown) * deltaTime;
            this.BuildMomentum(this.finalMovementSpeed);

            if (this.animationHandler != null)
            {
                // Mirror of GoLeft's choice: a nearest enemy base at a smaller x means running
                // right is running away from it.
                if (BasesHandler.instance != null)
                {
                    if (BasesHandler.instance.FindClosestEnemyBase(this.transform.position, this.actor.faction).x < this.transform.position.x)
                    {
                        this.animationHandler.PlayRunAway();
                    }
                    else
                    {
                        this.animationHandler.PlayRun();
                    }
                }
                else
                {
                    this.animationHandler.PlayRun();
                }
            }
            if (this.animation3DHandler != null)
            {
                if (BasesHandler.instance != null)
                {
                    if (BasesHandler.instance.FindClosestEnemyBase(this.transform.position, this.actor.faction).x < this.transform.position.x)
                    {
                        this.animation3DHandler.PlayRunAway();
                    }
                    else
                    {
                        this.animation3DHandler.PlayRun();
                    }
                }
                else
                {
                    this.animation3DHandler.PlayRun();
                }
            }
        }

    }

    /// <summary>
    /// Both flags true turns left and then right, so on an activable frame it ends facing right.
    /// </summary>
    private void FaceDirection(bool left = false, bool right = false)
    {
        if (left)
        {
            this.FaceLeft();
        }
        if (right)
        {
            this.FaceRight();
        }
    }

    /// <summary>
    /// Used by attack entry points so the input direction wins even when the frame is not
    /// activable; with neither flag set, facing is unchanged.
    /// </summary>
    private void ForceFaceDirection(bool left = false, bool right = false)
    {
        if (left)
        {
            this.ForceFaceLeft();
        }
        if (right)
        {
            this.ForceFaceRight();
        }
    }

    /// <summary>
    /// Starts a two-phase walk: x first through RunLeft and RunRight, then z through single-lane
    /// shifts, ending with the optional forced facing and activation of objectToEnable. A new call
    /// replaces any pending target.
    /// </summary>
    public void GoToPoint(Vector3 point, bool faceLeftOnPoint = false, bool faceRightOnPoint = false, GameObject objectToEnable = null)
    {
        this.pointToGoTo = point;
        this.goingToPoint = true;
        this.goingToPointX = true;
        this.faceLeftOnPoint = faceLeftOnPoint;
        this.faceRightOnPoint = faceRightOnPoint;
        this.enableOnPoint = objectToEnable;
    }

    /// <summary>
    /// Stops the walk and forgets the object to enable; the requested final facing stays stored
    /// until the next GoToPoint overwrites it.
    /// </summary>
    public void CancelGoToPoint()
    {
        this.goingToPoint = false;
        this.goingToPointX = false;
        this.enableOnPoint = null;
    }

    private void GoingToPoint()
    {
        if (this.goingToPoint)
        {
            if (this.goingToPointX)
            {
                // One frame's run distance, used as the arrival tolerance for the x phase.
                float speed = this.runSpeed * Time.deltaTime;

                // go left towards the x point
                if (this.pointToGoTo.x < this.transform.position.x + speed)
                {
                    // Arrival is checked after the step: once the target lies within one frame's
                    // distance, x snaps onto it and the z phase begins. E.g. target 4.0, x 4.05,
                    // speed 0.1: run left, and since 4.0 > 3.95, snap.
                    this.RunLeft(Time.deltaTime);
                    if (this.pointToGoTo.x > this.transform.position.x - speed)
                    {
                        this.goingToPointX = false;
                        this.transform.position = new Vector3(this.pointToGoTo.x, this.transform.position.y, this.transform.position.z);
                    }
                }
                // go right towards the x point
                else if (this.pointToGoTo.x > this.transform.position.x - speed)
                {
                    // The right-hand arrival check allows twice the frame distance.
                    this.RunRight(Time.deltaTime);
                    if (this.pointToGoTo.x < this.transform.position.x + (speed * 2))
                    {
                        this.goingToPointX = false;
                        this.transform.position = new Vector3(this.pointToGoTo.x, this.transform.position.y, this.transform.position.z);
                    }
                }
            }
            // go towards the z point
            else
            {
                // go towards the z point
                if (this.pointToGoTo.z < this.transform.position.z - 0.5f)
                {
                    // One lane per call; ShiftRow refuses while a shift is running, so this
                    // retries each frame until z is within 0.5 of the target.
                    this.ShiftRowDown();
                }
                else if (this.pointToGoTo.z > this.transform.position.z + 0.5f)
                {
                    this.ShiftRowUp();
                }
                else
                {
                    // Arrival: apply the requested facing, enable the pending object and stop.
                    this.goingToPoint = false;
                    if (this.faceLeftOnPoint)
                    {
                        this.ForceFaceLeft();
                    }
                    if (this.faceRightOnPoint)
                    {
                        this.ForceFaceRight();
                    }
                    this.faceLeftOnPoint = false;
                    this.faceRightOnPoint = false;
                    if (this.enableOnPoint != null)
                    {
                        this.enableOnPoint.SetActive(true);
                    }

                    // Momentum built during the walk is discarded so the character stops exactly
                    // at the target.
                    this.currentMomentum = 0;
                }

            }
        }
    }

    /// <summary>
    /// Applies currentMomentum as an x displacement once per UpdateMe; it is skipped while rooted
    /// or while any attack object is current, so leftover momentum does not move the character
    /// during attacks.
    /// </summary>
    private void MoveForward()
    {
        if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause()) { return; }

        if (this.actor.status_rooted)
        {
            return;
        }

        if (this.currentAttack != null)
        {
            return;
        }
        this.transform.position = new Vector3(this.transform.position.x + this.currentMomentum, this.transform.position.y, this.transform.position.z);
    }



    /// <summary>
    /// Adds speed * momentumBuildup and caps the result at speed in the same direction. With
    /// buildup 0.5 and speed 0.1: 0.05, 0.1, then held at 0.1; reversing with -0.1 from there gives
    /// 0.05, 0, -0.05, so turning slows down first.
    /// </summary>
    public void BuildMomentum(float speed)
    {
        this.currentMomentum += speed * momentumBuildup;

        //Handle overshooting decel
        if (speed > 0 && this.currentMomentum > speed)
        {
            this.currentMomentum = speed;
        }
        if (speed < 0 && this.currentMomentum < speed)
        {
            this.currentMomentum = speed;
        }
    }

    /// <summary>
    /// Runs in the facing direction; with neither facing flag set it runs right.
    /// </summary>
    public void GoForward()
    {
        if (this.actor.status_rooted)
        {
            return;
        }

        if (this.facingLeft)
        {
            this.GoLeft(Time.deltaTime);
        }
        else
        {
            this.GoRight(Time.deltaTime);
        }
    }

    /// <summary>
    /// Vertical impulse of jumpStrength/10, refused while rooted, aerial, shifting, not activable
    /// or when canJump is false; nothing in this class sets isAerial back to false.
    /// </summary>
    public void Jump()
    {
        if (this.actor.status_rooted)
        {
            return;
        }

        if (this.canJump && !this.isAerial && !this.rowShifting && this.actor.activable_frame)
        {
            this.rigidBody.AddForce(new Vector3(0, this.jumpStrength / 10), ForceMode.Impulse);
            this.isAerial = true;
            this.actor.TrySetState(Global.ActorStates.state_aerial);
        }
    }

    /// <summary>
    /// Side jumps add jumpStrength/20 horizontally; with both flags true two impulses apply, the x
    /// parts cancel and the lift doubles to jumpStrength/5.
    /// </summary>
    public void JumpSide(bool left, bool right)
    {
        if (this.actor.status_rooted)
        {
            return;
        }

        if (this.canJump && !this.isAerial && !this.rowShifting && this.actor.activable_frame)
        {
            if (left)
            {
                this.rigidBody.AddForce(new Vector3(-this.jumpStrength / 20, this.jumpStrength / 10), ForceMode.Impulse);
            }
            if (right)
            {
                this.rigidBody.AddForce(new Vector3(this.jumpStrength / 20, this.jumpStrength / 10), ForceMode.Impulse);
            }
            this.isAerial = true;
            this.actor.TrySetState(Global.ActorStates.state_aerial);
        }
    }

    /// <summary>
    /// Skips the root, aerial and activable checks, applying force/10 upward.
    /// </summary>
    public void Jump(float force)
    {
        // ignoring checks because this method is being used to force a jump against something
        this.rigidBody.AddForce(new Vector3(0, force / 10), ForceMode.Impulse);
        this.actor.TrySetState(Global.ActorStates.state_aerial);
        this.isAerial = true;
    }

    /// <summary>
    /// Starts a voluntary lane change. It requires TryShiftLane, no shift in progress, the cooldown
    /// to be over and an activable frame; on success it notifies the passive handler, locks
    /// control, pays stamina and records the start height.
    /// </summary>
    public bool ShiftRow(int row)
    {
        if (this.actor.status_rooted)
        {
            return false;
        }

        if (TryShiftLane(row) && !this.rowShifting && this.rowShiftAvailable && this.actor.activable_frame)
        {
            if(this.passiveHandler != null)
            {
                this.passiveHandler.ExitRow();
            }
            this.rowShifting = true;
            this.newRow = row;
            this.rowShiftAvailable = false;
            this.actor.activable_frame = false;
            this.actor.ConsumeStamina(this.rowShiftStaminaCost);
            this.originalRowShiftHeight = this.transform.position.y;
            this.rowShiftTimeCounter = 0;
            this.rowShiftCooldownCounter = this.rowShiftCooldown;

            // Momentum drops to 65%, e.g. 0.2 becomes 0.13.
            this.currentMomentum *= 0.65f;

            if (this.animationHandler != null)
            {
                this.animationHandler.PlayChangeLane();
            }
            if (this.animation3DHandler != null)
            {
                this.animation3DHandler.PlayChangeLane();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Targets the lane index one higher; ShiftRow refuses it past the last entry of laneCoords.
    /// </summary>
    public bool ShiftRowUp()
    {
        return this.ShiftRow(this.currentRow + 1);
    }

    /// <summary>
    /// Targets the lane index one lower; ShiftRow refuses it below zero.
    /// </summary>
    public bool ShiftRowDown()
    {
        return this.ShiftRow(this.currentRow - 1);
    }

    /// <summary>
    /// Picks up or down with equal odds and falls back to the other direction when the first is
    /// refused, e.g. at the edge lane.
    /// </summary>
    public void ShiftRandomRow()
    {
        if (UnityEngine.Random.Range(0f, 1f) >= 0.5f)
        {
            if (!this.ShiftRowUp())
            {
                this.ShiftRowDown();
            }
        }
        else
        {
            if (!this.ShiftRowDown())
            {
                this.ShiftRowUp();
            }
        }
    }

    /// <summary>
    /// Used by throws: it checks only root and index bounds, pays no stamina, ignores the cooldown
    /// and any shift in progress, and sets forceRowShifting so no hop is applied. An out-of-range
    /// row is ignored.
    /// </summary>
    public void ForceShiftRow(int row)
    {
        if (this.actor.status_rooted)
        {
            return;
        }

        if (row >= 0 && row < LevelLaneCoords.instance.laneCoords.Length)
        {
            if(this.passiveHandler != null)
            {
                this.passiveHandler.ExitRow();
            }
            this.rowShifting = true;
            this.newRow = row;
            this.rowShiftAvailable = false;
            this.actor.activable_frame = false;
            this.forceRowShifting = true;
            this.rowShiftTimeCounter = 0;
            this.rowShiftCooldownCounter = this.rowShiftCooldown;
        }
    }

    /// <summary>
    /// Validation only: not rooted, able to shift, enough stamina, lane inside laneCoords and not
    /// airborne. ShiftRow adds the cooldown, in-progress and activable checks.
    /// </summary>
    public bool TryShiftLane(int lane)
    {
        if (this.actor.status_rooted)
        {
            return false;
        }

        if (!this.shiftRowCapable)
        {
            return false;
        }

        if (this.actor.STA < this.rowShiftStaminaCost)
        {
            return false;
        }
        if (lane < 0 || lane >= LevelLaneCoords.instance.laneCoords.Length || this.isAerial)
        {
            return false;
        }
        return true;
    }


    // Combat handling
    private bool CheckCombatCapable()
    {
        // Combat is refused only when a GameController exists and marks a no-combat zone.
        if (GameController.instance != null)
        {
            if (GameController.instance.noCombatZone)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// True in the non-cancellable phases: non-activable frames, startup or active frames. Recovery
    /// lag alone does not count, which lets generic attacks and specials cancel recovery, and any
    /// activable frame returns false first.
    /// </summary>
    private bool CheckCharacterInAttack()
    {
        bool inAttack = false;
        if (this.actor.activable_frame)
        {
            return false;
        }

        if (this.actor.non_activableFrames > 0)
        {
            return true;
        }

        if (this.actor.startupLag > 0 || this.actor.activeFrames > 0)
        {
            inAttack = true;
        }

        return inAttack;
    }

    /// <summary>
    /// Startup counts as cancellable unless the current attack forbids cancelling.
    /// </summary>
    private bool CheckCharacterStartingAttack()
    {
        if (this.currentAttackComp != null && this.currentAttackComp.cannotBeCanceled)
        {
            return false;
        }

        if (this.actor.startupLag > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Recovery counts as cancellable under the same cannotBeCanceled rule.
    /// </summary>
    private bool CheckCharacterEndingAttack()
    {
        if (this.currentAttackComp != null && this.currentAttackComp.cannotBeCanceled)
        {
            return false;
        }

        if (this.actor.recoveryLag > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Recovery frames already spent are recovery.y minus recoveryLag, truncated to int, and both
    /// window bounds are inclusive; without a current Attack it returns false.
    /// </summary>
    private bool CheckNaturalWindow()
    {
        bool inWindow = false;
        if (this.currentAttackComp != null)
        {
            int recoveryTimer = (int)this.currentAttackComp.recovery.y - this.actor.recoveryLag;

            if (recoveryTimer >= this.naturalWindow.x && recoveryTimer <= this.naturalWindow.y)
            {
                inWindow = true;
            }
        }

        return inWindow;
    }

    public void ModifyActiveHitbox()
    {

    }

    /// <summary>
    /// Does nothing when no knockback hitbox was found in Awake.
    /// </summary>
    public void SetActiveKnockbackHitbox(bool active)
    {
        if (this.knockbackHitbox != null)
        {
            if (active)
            {
                this.knockbackHitbox.gameObject.SetActive(true);
            }
            else
            {
                this.knockbackHitbox.gameObject.SetActive(false);
            }
        }
    }

    public void SetKnockbackHitbox()
    {

    }

    /// <summary>
    /// Pooled attacks come from AttacksPool and are reparented here; all others, including prefabs
    /// without an Attack, are instantiated as children. DestroyAttack is the matching release that
    /// deactivates pooled instances instead of destroying them.
    /// </summary>
    private GameObject GetAttackGameObject(GameObject attack)
    {
        GameObject newAttk = null;
        Attack attkScript = attack.GetComponent<Attack>();
        if (attkScript != null)
        {
            if (attkScript.canBePooled)
            {
                newAttk = AttacksPool.instance.GetAttack(attack);
                newAttk.transform.SetParent(this.transform);
            }
            else
            {
                newAttk = Instantiate(attack, this.transform);
            }
        }
        else
        {
            newAttk = Instantiate(attack, this.transform);
        }

        return newAttk;
    }

    /// <summary>
    /// Pooled instances are deactivated and the current attack references cleared, whichever object
    /// was passed in; non-pooled instances are destroyed and the references are left as they were.
    /// </summary>
    private void DestroyAttack(GameObject attack)
    {
        Attack attkScript = attack.GetComponent<Attack>();
        if(attkScript != null)
        {
            if (attkScript.canBePooled)
            {
                this.currentAttack = null;
                this.currentAttackComp = null;
                attack.SetActive(false);
            }
            else
            {
                Destroy(attack);
            }
        }
        else
        {
            Destroy(attack);
        }
    }

    /// <summary>
    /// Spawns a counter follow-up without the in-attack checks. The passive pre-modifies it, then
    /// it must pay its cost or it is discarded with control restored; the returned Attack may be
    /// null or belong to a discarded instance.
    /// </summary>
    public Attack ExecuteCounterAttack(GameObject attack)
    {
        GameObject newAttk = this.GetAttackGameObject(attack);
        Attack attkScript = newAttk.GetComponent<Attack>();

        if(this.passiveHandler != null)
        {
            this.passiveHandler.PreModifySkill_4(attkScript);
        }

        if (attkScript != null)
        {
            if (attkScript.PayThePrice())
            {
                if (this.passiveHandler != null)
                {
                    this.passiveHandler.ModifySkill_4(attkScript);
                }
                this.SetAndOrientAttack(newAttk, true);
            }
            else
            {
                this.actor.activable_frame = true;
                this.DestroyAttack(newAttk);
            }
        }
        else
        {
            this.SetAndOrientAttack(newAttk, true);
        }

        return attkScript;
    }


    public void ExecuteBasicAttack()
    {
        this.ExecuteGenericAttack(this.basicAttack);
    }

    /// <summary>
    /// Delegates to the RangedAttack component found in Start; it is refused mid-attack or for
    /// pacifists and otherwise needs an activable frame.
    /// </summary>
    public void ExecuteRangedAttack(Vector2 coords, float maxRange)
    {
        if (this.CheckCharacterInAttack() || this.actor.pacifist)
        {
            return;
        }

        if (this.actor.activable_frame)
        {
            this.rangedAttackControl.SetTarget(coords);
            this.rangedAttackControl.maxRange = maxRange;
            this.rangedAttackControl.StartAttack();
        }
    }

    /// <summary>
    /// Two paths: during cancellable recovery of a landed hit, a pending naturalStrong fires within
    /// the window or grace period; otherwise, from an activable frame, the plain strongAttack
    /// starts. Both use the basic speed multiplier and ModifyBasicAttack.
    /// </summary>
    public void ExecuteStrongAttack(bool left = false, bool right = false)
    {
        if (this.CheckCharacterInAttack() || this.actor.pacifist || !this.CheckCombatCapable())
        {
            return;
        }
        // When the recovery-and-hit branch is taken but no natural follow-up applies, nothing
        // happens and the plain strong attack is not tried.
        if (this.CheckCharacterEndingAttack() && this.CheckHitSuccess())
        {
            if (this.naturalStrong != null)
            {
                if (this.CheckNaturalWindow() || this.extraDelayChance > 0)
                {
                    GameObject newAttk = this.GetAttackGameObject(this.naturalStrong);
                    Attack attkScript = newAttk.GetComponent<Attack>();
                    if (attkScript != null)
                    {
                        if (this.additionalBasicAttackSpeedMultiplier != 0)
                        {
                            attkScript.SetAttackSpeed(1 + additionalBasicAttackSpeedMultiplier);
                        }

                        if (this.passiveHandler != null)
                        {
                            this.passiveHandler.ModifyBasicAttack(attkScript);
                        }
                    }
                    this.ForceFaceDirection(left, right);
                    this.SetAndOrientAttack(newAttk, true);
                    // Using the combo clears the grace counter and both follow-ups, so it cannot
                    // chain again off the same hit.
                    this.extraDelayChance = 0;
                    this.naturalAttack = null;
                    this.naturalStrong = null;
                    this.SetSpriteSortingOrder(1);
                }
            }
        }
        else if (this.actor.activable_frame)
        {
            if (this.strongAttack == null)
            {
                return;
            }
            GameObject newAttk = this.GetAttackGameObject(this.strongAttack);
            Attack attkScript = newAttk.GetComponent<Attack>();
            if (attkScript != null)
            {
                if (additionalBasicAttackSpeedMultiplier != 0)
                {
                    attkScript.SetAttackSpeed(1 + additionalBasicAttackSpeedMultiplier);
                }
                if (this.passiveHandler != null)
                {
                    this.passiveHandler.ModifyBasicAttack(attkScript);
                }
            }
            this.ForceFaceDirection(left, right);
            this.SetSpriteSortingOrder(1);
            this.SetAndOrientAttack(newAttk, true);
        }
    }

    /// <summary>
    /// Shared entry for basic, tilt, dash and aerial attacks. In cancellable recovery only the
    /// natural follow-up can start, and only after a landed hit; from an activable frame genAtk
    /// starts, and a null genAtk does nothing.
    /// </summary>
    public void ExecuteGenericAttack(GameObject genAtk, bool left = false, bool right = false)
    {
        if (this.CheckCharacterInAttack() || this.actor.pacifist || !this.CheckCombatCapable())
        {
            return;
        }
        if (this.CheckCharacterEndingAttack())
        {
            if (this.naturalAttack != null)
            {
                if (this.CheckNaturalWindow() || this.extraDelayChance > 0)
                {
                    if (CheckHitSuccess())
                    {
                        GameObject newAttk = this.GetAttackGameObject(this.naturalAttack);
                        Attack attkScript = newAttk.GetComponent<Attack>();
                        if (attkScript != null)
                        {
                            if (this.additionalBasicAttackSpeedMultiplier != 0)
                            {
                                attkScript.SetAttackSpeed(1 + additionalBasicAttackSpeedMultiplier);
                            }

                            if (this.passiveHandler != null)
                            {
                                this.passiveHandler.ModifyBasicAttack(attkScript);
                            }
                        }
                        this.ForceFaceDirection(left, right);
                        this.SetAndOrientAttack(newAttk, true);
                        this.extraDelayChance = 0;
                        this.naturalAttack = null;
                        this.naturalStrong = null;
                        this.SetSpriteSortingOrder(1);
                    }
                }
            }
        }
        else if (this.actor.activable_frame && genAtk != null)
        {
            GameObject newAttk = this.GetAttackGameObject(genAtk);
            Attack attkScript = newAttk.GetComponent<Attack>();
            if (attkScript != null)
            {
                if (this.additionalBasicAttackSpeedMultiplier != 0)
                {
                    attkScript.SetAttackSpeed(1 + additionalBasicAttackSpeedMultiplier);
                }

                if (this.passiveHandler != null)
                {
                    this.passiveHandler.ModifyBasicAttack(attkScript);
                }
            }
            this.ForceFaceDirection(left, right);
            this.SetSpriteSortingOrder(1);
            this.SetAndOrientAttack(newAttk, true);
        }
    }

    public void ExecuteTiltUpAttack()
    {
        this.ExecuteGenericAttack(this.tiltUpAttack);
    }
    public void ExecuteTiltDownAttack()
    {
        this.ExecuteGenericAttack(this.tiltDownAttack);
    }
    /// <summary>
    /// Falls back to basicAttack when no side tilt is assigned.
    /// </summary>
    public void ExecuteTiltSideAttack(bool left = false, bool right = false)
    {
        if (this.tiltSideAttack != null)
        {
            this.ExecuteGenericAttack(this.tiltSideAttack, left, right);
        }
        else
        {
            this.ExecuteGenericAttack(this.basicAttack, left, right);
        }
    }


    public void ExecuteTiltUpStrong()
    {
        this.ExecuteGenericAttack(this.tiltUpStrong);
    }
    public void ExecuteTiltDownStrong()
    {
        this.ExecuteGenericAttack(this.tiltDownStrong);
    }
    /// <summary>
    /// Falls back to the strong attack path, including its natural-combo rules, when no side strong
    /// is assigned.
    /// </summary>
    public void ExecuteTiltSideStrong(bool left = false, bool right = false)
    {
        if (this.tiltSideStrong != null)
        {
            this.ExecuteGenericAttack(this.tiltSideStrong, left, right);
        }
        else
        {
            this.ExecuteStrongAttack(left, right);
        }
    }

    /// <summary>
    /// Falls back to basicAttack when no dash attack is assigned.
    /// </summary>
    public void ExecuteDashAttack()
    {
        if (this.dashAttack != null)
        {
            this.ExecuteGenericAttack(this.dashAttack);
        }
        else
        {
            this.ExecuteGenericAttack(this.basicAttack);
        }
    }

    public void ExecuteAerialAttack()
    {
        this.ExecuteGenericAttack(aerialAttack);
    }
    public void ExecuteAerialSideAttack()
    {
        this.ExecuteGenericAttack(this.aerialSideAttack);
    }

    /// <summary>
    /// Specials start from an activable frame or cancel recovery of a landed hit. The passive
    /// pre-modifies the matching slot, the cost is paid, then speed and post-modification apply; a
    /// failed payment discards the instance and restores activable_frame.
    /// </summary>
    public void ExecuteSpecial(GameObject special, bool left = false, bool right = false)
    {
        if (this.CheckCharacterInAttack() || this.actor.pacifist || !this.CheckCombatCapable())
        {
            return;
        }
        if (this.actor.activable_frame || (this.CheckCharacterEndingAttack() && this.CheckHitSuccess()))
        {
            if (special != null)
            {
                this.ForceFaceDirection(left, right);
                GameObject newAttk = this.GetAttackGameObject(special);
                Attack attkScript = newAttk.GetComponent<Attack>();
                if (attkScript != null)
                {
                    // Slots are matched by prefab reference, so a prefab assigned to two slots
                    // receives both slots' hooks.
                    if (special == this.special1 && this.passiveHandler != null)
                    {
                        this.passiveHandler.PreModifySkill_1(attkScript);
                    }
                    if (special == this.special2 && this.passiveHandler != null)
                    {
                        this.passiveHandler.PreModifySkill_2(attkScript);
                    }
                    if (special == this.special3 && this.passiveHandler != null)
                    {
                        this.passiveHandler.PreModifySkill_3(attkScript);
                    }

                    if (newAttk.GetComponent<Attack>().PayThePrice())
                    {
                        if (this.additionalSpecialAttackSpeedMultiplier != 0)
                        {
                            attkScript.SetAttackSpeed(1 + additionalSpecialAttackSpeedMultiplier);
                        }

                        if (special == this.special1 && this.passiveHandler != null)
                        {
                            this.passiveHandler.ModifySkill_1(attkScript);
                        }
                        if (special == this.special2 && this.passiveHandler != null)
                        {
                            this.passiveHandler.ModifySkill_2(attkScript);
                        }
                        if (special == this.special3 && this.passiveHandler != null)
                        {
                            this.passiveHandler.ModifySkill_3(attkScript);
                        }
                        this.SetAndOrientAttack(newAttk, true);

                    }
                    else
                    {
                        this.actor.activable_frame = true;
                        this.DestroyAttack(newAttk);
                    }
                }
                else
                {
                    this.DestroyAttack(newAttk);
                }
                // Sorting order 2 is set whenever a special was attempted, whether or not it was
                // paid for.
                this.SetSpriteSortingOrder(2);
            }
        }
    }

    public void ExecuteSpecial1(bool left = false, bool right = false)
    {
        this.ExecuteSpecial(this.special1, left, right);
    }

    public void ExecuteSpecial2(bool left = false, bool right = false)
    {
        this.ExecuteSpecial(this.special2, left, right);
    }

    public void ExecuteSpecial3(bool left = false, bool right = false)
    {
        this.ExecuteSpecial(this.special3, left, right);
    }

    /// <summary>
    /// The counter stance is always instantiated rather than pooled, a second counter while one is
    /// current is refused, and facing uses FaceDirection, so it does not turn on a non-activable
    /// frame.
    /// </summary>
    public void ExecuteSpecial4(bool left = false, bool right = false)
    {
        if (this.actor.pacifist || !this.CheckCombatCapable())
        {
            return;
        }
        // The counter can cancel both startup and recovery, whether or not a hit landed. It is
        // instantiated before the checks, and the early returns destroy that instance.
        if (this.actor.activable_frame || (this.CheckCharacterStartingAttack() || (this.CheckCharacterEndingAttack())))
        {
            if (this.special4 != null)
            {
                GameObject newAttk = Instantiate(special4, transform);
                Counter counterScript = newAttk.GetComponent<Counter>();
                // cannotBeCanceledInto limits the counter to activable frames by refusing it
                // during cancellable startup or recovery.
                if (counterScript.cannotBeCanceledInto)
                {
                    if (this.CheckCharacterStartingAttack() || this.CheckCharacterEndingAttack())
                    {
                        Destroy(newAttk);
                        return;
                    }
                }

                if(this.currentAttack != null)
                {
                    if(this.currentAttack.GetComponent<Counter>() != null) // if there is already a counter state, do not allow another one
                    {
                        Destroy(newAttk);
                        return;
                    }
                }

                this.FaceDirection(left, right);

                if (this.passiveHandler != null)
                {
                    this.passiveHandler.PreModifySkill_4Stance(counterScript);
                }
                if (counterScript.PayThePrice())
                {
                    if (this.passiveHandler != null)
                    {
                        this.passiveHandler.ModifySkill_4Stance(counterScript);
                    }

                    this.SetAndOrientAttack(newAttk, true);
                }
                else
                {
                    this.actor.activable_frame = true;
                    this.DestroyAttack(newAttk);
                }
            }
        }
    }

    /// <summary>
    /// No frame or cost checks here: the super prefab is instantiated as the current attack and,
    /// for players with a GeneralUI, that player's super is consumed in the UI.
    /// </summary>
    public void ExecuteSuper(bool left = false, bool right = false)
    {
        if (this.actor.pacifist || !this.CheckCombatCapable())
        {
            return;
        }
        this.FaceDirection(left, right);
        GameObject newAttk = Instantiate(superAttack, transform);
        this.SetSpriteSortingOrder(2);
        this.SetAndOrientAttack(newAttk, true);

        if(this.actor.player != null && GeneralUI.instance != null)
        {
            GeneralUI.instance.ConsumeSuper(this.actor.player.playerInput.playerId);
        }
    }


    /// <summary>
    /// Only from an activable frame; grabDuration restarts at zero whether or not the cost was
    /// paid.
    /// </summary>
    public void ExecuteGrab(bool left = false, bool right = false)
    {
        if (this.actor.pacifist || !this.CheckCombatCapable())
        {
            return;
        }
        if (this.actor.activable_frame)
        {
            if (this.grab != null)
            {
                this.FaceDirection(left, right);
                GameObject newAttk = Instantiate(grab, transform);

                if (newAttk.GetComponent<Grab>().PayThePrice())
                {
                    this.SetAndOrientAttack(newAttk, true);
                }
                else
                {
                    this.actor.activable_frame = true;
                    this.DestroyAttack(newAttk);
                }
                this.grabDuration = 0;
            }
            this.SetSpriteSortingOrder(1);
        }
    }

    /// <summary>
    /// Called with the grabber's hand, or with null to release through Dropped. It snaps this
    /// grabPivot onto the grab point, disables gravity and the drift guard, cancels stoppable and
    /// ranged attacks, and hides the disableOnGrab objects.
    /// </summary>
    public void Grabbed(Transform grabPoint)
    {
        if (this.cannotBeGrabbed)
        {
            return;
        }
        // If I was grabbed and I am trying to drop from the grab, skip everything
        if (grabPoint == null)
        {
            this.Dropped();
            return;
        }

        if (this.grabPivot == null)
        {
            return;
        }

        this.beingGrabedBy = grabPoint;
        // Keeps the pivot on the grab point: with grabPoint at (2,1,0) and the pivot 0.5 above the
        // root, the root lands at (2,0.5,0).
        this.transform.position = grabPoint.position - (this.grabPivot.position - transform.position);
        this.rigidBody.useGravity = false;
        this.ignoreMovementRestrictions = true;
        this.actor.activeFrames = 10;

        if (this.actor.shield)
        {
            if (this.actor.visualObject != null)
            {
                this.actor.visualObject.SetActive(true);
            }
        }

        if (this.currentAttack != null)
        {
            if (this.currentAttackComp == null || !this.currentAttackComp.unstopable)
            {
                this.DestroyAttack(this.currentAttack);
            }
        }

        if (this.rangedAttack != null)
        {
            this.rangedAttack.GetComponent<RangedAttack>().Interrupt();
        }

        this.SetSpriteSortingOrder(-1);

        if (this.disableOnGrab.Length != 0)
        {
            for (int i = 0; i < this.disableOnGrab.Length; i++)
            {
                this.disableOnGrab[i].SetActive(false);
            }
        }

        if (this.animationHandler != null)
        {
            this.animationHandler.PlayBeGrabbed();
        }

    }

    /// <summary>
    /// Requires free_frame, minGrabFrames run out and a throw prefab. Neutral re-enters with one of
    /// the eight directions picked uniformly; the other directions set facing, except Up and Down,
    /// which keep it.
    /// </summary>
    public void ExecuteThrow(CommandDirections direction)
    {
        if (this.actor.free_frame && this.minGrabFrames <= 0 && this.throwAfterGrab != null)
        {
            switch (direction)
            {
                case CommandDirections.Neutral:
                    switch (Random.Range(0, 8))
                    {
                        case 0:
                            this.ExecuteThrow(CommandDirections.Right);
                            break;
                        case 1:
                            this.ExecuteThrow(CommandDirections.RightDown);
                            break;
                        case 2:
                            this.ExecuteThrow(CommandDirections.Down);
                            break;
                        case 3:
                            this.ExecuteThrow(CommandDirections.LeftDown);
                            break;
                        case 4:
                            this.ExecuteThrow(CommandDirections.Left);
                            break;
                        case 5:
                            this.ExecuteThrow(CommandDirections.LeftUp);
                            break;
                        case 6:
                            this.ExecuteThrow(CommandDirections.Up);
                            break;
                        case 7:
                            this.ExecuteThrow(CommandDirections.RightUp);
                            break;
                        default:
                            this.ExecuteThrow(CommandDirections.Right);
                            break;
                    }
                    return;

                case CommandDirections.Right:
                    this.ForceFaceRight();
                    break;

                case CommandDirections.RightDown:
                    this.ForceFaceRight();
                    break;

                case CommandDirections.LeftDown:
                    this.ForceFaceLeft();
                    break;

                case CommandDirections.Left:
                    this.ForceFaceLeft();
                    break;

                case CommandDirections.LeftUp:
                    this.ForceFaceLeft();
                    break;

                case CommandDirections.RightUp:
                    this.ForceFaceRight();
                    break;
            }

            GameObject newAttk = Instantiate(this.throwAfterGrab, transform);
            ThrowAttack attkScript = newAttk.GetComponent<ThrowAttack>();
            attkScript.direction = direction;
            this.SetSpriteSortingOrder(1);
            this.SetAndOrientAttack(newAttk, true);
            this.grabDuration = 0;
        }
    }

    /// <summary>
    /// Victim side of a throw: directions with a down or up part also force a one-lane shift,
    /// ignored past the edge, and damage uses an angle derived from the direction. Afterwards the
    /// knockback hitbox turns on, the state goes to tumble and grab settings are undone.
    /// </summary>
    public void Thrown(CommandDirections direction, float damage, int hitStun, float knockback, float angle, Global.Factions faction)
    {
        switch (direction)
        {
            case CommandDirections.Neutral:
                break;

            case CommandDirections.Right:
                this.actor.TakeDamage(damage, hitStun, 0, 0, knockback, angle, null, Global.DamageType.normal, new AttackProperties(), false, null, null, true);
                break;

            case CommandDirections.RightDown:
                this.ForceShiftRow(this.currentRow - 1);
                // With angle 30: Right, RightDown and RightUp give 30, Down and Up give 90,
                // LeftDown and LeftUp 120, Left 150; Neutral deals no damage but still tumbles.
                this.actor.TakeDamage(damage, hitStun, 0, 0, knockback, (90 - angle) / 2, null, Global.DamageType.normal, new AttackProperties(), false, null, null, true);
                break;

            case CommandDirections.Down:
                this.ForceShiftRow(this.currentRow - 1);
                this.actor.TakeDamage(damage, hitStun, 0, 0, knockback, 90, null, Global.DamageType.normal, new AttackProperties(), false, null, null, true);
                break;

            case CommandDirections.LeftDown:
                this.ForceShiftRow(this.currentRow - 1);
                this.actor.TakeDamage(damage, hitStun, 0, 0, knockback, 90 + (90 - angle) / 2, null, Global.DamageType.normal, new AttackProperties(), false, null, null, true);
                break;

            case CommandDirections.Left:
                this.actor.TakeDamage(damage, hitStun, 0, 0, knockback, 180 - angle, null, Global.DamageType.normal, new AttackProperties(), false, null, null, true);
                break;

            case CommandDirections.LeftUp:
                this.ForceShiftRow(this.currentRow + 1);
                this.actor.TakeDamage(damage, hitStun, 0, 0, knockback, 90 + (90 - angle) / 2, null, Global.DamageType.normal, new AttackProperties(), false, null, null, true);
                break;

            case CommandDirections.Up:
                this.ForceShiftRow(this.currentRow + 1);
                this.actor.TakeDamage(damage, hitStun, 0, 0, knockback, 90, null, Global.DamageType.normal, new AttackProperties(), false, null, null, true);
                break;

            case CommandDirections.RightUp:
                this.ForceShiftRow(this.currentRow + 1);
                this.actor.TakeDamage(damage, hitStun, 0, 0, knockback, (90 - angle) / 2, null, Global.DamageType.normal, new AttackProperties(), false, null, null, true);
                break;
        }
        this.SetActiveKnockbackHitbox(true);
        this.actor.TrySetState(Global.ActorStates.state_tumble);
        this.rigidBody.useGravity = true;
        this.ignoreMovementRestrictions = false;
        this.beingGrabedBy = null;
        this.beingGrabbedByCharacter = null;
        this.SetSpriteSortingOrder(-2);
    }

    /// <summary>
    /// No frame checks: grabTech, if assigned, becomes the current attack, and sorting order 1
    /// applies either way.
    /// </summary>
    public void ExecuteGrabTech(bool left, bool right)
    {
        if (this.actor.pacifist || !this.CheckCombatCapable())
        {
            return;
        }
        if (this.grabTech != null)
        {
            this.FaceDirection(left, right);
            GameObject newAttk = Instantiate(grabTech, transform);
            this.SetAndOrientAttack(newAttk, true);
        }
        this.SetSpriteSortingOrder(1);
    }

    /// <summary>
    /// Grabber side of a release: it frees the victim through Dropped, plays grabDrop, pushes
    /// itself back opposite its facing with strength 5, returns to normal and resets grabDuration.
    /// It does nothing without a held actor.
    /// </summary>
    public void Drop()
    {
        if (this.currentGrabbedActor != null)
        {
            this.currentGrabbedActor.GetComponent<ActorCharacterBehaviour>().Dropped();
            this.currentGrabbedActor = null;
            this.ExecuteGrabDrop();

            if (this.facingLeft)
            {
                this.actor.TakePushback(5f, Vector3.right);
            }
            if (this.facingRight)
            {
                this.actor.TakePushback(5f, Vector3.left);
            }

            this.actor.OverTrySetState(Global.ActorStates.state_normal);
            this.grabDuration = 0;
        }
    }

    /// <summary>
    /// Victim side of a release: restores gravity and the drift guard, pushes back opposite its
    /// facing, imposes 8 non-activable frames, optionally re-enables the disableOnGrab objects and
    /// clears the grabber references.
    /// </summary>
    public void Dropped()
    {
        this.actor.OverTrySetState(Global.ActorStates.state_normal);
        this.rigidBody.useGravity = true;
        this.ignoreMovementRestrictions = false;
        if (this.facingLeft)
        {
            this.actor.TakePushback(5f, Vector3.right);
        }
        if (this.facingRight)
        {
            this.actor.TakePushback(5f, Vector3.left);
        }

        this.actor.SetNonActivableFrames(8);
        if (this.reenableOnRelease)
        {
            if (this.disableOnGrab.Length != 0)
            {
                for (int i = 0; i < this.disableOnGrab.Length; i++)
                {
                    this.disableOnGrab[i].SetActive(true);
                }
            }
        }

        this.beingGrabedBy = null;
        this.beingGrabbedByCharacter = null;

    }

    /// <summary>
    /// Removes the current attack, then imposes 10 non-activable frames and 10 active frames, so an
    /// interrupted character cannot act straight away.
    /// </summary>
    public void InterruptCurrentAttack()
    {
        if (this.currentAttack != null)
        {
            DestroyAttack(this.currentAttack);
        }
        this.currentAttackComp = null;
        this.actor.SetNonActivableFrames(10);
        this.actor.activeFrames = 10;
    }

    /// <summary>
    /// From an activable frame or cancellable recovery after a hit; if the cost cannot be paid the
    /// instance is discarded and control restored.
    /// </summary>
    public void ExecuteDodge(bool left = false, bool right = false)
    {
        if (this.actor.activable_frame || (this.CheckCharacterEndingAttack() && this.CheckHitSuccess() || !this.CheckCombatCapable()))
        {
            if (this.dodge != null)
            {
                this.FaceDirection(left, right);
                GameObject newAttk = Instantiate(this.dodge, transform);
                if (newAttk.GetComponent<Attack>().PayThePrice())
                {
                    this.SetAndOrientAttack(newAttk, true);
                }
                else
                {
                    this.actor.activable_frame = true;
                    this.DestroyAttack(newAttk);
                }
                this.SetSpriteSortingOrder(0);
            }
        }
    }

    /// <summary>
    /// Resets blockPlayed, then on activable frames sets isBlocking to hold and plays the block
    /// animation. blockPlayed takes the 2D handler's result so UpdateMe can idle when it failed;
    /// non-activable frames leave isBlocking unchanged.
    /// </summary>
    public void Block(bool hold)
    {
        if (this.actor.pacifist || !this.CheckCombatCapable())
        {
            return;
        }

        blockPlayed = false;
        if (this.actor.activable_frame)
        {
            this.isBlocking = hold;
            if (this.isBlocking)
            {
                if (this.animationHandler != null)
                {
                    blockPlayed = this.animationHandler.PlayBlock();
                }
                if (this.animation3DHandler != null)
                {
                    this.animation3DHandler.PlayBlock();
                }
            }
            this.SetSpriteSortingOrder(0);
        }
    }
    /// <summary>
    /// Swaps the hurtbox for the blockbox while blocking with stamina left or when forced; normal
    /// blocking drains combat_cost_block per second, forced blocking is free. Otherwise a living
    /// actor is made intangible when invulnerable or gets its hurtbox back, and the blockbox is
    /// turned off.
    /// </summary>
    public void HurtboxHandler()
    {
        if ((this.actor.activable_frame && this.isBlocking && this.actor.STA > 0) || this.forceBlock)
        {
            this.hurtbox.gameObject.SetActive(false);
            if (this.blockbox != null)
            {
                this.blockbox.gameObject.SetActive(true);
            }

            if (!this.forceBlock)
            {
                this.actor.ConsumeStamina(Global.combat_cost_block * Time.deltaTime);
            }
        }
        else
        {
            if (this.actor.HP > 0)
            {
                if (this.isInvulnerable)
                {
                    this.actor.intangible = true;
                }
                else
                {
                    this.actor.intangible = false;
                    this.hurtbox.gameObject.SetActive(true);
                }
            }
            if (this.blockbox != null)
            {
                this.blockbox.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Common start for attacks and animations: zero the local offset, mirror when facing left,
    /// stop momentum, apply attack power and clear combo follow-ups, dispose of the previous
    /// current attack, activate the new one and remove any tracked extra animation.
    /// </summary>
    private void SetAndOrientAttack(GameObject attack, bool setAsCurrent = true)
    {
        attack.transform.localPosition = Vector3.zero; // Always keep the localPosition zero, thus all attacks can be moved by changing this
        if (this.facingLeft)
        {
            // Negates the prefab's own x scale, so a scale of 2 becomes -2 rather than -1.
            attack.transform.localScale = new Vector3(-attack.transform.localScale.x, attack.transform.localScale.y, attack.transform.localScale.z);
        }

        this.currentMomentum = 0;

        Attack auxAttk = attack.GetComponent<Attack>();
        if (auxAttk != null)
        {
            if (this.additionalAttackPower != 0)
            {
                auxAttk.SetAdditionalAttackPower(this.additionalAttackPower);
            }
            // Follow-ups are cleared whenever an Attack starts, so a natural follow-up has to be
            // set again after each attack that lands.
            this.naturalAttack = null;
            this.naturalStrong = null;
        }

        // The previous current attack is disposed of only after the new object is set up; with
        // setAsCurrent false it is still disposed of, and the new object is tracked as
        // extraAnimTracker instead.
        if (this.currentAttack != null)
        {
            this.DestroyAttack(this.currentAttack);
            this.actor.recoveryLag = 0; // if this is not zero cutting attacks results in these lag protection until we can find why...
        }

        attack.SetActive(true);

        if (this.extraAnimTracker != null)
        {
            Destroy(this.extraAnimTracker);
        }
        if (setAsCurrent)
        {
            this.currentAttack = attack;
            this.currentAttackComp = currentAttack.GetComponent<Attack>();
        }
        else
        {
            this.currentAttack = null;
            this.currentAttackComp = null;
            this.extraAnimTracker = attack;
        }
    }

    /// <summary>
    /// True only when a current attack exists and its Attack component reports hitSuccess.
    /// </summary>
    private bool CheckHitSuccess()
    {
        bool hit = false;
        if (this.currentAttack != null && this.currentAttackComp != null && this.currentAttackComp.hitSuccess)
        {
            hit = true;
        }

        return hit;
    }

    /// <summary>
    /// Always instantiated rather than pooled; by default it becomes currentAttack, which stops
    /// MoveForward and is replaced by the next attack.
    /// </summary>
    public void ExecuteAnimation(GameObject anim, bool setCurrentAttack = true)
    {
        GameObject newAnim = Instantiate(anim, transform);
        this.SetAndOrientAttack(newAnim, setCurrentAttack);
    }
    public void ExecuteIdle()
    {
        if (this.idle != null)
        {
            this.ExecuteAnimation(this.idle);
        }
    }
    public void ExecuteTaunt()
    {
        if (this.taunt != null)
        {
            this.ExecuteAnimation(this.taunt);
        }
    }
    public void ExecuteSurprise()
    {
        if (this.surprise != null)
        {
            this.ExecuteAnimation(this.surprise);
        }
    }
    public void ExecuteTired()
    {
        if (this.tired != null)
        {
            this.ExecuteAnimation(this.tired);
        }
    }
    public void ExecuteCelebrate()
    {
        if (this.celebrate != null)
        {
            this.ExecuteAnimation(this.celebrate);
        }
    }
    /// <summary>
    /// Skipped while the current attack is unstopable.
    /// </summary>
    public void ExecuteOnHitstun()
    {
        if (this.onHitstun != null)
        {
            if (this.currentAttackComp != null)
            {
                if (this.currentAttackComp.unstopable)
                {
                    return;
                }
            }
            this.ExecuteAnimation(this.onHitstun);
        }
    }

    /// <summary>
    /// Skipped while the current attack is unstopable.
    /// </summary>
    public void ExecuteOnDeath()
    {
        if (this.onDeath != null)
        {
            if (this.currentAttackComp != null)
            {
                if (this.currentAttackComp.unstopable)
                {
                    return;
                }
            }
            this.ExecuteAnimation(this.onDeath);
        }
    }

    public void ExecuteConstructionModeEnter()
    {
        if (this.constructionModeEnter != null)
        {
            this.ExecuteAnimation(this.constructionModeEnter);
        }
    }
    public void ExecuteConstructionModeStay()
    {
        if (this.constructionModeStay != null)
        {
            this.ExecuteAnimation(this.constructionModeStay);
        }
    }

    public void ExecuteConstructionModeExit()
    {
        if (this.constructionModeExit != null)
        {
            this.ExecuteAnimation(this.constructionModeExit);
        }
    }

    /// <summary>
    /// Requires CanSuper, an activation prefab and no lane shift in progress; it consumes super on
    /// the actor and in the player's UI, plays the animation and locks control.
    /// </summary>
    public void ExecuteActivateSuper()
    {
        if (this.actor.CanSuper() && this.activateSuper != null && !this.rowShifting)
        {
            this.actor.ConsumeSuper();
            this.ExecuteAnimation(this.activateSuper);
            this.actor.activable_frame = false;
            if(passiveHandler != null)
            {
                passiveHandler.ActivateSuper();
            }

            if (this.actor.player != null && GeneralUI.instance != null)
            {
                GeneralUI.instance.ConsumeSuper(this.actor.player.playerInput.playerId);
            }
        }
    }

    public void ExecuteGrabDrop()
    {
        if (this.grabDrop != null)
        {
            this.ExecuteAnimation(this.grabDrop);
        }
    }

    /// <summary>
    /// Disposes of the current attack or animation through DestroyAttack, which handles pooled and
    /// non-pooled instances differently.
    /// </summary>
    public void AnimationEnd()
    {
        if (this.currentAttack != null)
        {
            this.DestroyAttack(currentAttack);
        }
    }

    /// <summary>
    /// Takes the effect from EffectsPool parented to this transform, mirrored unless facing right,
    /// and places it at the character's position.
    /// </summary>
    private void GenerateEffect(GameObject effect)
    {
        GameObject forceEffect = null;
        if (facingRight)
        {
            forceEffect = EffectsPool.instance.GetEffect(effect, Vector3.one, this.transform);
        }
        else
        {
            forceEffect = EffectsPool.instance.GetEffect(effect, new Vector3(-1, 1, 1), this.transform);
        }
        forceEffect.transform.position = this.transform.position;
        forceEffect.SetActive(true);
    }
}
