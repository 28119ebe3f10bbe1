/*
 * Drives one character's AI as a state machine over six state objects (attack, charge, chase,
 * defend, ponder, retreat), each of which gets this manager as its context. Start binds or creates
 * each state and derives minHuntDistance from the attack ranges. Update stops on pause, death,
 * grabs and stun, mirrors the running state into the state enum and calls its UpdateState.
 * FixedUpdate throttles the physics work, raycasts for a target, now and then probes the
 * neighbouring lanes, and then calls FixedUpdateState. Targets found are kept in targetActor,
 * targetCharacter and targetTower until they are overwritten or cleared with ClearInterests.
 */
using System.Linq;
using UnityEngine;

public class CharacterAiStateManager : MonoBehaviour
{
    //characters known states

    /// <summary>
    /// Current state
    /// </summary>
    public AiStates state;

    /// <summary>
    /// Actual state
    /// </summary>
    public ICharacterAiState currentState;

    /// <summary>
    /// The attack state
    /// </summary>
    public CharacterAIState_Attack state_attack;

    /// <summary>
    /// Charge State
    /// </summary>
    public CharacterAIState_Charge state_charge;

    /// <summary>
    /// Chase state
    /// </summary>
    public CharacterAIState_Chase state_chase;

    /// <summary>
    /// Defend State
    /// </summary>
    public CharacterAIState_Defend state_defend;

    /// <summary>
    /// Ponder state
    /// </summary>
    public CharacterAIState_Ponder state_ponder;

    /// <summary>
    /// Retreat State
    /// </summary>
    public CharacterAIState_Retreat state_retreat;

    /// <summary>
    /// Actor
    /// </summary>
    [HideInInspector] public Actor actor;
   
    /// <summary>
    /// Character behaviour
    /// </summary>
    [HideInInspector] public ActorCharacterBehaviour characterBehaviour;

    /// <summary>
    /// Shield Carrier
    /// </summary>
    [HideInInspector] public ShieldCarrier shieldCharrier;

    //when they can use cetain states
    [Header("AI parameters")]
    [Tooltip("Will not attack until engaged, and disengage at interest loss.  Unchecked: will always agro")]
    public bool AI_WaitForAgro;
    [Tooltip("Character will detect for melee range combat, must be within hitbox range.")]
    public bool AI_melee;
	[Tooltip("Character will detect for variable melee range combat, must be within hitbox range. \nThis is more intense process than normal melee ai.")]
	public bool AI_advanced_melee;
    [Tooltip("Character will detect for ranged combat, must be within ranged attack range.")]
    public bool Ai_ranged;
	[Tooltip("Character will detect for variable ranged combat, must be within ranged attack range.  \nThis is more intense process than normal ranged ai.")]
	public bool Ai_advanced_ranged;
    [Tooltip("Character will prioritize protecting fellow faction members.")]
    public bool AI_shield;
    [Tooltip("Character will prioritize hunting down oposing faction members.")]
    public bool AI_hunter;
    [Tooltip("Character will prioritize evading opposing faction members.")]
    public bool AI_evasor;
    [Tooltip("Character will react to the opponent instead of using the random decision tree.")]
    public bool AI_reactive;
    [Tooltip("Character will prioritize player, must be a hunter.")]
    public bool AI_huntForPlayer;
    //movements AI
    [Header("AI movement")]
    [Tooltip("Character will charge to the closes oposing faction base.")]
    public bool AI_charge;
    [Tooltip("Character will run away from the base regardless of situation.")]
    public bool AI_runAway;
    [Tooltip("Character will go straight from where it started looking at.")]
    public bool AI_straightRun;
    [Tooltip("Character will not fight, but will still move around and stuff.")]
    public bool AI_NonCombatant;
    //ranges of detection
    [Header("AI detection ranges")]
    [Tooltip("Range at which the character can find oposing faction members.")]
    public float huntingDetectionRange;
    [Tooltip("Range at which the character will evade or run away from oposing faction members.")]
    public float evasiveDetectionRange;
    [Tooltip("Range at which the character try to range attack if a range attack is assigned.")]
    public float rangedDetectionRange;
    [Tooltip("Grid Range at which the character will still care for a hunted enemy.")]
    public Vector2 targetInterestRange;
    /// <summary>
    /// When set, FixedUpdate scans every lane listed in LevelLaneCoords instead of only the
    /// character's own z position.
    /// </summary>
    public bool checkAllLanes;

    //defensive options
    [Header("Defensive options")]

    //Movement options
    [Header("Movement options")]
    /// <summary>
    /// If character can jump
    /// </summary>
    public float canJump;

    /// <summary>
    /// If character can change lanes when targeting another character
    /// </summary>
    public float canChangeLane;

    /// <summary>
    /// If character can run away
    /// </summary>
    public float canRunAway;

    /// <summary>
    /// the Range between change attempts
    /// </summary>
    public Vector2 changeLaneCooldownRange;

    /// <summary>
    /// Ai Defense settings
    /// </summary>
    [Header("Defense options")]

    /// <summary>
    /// if the character can block a incoming attack
    /// </summary>
    public float canBlock;

    /// <summary>
    /// If character can evasive a incoming attack
    /// </summary>
    public float canEvade;

    /// <summary>
    /// if the characyr can anti block an attack
    /// </summary>
    public float canCounter;

    /// <summary>
    /// CheckLaneUp and CheckLaneDown stall mechanics
    /// </summary>
    private bool canChangeLaneCheck;
    /// <summary>
    /// Second toggle for the lane probe stall; together with canChangeLaneCheck it lets CheckLaneUp
    /// and CheckLaneDown run only on every fourth throttled FixedUpdate pass.
    /// </summary>
    private bool canChangeLaneCheck2;

    //variables

    /// <summary>
    /// Prefered lane target
    /// </summary>
    public Actor targetActor;

    /// <summary>
    /// Prefered candidate when choosing a target
    /// </summary>
    public ActorCharacterBehaviour targetCharacter;

    /// <summary>
    /// prefered tower target
    /// </summary>
    public ActorTowerBehaviour targetTower;

    /// <summary>
    /// which layers will the character recognize as valid targets
    /// </summary>
    [Header("Other settings")]
    public LayerMask mask;

    /// <summary>
    /// Define an initial target to the AI and will target it as long as its not dead
    /// </summary>
    [Tooltip("Define an initial target to the AI and will target it as long as its not dead")]
    public Actor imposedTarget;

    /// <summary>
    /// Seconds left before another lane change; Update counts it down by Time.deltaTime while it is
    /// positive, so it can end slightly below zero.
    /// </summary>
    public float changeLaneCooldown
    {
        get;
        set;
    }

    /// <summary>
    /// If the character can attempt to change the lane up
    /// </summary>
    public bool canChangeLaneUp
    {
        get;
        set;
    }

    /// <summary>
    /// If the character can attempt to change the lane dowm
    /// </summary>
    public bool canChangeLaneDown
    {
        get;
        set;
    }

    /// <summary>
    /// Largest of the attack ranges, and of the hunting range for hunters, set in Start and used as
    /// the forward raycast length when scanning for targets.
    /// </summary>
    public float minHuntDistance
    {
        get;
        set;
    }

    /// <summary>
    /// Distance to the target found in the last throttled FixedUpdate pass, or 9999 when the
    /// raycast found no hostile.
    /// </summary>
    public float checkForTargetDistance
    {
        get;
        set;
    }

    private int frameReactionCounter;
    private bool blocking;
    /// <summary>
    /// Number of active Update calls between calls to state_attack.ResetAllUnloads; zero or less
    /// turns the reset off.
    /// </summary>
    public int randomnessChoiceFrames = 500;
    private float distanceFromTarget;

    /// <summary>
    /// how many frames to skip between state updates
    /// </summary>
    public int AIRefreshFrameRate = 2;
    private int randomnessChoicesFramesCounter;
    private int refreshRateCounter;

    /// <summary>
    /// Looks up Actor, ActorCharacterBehaviour and ShieldCarrier on the same GameObject; Update and
    /// the raycast helpers read actor and characterBehaviour directly, so both components are
    /// required.
    /// </summary>
    private void Awake()
    {
        actor = GetComponent<Actor>();
        characterBehaviour = GetComponent<ActorCharacterBehaviour>();
        shieldCharrier = GetComponent<ShieldCarrier>();
    }

    // Use this for initialization
    void Start()
    {
        // State objects assigned in the Inspector keep their settings and are bound to this
        // manager through Build; missing ones are created with this manager passed to the
        // constructor.
        if(state_attack == null)
        {
            state_attack = new CharacterAIState_Attack(this);
        }
        else
        {
            state_attack.Build(this);
        }

        if(state_charge == null)
        {
            state_charge = new CharacterAIState_Charge(this);
        }
        else
        {
            state_charge.Build(this);
        }

        if(state_chase == null)
        {
            state_chase = new CharacterAIState_Chase(this);
        }
        else
        {
            state_chase.Build(this);
        }

        if(state_defend == null)
        {
            state_defend = new CharacterAIState_Defend(this);
        }

        if(state_ponder == null)
        {
            state_ponder = new CharacterAIState_Ponder(this);
        }
        else
        {
            state_ponder.Build(this);
        }

        if (state_retreat == null)
        {
            state_retreat = new CharacterAIState_Retreat(this);
        }


        // Every character begins by pondering.
        currentState = state_ponder;


        // minHuntDistance becomes the largest of the attack state's melee, strong, ranged and
        // three special ranges, and also of huntingDetectionRange for hunters. For example melee
        // 2, ranged 6, specials 0 and a hunter with huntingDetectionRange 10 give 10; the same
        // character without AI_hunter gives 6.
        minHuntDistance = 0f;
        if (minHuntDistance < state_attack.meleeDetectionRange)
        {
            minHuntDistance = state_attack.meleeDetectionRange;
        }

        if(minHuntDistance < state_attack.strongDetectionRange)
        {
            minHuntDistance = state_attack.strongDetectionRange;
        }

        if (minHuntDistance < state_attack.rangedDetectionRange)
        {
            minHuntDistance = state_attack.rangedDetectionRange;
        }

        if (minHuntDistance < state_attack.maxSpecial1Range)
        {
            minHuntDistance = state_attack.maxSpecial1Range;
        }
        if (minHuntDistance < state_attack.maxSpecial2Range)
        {
            minHuntDistance = state_attack.maxSpecial2Range;
        }

        if (minHuntDistance < state_attack.maxSpecial3Range)
        {
            minHuntDistance = state_attack.maxSpecial3Range;
        }

        if(AI_hunter && minHuntDistance < huntingDetectionRange)
        {
            minHuntDistance = huntingDetectionRange;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // No AI runs during any of the three pause modes, so the lane cooldown and the frame
        // counters stop as well.
        if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused()|| GeneralGameController.instance.IsRealTimePause())
        {
            return;
        }

        //if we are dead, there is no point in using more code
        if (actor.HP <= 0 || actor.state_dead)
        {
            return;
        }
        // While holding another actor, the AI does nothing but throw it in the neutral direction.
        if (characterBehaviour.currentGrabbedActor != null)
        {
            characterBehaviour.ExecuteThrow(CommandDirections.Neutral);
            return;
        }
        // Any stun, non-free frame, lockout frame or non-normal actor state sends the machine back
        // to ponder, so the first decision after the character recovers starts from there.
        if (actor.hitStun > 0 || !actor.free_frame || actor.non_activableFrames > 0 || actor.currentState != Global.ActorStates.state_normal)
        {
            currentState = state_ponder;
            //prevents execution
            return;
        }

        //states
       
        if(currentState == state_attack)
        {
            // The enum mirrors the running state object; if currentState matches none of the six
            // fields, state keeps its previous value.
            state = AiStates.attack;
        }

        if(currentState == state_charge)
        {
            state = AiStates.charge;
        }

        if(currentState == state_chase)
        {
            state = AiStates.chase;
        }

        if (currentState == state_defend)
        {
            state = AiStates.defend;
        }

        if (currentState == state_ponder)
        {
            state = AiStates.ponder;
        }
        if (currentState == state_retreat)
        {
            state = AiStates.retreat;
        }


        // The cooldown runs on frame time here, while the lane probes that it relates to run in
        // FixedUpdate.
        if(changeLaneCooldown > 0)
        {
            changeLaneCooldown -= Time.deltaTime;
        }

        // The running state's per-frame logic runs only after every gate above has passed.
        currentState.UpdateState();

        // Example: with randomnessChoiceFrames 500, the attack state's unloads are reset on every
        // 500th Update call that reaches this point; paused, dead, grabbing or stunned frames do
        // not count.
        if(randomnessChoiceFrames > 0)
        {
            randomnessChoicesFramesCounter++;
            if(randomnessChoicesFramesCounter >= randomnessChoiceFrames)
            {
                state_attack.ResetAllUnloads();
                randomnessChoicesFramesCounter = 0;
            }
        }
        // The player's actor is assigned as imposedTarget again on every frame, so CheckForTarget
        // keeps using it instead of raycasting.
        if (AI_huntForPlayer)
        {
            imposedTarget = Player.instance.actor;
        }
        // Retreat is forced after the current state has run, so it replaces any state chosen this
        // frame and is the one that updates from the next frame on.
        if (AI_runAway)
        {
            currentState = state_retreat;
        }

    }

    /// <summary>
    /// Physics update
    /// </summary>
    private void FixedUpdate()
    {
        // With AIRefreshFrameRate 2 the counter goes from 0 to 1 and from 1 to 2 on two skipped
        // calls, and the third call resets it and runs, so the AI physics pass runs once every
        // AIRefreshFrameRate + 1 fixed steps.
        if (refreshRateCounter < AIRefreshFrameRate)
        {
            refreshRateCounter++;
            return;
        }
        else
        {
            refreshRateCounter = 0;
        }

        //raycast checkers

        if (checkAllLanes)
        {
            // Scans forward up to minHuntDistance, either in every lane or only along the
            // character's own line; the result is 9999 when no hostile is hit.
            checkForTargetDistance = CheckForTargetAllLanes(minHuntDistance);
        }
        else
        {
            checkForTargetDistance = CheckForTarget(minHuntDistance);
        }

        //change lane checkers

        if (canChangeLane > 0)
        {
            // The two toggles halve the rate twice: starting from false, the probes run on the
            // fourth, eighth and every following fourth pass that gets through the throttle, which
            // is every twelfth fixed step with the default refresh rate.
            if (canChangeLaneCheck)
            {
                if (canChangeLaneCheck2)
                {
                    CheckLaneUp();
                    CheckLaneDown();
                }
                canChangeLaneCheck2 = !canChangeLaneCheck2;
            }
            canChangeLaneCheck = !canChangeLaneCheck;
        }

        //update
        currentState.FixedUpdateState();
    }

    /// <summary>
    /// Finds a hostile along the facing direction, or uses imposedTarget when one is set, and
    /// writes targetActor plus targetCharacter and targetTower when those components exist. It
    /// returns the hit distance, the 3D distance to the imposed target, or 9999 when nothing
    /// qualifies.
    /// </summary>
    private float CheckForTarget(float distance)
    {
        float distanceTemp = 9999;
        if (imposedTarget == null)
        {
            RaycastHit[] hits;
            if (characterBehaviour.facingRight)
            {
                // Trigger colliders are included, and only layers in mask are considered.
                hits = Physics.RaycastAll(transform.position, Vector3.right, distance, mask, QueryTriggerInteraction.Collide);
            }
            else
            {
                hits = Physics.RaycastAll(transform.position, Vector3.left, distance, mask, QueryTriggerInteraction.Collide);
            }
            for (int i = 0; i < hits.Length; i++)
            {
                RaycastHit hit = hits[i];

                // Colliders may sit on child objects, so the Actor is looked up on the hit object
                // or its parents.
                Actor tempActor = hit.transform.GetComponentInParent<Actor>();
                if (tempActor != null)
                {
                    if (tempActor.HP > 0)
                    {
                        if (!tempActor.intangible)
                        {
                            // An actor is hostile when the factions differ or when either side is
                            // Neutral, so two Neutral actors treat each other as targets.
                            if (tempActor.faction != actor.faction || tempActor.faction == Global.Factions.Neutral || actor.faction == Global.Factions.Neutral)
                            {
                                // The first qualifying entry in array order wins and the loop
                                // stops. Target fields are only overwritten, never cleared, so
                                // when nothing qualifies the previous targets stay;
                                // targetCharacter or targetTower can also keep a value from an
                                // earlier target when the new one lacks that component.
                                targetActor = tempActor;

                                ActorCharacterBehaviour tempCharacter = hit.transform.GetComponentInParent<ActorCharacterBehaviour>();
                                if (tempCharacter != null)
                                {
                                    targetCharacter = tempCharacter;
                                }
                                ActorTowerBehaviour tempTower = hit.transform.GetComponentInParent<ActorTowerBehaviour>();
                                if (tempTower != null)
                                {
                                    targetTower = tempTower;
                                }
                                distanceTemp = hit.distance;
                                break;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // The imposed target is taken whatever its distance, HP or faction.
            targetActor = imposedTarget;
            ActorCharacterBehaviour tempCharacter = imposedTarget.GetComponentInParent<ActorCharacterBehaviour>();
            if (tempCharacter != null)
            {
                targetCharacter = tempCharacter;
            }
            ActorTowerBehaviour tempTower = imposedTarget.GetComponentInParent<ActorTowerBehaviour>();
            if (tempTower != null)
            {
                targetTower = tempTower;
            }
            distanceTemp = Vector3.Distance(transform.position, targetActor.transform.position);
        }
        return distanceTemp;
    }

    /// <summary>
    /// Repeats the forward scan at the character's x and y for every lane z coordinate in
    /// LevelLaneCoords; imposedTarget is not consulted here.
    /// </summary>
    private float CheckForTargetAllLanes(float distance)
    {
        float distanceTemp = 9999;
        for (int i = 0; i < LevelLaneCoords.instance.laneCoords.Length; i++)
        {
            RaycastHit[] hits;
            if (characterBehaviour.facingRight)
            {
                hits = Physics.RaycastAll(new Vector3(transform.position.x, transform.position.y, LevelLaneCoords.instance.laneCoords[i]), Vector3.right, distance, mask, QueryTriggerInteraction.Collide);
            }
            else
            {
                hits = Physics.RaycastAll(new Vector3(transform.position.x, transform.position.y, LevelLaneCoords.instance.laneCoords[i]), Vector3.left, distance, mask, QueryTriggerInteraction.Collide);
            }
            // The break only leaves the current lane, so a qualifying hit in a later lane
            // overwrites the target and distance from an earlier one; the result comes from the
            // highest-index lane with a hit, not from the nearest.
            for (int j = 0; j < hits.Length; j++)
            {
                RaycastHit hit = hits[j];

                Actor tempActor = hit.transform.GetComponentInParent<Actor>();
                if (tempActor != null)
                {
                    if (tempActor.HP > 0)
                    {
                        if (!tempActor.intangible)
                        {
                            if (tempActor.faction != actor.faction || tempActor.faction == Global.Factions.Neutral || actor.faction == Global.Factions.Neutral)
                            {
                                targetActor = tempActor;

                                ActorCharacterBehaviour tempCharacter = hit.transform.GetComponentInParent<ActorCharacterBehaviour>();
                                if (tempCharacter != null)
                                {
                                    targetCharacter = tempCharacter;
                                }
                                ActorTowerBehaviour tempTower = hit.transform.GetComponentInParent<ActorTowerBehaviour>();
                                if (tempTower != null)
                                {
                                    targetTower = tempTower;
                                }
                                distanceTemp = hit.distance;
                                break;
                            }
                        }
                    }
                }
            }
        }
        return distanceTemp;
    }

    /// <summary>
    /// Checks if the character should lose interest on its target and freezes its behaviour if nessesary
    /// </summary>
    public bool CheckTargetInterest()
    {
        // Returns true only when a target exists and lies within the grid-sized interest window;
        // hunters of the player first get their player target reselected.
        bool checkInterest = false;

        if (AI_huntForPlayer)
        {
            HuntForPlayer();
        }

        if (targetActor == null && targetCharacter == null && targetTower == null)
        {
            return false;
        }

        // A missing targetActor is filled from the character, or else from the tower, so the rest
        // of the method can rely on targetActor.
        if (targetActor == null && targetCharacter != null)
        {
            targetActor = targetCharacter.actor;
        }
        else if (targetActor == null && targetTower != null)
        {
            targetActor = targetTower.actor;
        }

        // Only horizontal offsets count: y is dropped and x and z are made absolute.
        Vector3 distance = targetActor.transform.position - transform.position;
        distance = new Vector3(Mathf.Abs(distance.x), 0, Mathf.Abs(distance.z));
        distanceFromTarget = distance.magnitude;


        // The window is centred on the character and measured in grid squares. Example:
        // squareSize.x 2 and targetInterestRange.x 10 give a limit of 10 / 2 = 5 squares, so x
        // offsets under 10 units pass; the z test works the same way with squareSize.y and
        // targetInterestRange.y, and both tests must pass.
        if (distance.x / GridSystem.instance.squareSize.x < targetInterestRange.x / 2 && distance.z / GridSystem.instance.squareSize.y < targetInterestRange.y / 2)
        {
            checkInterest = true;
        }

        return checkInterest;

    }

    /// <summary>
    /// Drops all three targets, so the next CheckForTarget or HuntForEnemy call can pick a new one.
    /// </summary>
    public void ClearInterests()
    {
        targetActor = null;
        targetCharacter = null;
        targetTower = null;
    }

    /// <summary>
    /// Check if the next lane is avaible
    /// </summary>
    private void CheckLaneUp()
    {
        // The flag is set to true again on each probe and is cleared only by the top-row check or
        // by a blocking building.
        canChangeLaneUp = true;
        // Rows run from 0 to gridSize.y - 1, so the top row cannot move up.
        if (characterBehaviour.currentRow >= GridSystem.instance.gridSize.y - 1)
        {
            canChangeLaneUp = false;
            return;
        }
        //seek for a wall
        RaycastHit[] hits;
        // Probes one square's depth in +z, which is treated as the next row up.
        hits = Physics.RaycastAll(transform.position, Vector3.forward, GridSystem.instance.squareSize.y, mask, QueryTriggerInteraction.Collide);
        for (int i = 0; i < hits.Length; i++)
        {
            RaycastHit hit = hits[i];

            Actor tempActor = hit.transform.GetComponentInParent<Actor>();
            if (tempActor != null)
            {
                if (tempActor.HP > 0)
                {
                    if (!tempActor.intangible)
                    {
                        if (tempActor.faction != actor.faction || tempActor.faction == Global.Factions.Neutral || actor.faction == Global.Factions.Neutral)
                        {
                            // Only living, tangible, hostile buildings block the move; other
                            // actors in the way do not.
                            if (tempActor.building)
                            {
                                canChangeLaneUp = false;
                                break;
                            }
                        }
                    }
                }
            }
        }        
    }

    /// <summary>
    /// Checks for if the current lane allows for a change down
    /// </summary>

    private void CheckLaneDown()
    {
        // Mirror of CheckLaneUp: row 0 cannot move down, and the probe runs one square's depth in
        // -z.
        canChangeLaneDown = true;
        if (characterBehaviour.currentRow <= 0)
        {
            canChangeLaneDown = false;
            return;
           
        }
        RaycastHit[] hits;
        hits = Physics.RaycastAll(transform.position, Vector3.back, GridSystem.instance.squareSize.y, mask, QueryTriggerInteraction.Collide);
        for (int i = 0; i < hits.Length; i++)
        {
            RaycastHit hit = hits[i];

            Actor tempActor = hit.transform.GetComponentInParent<Actor>();
            if (tempActor != null)
            {
                if (tempActor.HP > 0)
                {
                    if (!tempActor.intangible)
                    {
                        if (tempActor.faction != actor.faction || tempActor.faction == Global.Factions.Neutral || actor.faction == Global.Factions.Neutral)
                        {
                            if (tempActor.building)
                            {
                                canChangeLaneDown = false;
                                break;
                            }
                        }
                    }
                }
            }
        }       
    }

    /// <summary>
    /// Determines the forward of the character to face the closest enemy's base to the opposite faction
    /// </summary>

    public bool DetermineForward()
    {
        // Faces toward the nearest enemy base by comparing x alone; a base at the same x counts as
        // being to the right. Returns false without turning when there is no BasesHandler or
        // actor.
        if(BasesHandler.instance != null && actor != null) 
        {
            Vector3 nearestEnemyBase = BasesHandler.instance.FindClosestEnemyBase(transform.position, actor.faction);
            if (nearestEnemyBase.x < transform.position.x)
            {
                characterBehaviour.FaceLeft();
            }
            else
            {
                characterBehaviour.FaceRight();
            }
            return true;
        }

        //if something fails, returns false.
        return false; 
    }

    /// <summary>
    /// Opposite of DetermineForward: faces away from the nearest enemy base, and a base at the same
    /// x turns the character left; it returns false in the same way when a dependency is missing.
    /// </summary>
    public bool DetermineBackwards()
    {
        if (BasesHandler.instance != null && actor != null)
        {
            Vector3 nearestEnemyBase = BasesHandler.instance.FindClosestEnemyBase(transform.position, actor.faction);
            if (nearestEnemyBase.x < transform.position.x)
            {
                characterBehaviour.FaceRight();
            }
            else
            {
                characterBehaviour.FaceLeft();
            }
            return true;
        }

        //if something fails, returns false.
        return false;
    }

    /// <summary>
    /// Turns toward targetCharacter by x, and falls back to facing the nearest enemy base when
    /// there is no target character; the fallback's result is ignored.
    /// </summary>
    public void DetermineEnemyForward()
    {
        if (targetCharacter != null)
        {
            if (targetCharacter.transform.position.x < transform.position.x)
            {
                characterBehaviour.FaceLeft();
            }
            else
            {
                characterBehaviour.FaceRight();
            }
        }
        else
        {
            DetermineForward();
        }
    }

    /// <summary>
    /// Searches a rectangle around the character for the nearest hostile when no target is held. It
    /// casts left and right along its own row for half of targetInterestRange.x, then
    /// (int)(targetInterestRange.y / 2) extra rows on each side spaced by squareSize.y; for example
    /// targetInterestRange.y 5 adds rows at offsets 1 and 2 in both directions.
    /// </summary>
    public void HuntForEnemy()
    {
        // An existing targetActor or targetCharacter ends the search, so both must be cleared
        // before a new hunt can pick anyone.
        if(targetActor != null || targetCharacter != null)
        {
            return;
        }

        Vector3 temp = transform.position;
        RaycastHit[] leftCast = Physics.RaycastAll(temp, Vector3.left, targetInterestRange.x / 2, mask, QueryTriggerInteraction.Collide);
        RaycastHit[] rightCast = Physics.RaycastAll(temp, Vector3.right, targetInterestRange.x / 2, mask, QueryTriggerInteraction.Collide);
        Actor tempActor = CheckBothSides(leftCast, rightCast);

        if (targetInterestRange.y > 1)
        {

            for (int i = 0; i < (int)(targetInterestRange.y / 2); i++)
            {
                temp = transform.position + Vector3.forward * (i+1) * GridSystem.instance.squareSize.y;
                leftCast = Physics.RaycastAll(temp, Vector3.left, targetInterestRange.x / 2, mask, QueryTriggerInteraction.Collide);
                rightCast = Physics.RaycastAll(temp, Vector3.right, targetInterestRange.x / 2, mask, QueryTriggerInteraction.Collide);
                Actor tempActor2 = CheckBothSides(leftCast, rightCast);

                if (tempActor2 != null)
                {
                    // Across rows the winner is chosen by straight-line distance from the
                    // character, not by the per-row hit distance used inside CheckBothSides.
                    if(tempActor == null || Vector3.Distance(transform.position, tempActor2.transform.position) < Vector3.Distance(transform.position, tempActor.transform.position))
                    {
                        tempActor = tempActor2;
                    }
                }


                temp = transform.position - Vector3.forward * (i + 1) * GridSystem.instance.squareSize.y;
                leftCast = Physics.RaycastAll(temp, Vector3.left, targetInterestRange.x / 2, mask, QueryTriggerInteraction.Collide);
                rightCast = Physics.RaycastAll(temp, Vector3.right, targetInterestRange.x / 2, mask, QueryTriggerInteraction.Collide);
                tempActor2 = CheckBothSides(leftCast, rightCast);

                if (tempActor2 != null)
                {
                    if (tempActor == null || Vector3.Distance(transform.position, tempActor2.transform.position) < Vector3.Distance(transform.position, tempActor.transform.position))
                    {
                        tempActor = tempActor2;
                    }
                }
            }

        }

        // When nothing is found the targets stay null. targetCharacter comes from the actor's own
        // GameObject and can be null, and targetTower is not set here.
        if (tempActor != null)
        {
            targetActor = tempActor;
            targetCharacter = targetActor.GetComponent<ActorCharacterBehaviour>();
        }

    }

    /// <summary>
    /// Points targetActor and targetCharacter at a player, and changes nothing when Player.instance
    /// is null. With a MultiplayerController the player is drawn at random on every call, so
    /// repeated calls can switch between players.
    /// </summary>
    public void HuntForPlayer()
    {

        if(Player.instance != null)
        {
            if(MultiplayerController.instance != null)
            {
                // The choice is redrawn until a living player is hit; if every player has HP 0
                // the first draw is kept.
                int choice = Random.Range(0, MultiplayerController.instance.players.Count);
                targetActor = MultiplayerController.instance.players[choice].actor;
                targetCharacter = MultiplayerController.instance.players[choice].characterBehaviour;
                while(targetActor.HP <= 0 && MultiplayerController.instance.players.Any(p => p.actor.HP > 0))
                {
                    choice = Random.Range(0, MultiplayerController.instance.players.Count);
                    targetActor = MultiplayerController.instance.players[choice].actor;
                    targetCharacter = MultiplayerController.instance.players[choice].characterBehaviour;
                }
            }
            else
            {
                targetActor = Player.instance.actor;
                targetCharacter = Player.instance.characterBehaviour;
            }

        }
    }

    /// <summary>
    /// Returns the nearest hostile, living, tangible actor across both hit arrays by hit distance,
    /// or null. A right-side hit must be strictly closer to replace a left-side one, so ties go to
    /// the left, and hits at 999 units or farther are never chosen.
    /// </summary>
    private Actor CheckBothSides(RaycastHit[] left, RaycastHit[] right)
    {
        Actor tempActor = null;
        float distanceTemp = 999;
        for (int i = 0; i < left.Length; i++)
        {
            RaycastHit hit = left[i];
            Actor aTemp = hit.transform.GetComponentInParent<Actor>();
            if (aTemp != null)
            {
                if (aTemp.HP > 0)
                {
                    if (!aTemp.intangible)
                    {
                        if (aTemp.faction != actor.faction || aTemp.faction == Global.Factions.Neutral || actor.faction == Global.Factions.Neutral)
                        {
                            if (hit.distance < distanceTemp)
                            {
                                distanceTemp = hit.distance;
                                tempActor = aTemp;
                            }
                        }
                    }
                }
            }
        }

        for (int i = 0; i < right.Length; i++)
        {
            RaycastHit hit = right[i];

            Actor aTemp = hit.transform.GetComponentInParent<Actor>();
            if (aTemp != null)
            {
                if (aTemp.HP > 0)
                {
                    if (!aTemp.intangible)
                    {
                        if (aTemp.faction != actor.faction || aTemp.faction == Global.Factions.Neutral || actor.faction == Global.Factions.Neutral)
                        {
                            if (hit.distance < distanceTemp)
                            {
                                distanceTemp = hit.distance;
                                tempActor = aTemp;
                            }
                        }
                    }
                }
            }
        }
        return tempActor;
    }
}
