/*
 * Drives one character's combat and movement choices each time ChooseYourDestiny is called. That
 * method first honours a reaction-frame countdown and the actor's activable_frame flag. It then
 * finds or keeps a target, sets facing from the target, the nearest enemy base or the movement
 * flags, and hands attack selection to ChooseYourTrueDestiny. Targets live in three shared fields,
 * targetActor, targetCharacter and targetTower; the raycast searches write them, and the chase,
 * retreat and attack code reads them until ClearInterests drops them. Attacks are picked by
 * weighted random rolls over the can* fields, or, for advanced melee, by walking a shuffled list
 * of nine action indices against one roll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The behaviour of AI.
/// </summary>
public class ActorCharacterAI : MonoBehaviour
{
	/// <summary>
	/// Sibling components cached in Awake. actor supplies the faction for every hostility test and
	/// the activable_frame gate, and characterBehaviour carries out facing, movement and most
	/// attacks.
	/// </summary>
	Actor actor;
	ActorCharacterBehaviour characterBehaviour;
	/// <summary>
	/// Optional; when it is absent, PonderShield does nothing.
	/// </summary>
	ShieldCarrier shieldCharrier;

    [Header("AI parameters")]
    [Tooltip("Character will detect for melee range combat, must be within hitbox range.")]
	public bool AI_melee;
    [Tooltip("Character will detect for variable melee range combat, must be within hitbox range. \nThis is more intense process than normal melee ai.")]
	public bool AI_advanced_melee = false;
    [Tooltip("Character will detect for ranged combat, must be within ranged attack range.")]
	public bool Ai_ranged = false;
    [Tooltip("Character will detect for variable ranged combat, must be within ranged attack range.  \nThis is more intense process than normal ranged ai.")]
	public bool Ai_advanced_ranged = false;
    [Tooltip("Character will prioritize protecting fellow faction members.")]
	public bool AI_shield = false;
    [Tooltip("Character will prioritize hunting down oposing faction members.")]
	public bool AI_hunter = false;
    [Tooltip("Character will prioritize evading opposing faction members.")]
	public bool AI_evasor = false;
	/// <summary>
	/// Exclusive upper bound of the integer roll in AddReactionTime, so a base delay is 1 to 14
	/// decision calls before any multiplier.
	/// </summary>
	private int randomExtraFrameReaction = 15;
	public int AIRefreshFrameRate = 2;
    [Tooltip("Character will react to the opponent instead of using the random decision tree.")]
    public bool AI_reactive = false;

	[Header("AI movement")]
    [Tooltip("Character will idle around until an enemy is close by.")]
	public bool AI_wonderAround = false;
    [Tooltip("Character will charge to the closes oposing faction base.")]
	public bool AI_charge = false;
    [Tooltip("Character will run away from the base regardless of situation.")]
	public bool AI_runAway = false;
    [Tooltip("Character will go straight from where it started looking at.")]
	public bool AI_straightRun = false;
    [Tooltip("Character will not fight, but will still move around and stuff.")]
	public bool AI_NonCombatant = false;

	[Header("AI detection ranges")]
    [Tooltip("Range at which the character will execute a melee attack.")]
	public float meleeDetectionRange;
    [Tooltip("Range at which the character will execute a strong melee attack.")]
	public float strongDetectionRange;
    [Tooltip("Range at which the character will execute a ranged attack.")]
	public float rangedDetectionRange;
    [Tooltip("Range at which the character can find oposing faction members.")]
	public float huntingDetectionRange;
    [Tooltip("Range at which the character will evade or run away from oposing faction members.")]
	public float evasiveDetectionRange;
    [Tooltip("Grid Range at which the character will still care for a hunted enemy.")]
	public Vector2 targetInterestRange;
    
	[Header("Defensive options")]
	[Header("Movement options")]
	public float canJump = 0f;
	public float canChangeLane = 0f;
	public float canRunAway = 0f;
	[Header("Defense options")]
	public float canBlock = 0f;
	public float canEvade = 0f;
	public float canCounter = 0f;
	
	[Header("Offensive options")]
	[Header("Melee options")]
    [Tooltip("Chance in which the attack can occur in melee range. \nCalculated as a percent in advanced melee.")]
	public float canMelee = 0f;
    [Tooltip("Chance in which the attack can occur in melee range. \nCalculated as a percent in advanced melee.")]
	public float canTiltAttack = 0f;
    [Tooltip("Chance in which the attack can occur in melee range. \nCalculated as a percent in advanced melee.")]
	public float canStrongttack = 0f;
    [Tooltip("Chance in which the attack can occur in melee range. \nSet to min/max range in advanced melee. \nCalculated as a percent in advanced melee.")]
	public float canSpecial1 = 0f;
    [Tooltip("Chance in which the attack can occur in melee range. \nSet to min/max range in advanced melee. \nCalculated as a percent in advanced melee.")]
	public float canSpecial2 = 0f;
    [Tooltip("Chance in which the attack can occur in melee range. \nSet to min/max range in advanced melee. \nCalculated as a percent in advanced melee.")]
	public float canSpecial3 = 0f;
    [Tooltip("Chance in which the grab can occur in melee range. \nCalculated as a percent in advanced melee.")]
	public float canGrab = 0f;
    [Tooltip("Chance in which the attack can natural combo. \nCalculated as a percent.")]
	public bool canCombo;

	[Header("Advanced Melee Options")]
    [Tooltip("Minimun range in which Special 1 can happen. \nSet in units.")]
	public float minSpecial1Range;
    [Tooltip("Maximum range in which Special 1 can happen. \nSet in units.")]
    public float maxSpecial1Range;
    [Tooltip("Grid detection range in which Special 1 can happen")]
	public Vector2 detectionAreaSpecial1;
    /// <summary>
    /// Added to canSpecial1 on every ChooseYourTrueDestiny call made with advanced melee, and
    /// dropped back to originalSpecial1Chance when Special 1 fires, so a long wait raises the odds.
    /// For example, 0.1 plus 0.01 per call reaches 0.3 after 20 calls without the special.
    /// </summary>
    [Tooltip("Chance increase of Special 1 happening. \nAdded per frame at 60fps.")]
	public float chanceIncreaseSpecial1;
	/// <summary>
	/// Inspector value of canSpecial1, captured in Awake before any increase, so the reset after a
	/// special returns to the configured chance.
	/// </summary>
	private float originalSpecial1Chance;
    [Tooltip("Minimun range in which Special 2 can happen. \nSet in units.")]
	public float minSpecial2Range;
    [Tooltip("Maximum range in which Special 2 can happen. \nSet in units.")]
	public float maxSpecial2Range;
    [Tooltip("Grid detection range in which Special 2 can happen")]
    public Vector2 detectionAreaSpecial2;
    [Tooltip("Chance increase of Special 2 happening. \nAdded per frame at 60fps.")]
    public float chanceIncreaseSpecial2;
    private float originalSpecial2Chance;
    [Tooltip("Minimun range in which Special 3 can happen. \nSet in units")]
	public float minSpecial3Range;
    [Tooltip("Maximum range in which Special 3 can happen. \nSet in units")]
	public float maxSpecial3Range;
    [Tooltip("Grid detection range in which Special 3 can happen")]
	public Vector2 detectionAreaSpecial3;
    [Tooltip("Chance increase of Special 3 happening. \nAdded per frame at 60fps")]
    public float chanceIncreaseSpecial3;
    [Tooltip("Maximum range in which Special 3 can happen. \nSet in units")]
	public Vector2 changeLaneCooldownRange;
    /// <summary>
    /// Counted down once per ChooseYourDestiny call that gets past the reaction countdown.
    /// ChaseEnemyTarget and RetreatFromEnemyTarget shift rows only once it reaches zero.
    /// </summary>
    private int changeLaneCooldown = 0;    
    private float originalSpecial3Chance;

    [Header("Ranged options")]
    public float canRanged = 0f;
    [Header("Advanced Ranged Options")]
    public float minrangedAttackRange;
    public float maxrangedAttackRange;
    /// <summary>
    /// Added to canRanged after each failed roll inside that window; a successful shot restores
    /// originalRangedAttackChance.
    /// </summary>
    public float chanceIncreaseRangedAttack = 0f;
    private float originalRangedAttackChance;

    /// <summary>
    /// Current target. CheckForTarget replaces targetCharacter and targetTower only when the hit
    /// object has those components, so a value from an earlier target can stay beside a newer
    /// targetActor until ClearInterests runs.
    /// </summary>
    private Actor targetActor;
    private ActorCharacterBehaviour targetCharacter;
    private ActorTowerBehaviour targetTower;

    [Header("Other settings")]
    public LayerMask mask;
    [Tooltip("Define an initial target to the AI and will target it as long as its not dead")]
    public Actor imposedTarget;

	/// <summary>
	/// Number of further ChooseYourDestiny calls to skip; AddReactionTime sets it after most
	/// decisions.
	/// </summary>
	private int frameReactionCounter;
	/// <summary>
	/// While true, Block(true) is sent on every call; it clears when frameReactionCounter reaches
	/// zero.
	/// </summary>
	private bool blocking;
	private float distanceFromTarget;
	private int refreshRateCounter;
    /// <summary>
    /// Largest of the attack ranges, set in Awake. It is the ray length for the target search and
    /// the lane change range in AdvancedMelee.
    /// </summary>
    private float minHuntDistance;

	//Melee stuff
	private List<int> initialOrder;
	/// <summary>
	/// initialOrder and randomOrder together hold the indices 0 to 8 once each. randomOrder is the
	/// shuffled order in which AdvancedMelee tries actions, and an index that fires moves to
	/// initialOrder, so it is not tried again until the next shuffle.
	/// </summary>
	private List<int> randomOrder;
	/// <summary>
	/// Number of advanced melee decisions between reshuffles of randomOrder.
	/// </summary>
	private int randomnessChange = 30;
	private int randomnessChangeCount;
    /// <summary>
    /// Distance found by the latest CheckForTarget. It is 9999 when nothing hostile was hit, which
    /// fails every range comparison that reads it.
    /// </summary>
    private float checkForTargetDistance;


	private void Awake() 
	{
		actor = GetComponent<Actor>();
		characterBehaviour = GetComponent<ActorCharacterBehaviour>();
		shieldCharrier = GetComponent<ShieldCarrier>();

        refreshRateCounter = AIRefreshFrameRate;
        // minHuntDistance becomes the largest of the melee, strong, ranged and special maximum
        // ranges, plus the hunting range when AI_hunter is set. With ranges 1.5, 2, 6 and 3 it is
        // 6, and a hunter with huntingDetectionRange 10 gets 10.
        minHuntDistance = 0;

        //default detection ranges are used for outside checks
        if (minHuntDistance < meleeDetectionRange)
            minHuntDistance = meleeDetectionRange;

        if (minHuntDistance < strongDetectionRange)
            minHuntDistance = strongDetectionRange;

        if (minHuntDistance < rangedDetectionRange)
            minHuntDistance = rangedDetectionRange;

        if (minHuntDistance < maxSpecial1Range)
            minHuntDistance = maxSpecial1Range;

        if (minHuntDistance < maxSpecial2Range)
            minHuntDistance = maxSpecial2Range;

        if (minHuntDistance < maxSpecial3Range)
            minHuntDistance = maxSpecial3Range;

        if (AI_hunter && minHuntDistance < huntingDetectionRange)
            minHuntDistance = huntingDetectionRange;

        // Snapshots taken before any per-call increase, used to restore each chance after its
        // action fires.
        originalSpecial1Chance = canSpecial1;
        originalSpecial2Chance = canSpecial2;
        originalSpecial3Chance = canSpecial3;
        originalRangedAttackChance = canRanged;

		// The lists exist only with AI_advanced_melee, the same flag that guards every call to
		// SetRandomnessList and AdvancedMelee.
		if(AI_advanced_melee)
		{
			initialOrder = new List<int>();
			randomOrder = new List<int>();

			// The indices 0 to 8 correspond to the nine cases in AdvancedMelee.
			for(int i = 0; i < 9; i++)
			{
				initialOrder.Add(i);
			}

			// randomOrder is empty here, so the call only shuffles the nine fresh indices into it.
			SetRandomnessList();
		}
	}

    private void OnEnable()
    {
        // Runs on every enable, so a re-enabled character faces its enemy base again.
        StartCoroutine(waitForStart());
    }

    IEnumerator waitForStart()
    {
        // Facing is set 0.1 seconds after enabling rather than at once. With AI_straightRun the
        // character keeps the facing it already had.
        yield return new WaitForSeconds(0.1f);

        if (!AI_straightRun)
            DetermineForward();
    }

    /// <summary>
    /// Faces toward the closest enemy base by comparing x only; a base at the same x gives right.
    /// Does nothing without a BasesHandler instance or an Actor.
    /// </summary>
    public void DetermineForward()
    {
        if (BasesHandler.instance != null && actor != null) {

            if (BasesHandler.instance.FindClosestEnemyBase(transform.position, actor.faction).x < transform.position.x)
                characterBehaviour.FaceLeft();
            else
                characterBehaviour.FaceRight();
        }
    }

    /// <summary>
    /// Mirror of DetermineForward: faces away from the closest enemy base.
    /// </summary>
    public void DetermineBackwards()
    {
        if (BasesHandler.instance != null && actor != null) {

            if (BasesHandler.instance.FindClosestEnemyBase(transform.position, actor.faction).x < transform.position.x)
                characterBehaviour.FaceRight();
            else
                characterBehaviour.FaceLeft();
        }
    }

    /// <summary>
    /// Faces the target character by x, or falls back to the enemy base when there is no target
    /// character.
    /// </summary>
    public void DetermineEnemyForward()
    {
        if (targetCharacter != null)
        {
            if (targetCharacter.transform.position.x < transform.position.x)
                characterBehaviour.FaceLeft();
            else
                characterBehaviour.FaceRight();
        }
        else
            DetermineForward();
    }

    public void ChooseYourDestiny()
    {
        // The block is re-sent on each call while blocking holds, including the calls skipped by
        // the countdown below.
        if(blocking)
            characterBehaviour.Block(true);

        // While the countdown is positive nothing else runs, not even the lane cooldown. A counter
        // of 3 skips three calls and the fourth proceeds; the block ends on the call that brings
        // the counter to zero.
        if(frameReactionCounter > 0)
        {
            frameReactionCounter--;

            if(frameReactionCounter == 0 && blocking)
            {
                blocking = false;
                characterBehaviour.Block(false);
            }

            return;
        }

        if(changeLaneCooldown > 0)
        {
            changeLaneCooldown--;
        }


        // Decisions are made only on frames the actor marks as activable.
        if(!actor.activable_frame)
        {
            return;
        }


        // HuntForEnemy returns at once when a target is already held, so this only searches when
        // the character has none.
        if (AI_hunter)
        {
            HuntForEnemy();
        }

        if (targetCharacter != null)
        {
            if (!AI_NonCombatant)
            {
                // Leaving the interest area drops all targets, so the next call searches afresh.
                if (CheckTargetInterest())
                {
                    // With both flags set, the character chases and then retreats in the same
                    // call, and ChooseYourTrueDestiny runs twice.
                    if (AI_hunter || AI_evasor)
                    {
                        if (AI_hunter)
                        {
                            ChaseEnemyTarget(meleeDetectionRange);
                            ChooseYourTrueDestiny();
                        }

                        if (AI_evasor)
                        {
                            RetreatFromEnemyTarget();
                            ChooseYourTrueDestiny();
                        }
                    }
                    else
                    {
                        // Characters that neither hunt nor evade face the target and keep walking
                        // while attacks are chosen.
                        DetermineEnemyForward();
                        characterBehaviour.GoForward();
                        ChooseYourTrueDestiny();
                    }
                }
                else
                {
                    ClearInterests();
                }


            }
            else
            {
                // Non-combatants only turn toward a target in range. They never call
                // ChooseYourTrueDestiny here, and targets out of range are not cleared.
                if (CheckTargetInterest())
                {
                    DetermineEnemyForward();
                }
            }
        }
        else
        {
            // With no target character, the movement flags are checked in order: charge, run away,
            // then a straight or base-facing advance. AI_wonderAround alone makes the call do
            // nothing, so the forward ray search in ChooseYourTrueDestiny is skipped too.
            if (AI_charge)
                {
                DetermineForward();
                ChooseYourTrueDestiny();
                return;
            }

            if (AI_runAway)
            {
                DetermineBackwards();
                // Running away never attacks, since ChooseYourTrueDestiny is not called on this
                // path.
                characterBehaviour.GoForward();
                return;
            }

            if (!AI_wonderAround)
            {
                if (AI_straightRun)
                {
                    ChooseYourTrueDestiny();
                }
                else
                {
                    DetermineForward();
                    ChooseYourTrueDestiny();
                }
            }
        }
  
    }

    /// <summary>
    /// Returns whether the target lies within the interest rectangle, filling a missing targetActor
    /// from the held character or tower first. Distances ignore height and are converted to
    /// squares. With squareSize (2, 1) and targetInterestRange (10, 3), a target 7 units away in x
    /// and 1 in z gives 3.5 &lt; 5 and 1 &lt; 1.5, so interest holds.
    /// </summary>
    public bool CheckTargetInterest()
    {
        bool intrest = false;

        if (targetActor == null && targetCharacter == null && targetTower == null)
            return false;

        if (targetActor == null && targetCharacter != null)
        {
            targetActor = targetCharacter.actor;
        }
        else if(targetActor == null && targetTower != null)
        {
            targetActor = targetTower.actor;
        }

        Vector3 distanceOnGrid = targetActor.transform.position - transform.position;
        distanceOnGrid = new Vector3(Mathf.Abs(distanceOnGrid.x), 0, Mathf.Abs(distanceOnGrid.z));
        distanceFromTarget = distanceOnGrid.magnitude;

        if (distanceOnGrid.x / GridSystem.instance.squareSize.x < targetInterestRange.x / 2f && distanceOnGrid.z / GridSystem.instance.squareSize.y < targetInterestRange.y / 2f)
        {
            intrest = true;
        }

        return intrest;
    }

    /// <summary>
    /// Drops every target reference so later searches start from nothing.
    /// </summary>
    private void ClearInterests()
    {
        targetActor = null;
        targetCharacter = null;
        targetTower = null;
    }

	/// <summary>
	/// Random.Range with ints excludes the upper bound, giving 1 to 14 by default, and the product
	/// is truncated. A multiplier of 2 with a roll of 7 gives 14 skipped calls, and a block
	/// multiplier of 9.3 with a roll of 14 gives 130.
	/// </summary>
	private void AddReactionTime(float multiplier = 1)
	{
		frameReactionCounter = (int)(Random.Range(1, randomExtraFrameReaction) * multiplier);
	}

	public void ReactToDamage()
	{
	}

	/// <summary>
	/// Runs the attack choices for one decision. Each enabled path runs in turn, so melee, advanced
	/// melee, ranged, advanced ranged and shield can all act in the same call.
	/// </summary>
	public void ChooseYourTrueDestiny()
    {
        // The forward ray search refreshes the target fields and the distance. It uses
        // minHuntDistance so the ray reaches every configured attack range.
        checkForTargetDistance = CheckForTarget(minHuntDistance);
        // Character targets go through the full attack or defend tree unless AI_reactive is set,
        // in which case this block does nothing. Towers and other actors just get a melee attack.
        if (AI_melee && checkForTargetDistance <= meleeDetectionRange )
        {
			if(targetCharacter != null)
			{
				if(!AI_reactive)
					PonderMelee();
			}
			else if(targetTower != null)
			{
				//Thats a tower! Just attack please
				PonderMeleeAttacks();
			}
            else if(targetActor != null)
            {
                PonderMeleeAttacks();
            }
        }

        // The action order is reshuffled every randomnessChange calls, and the special chances
        // grow each call until their action fires.
        if(AI_advanced_melee)
        {
			randomnessChangeCount++;
			if(randomnessChangeCount >= randomnessChange)
			{
				randomnessChangeCount = 0;
				SetRandomnessList();
			}

            canSpecial1 += chanceIncreaseSpecial1;
            canSpecial2 += chanceIncreaseSpecial2;
            canSpecial3 += chanceIncreaseSpecial3;

            AdvancedMelee();
        }

        if(Ai_ranged)
        {
            // Ranged attacks are skipped for an evasor whose target character is closer than
            // evasiveDetectionRange in 3D. Otherwise canRanged only needs to be positive, with no
            // roll.
            if(!AI_evasor || !(targetCharacter != null &&  Vector3.Distance(targetCharacter.transform.position, transform.position) < evasiveDetectionRange))
            {
                if (checkForTargetDistance <= rangedDetectionRange && canRanged > 0 && targetActor != null)
                {
                    characterBehaviour.ExecuteRangedAttack(targetActor.gridCoords, rangedDetectionRange);
                }

            }
        }

        if(Ai_advanced_ranged)
        {
            AdvancedRanged();
        }

        // Towers and other non-character actors are bashed; character targets get the weighted
        // choice between block and bash.
        if (AI_shield && checkForTargetDistance <= meleeDetectionRange)
        {
            if (targetCharacter != null)
            {
                PonderShield();
            }
            else if(targetTower != null)
            {
                PonderShield(false, true);
            }
            else if (targetActor != null)
            {
                PonderShield(false, true);
            }
        }

        // A hunter holding a target moves only through ChaseEnemyTarget; every other case walks
        // forward here.
        if (targetActor == null || !AI_hunter)
        {
            characterBehaviour.GoForward();
        }
    }

	/// <summary>
	/// Random.Range(0, 8) yields 0 to 7, so each of the eight directions has equal odds; the
	/// default branch only gives dir a value on every path the compiler sees. A reaction delay
	/// follows each throw.
	/// </summary>
	public void Throw()
	{
		int randomDirection = Random.Range(0,8);

		CommandDirections dir;

		switch(randomDirection)
		{
			case 0: dir = CommandDirections.Up;
			break;
			
			case 1: dir = CommandDirections.Down;
			break;

			case 2: dir = CommandDirections.Left;
			break;

			case 3: dir = CommandDirections.Right;
			break;

			case 4: dir = CommandDirections.LeftUp;
			break;

			case 5: dir = CommandDirections.LeftDown;
			break;
			
			case 6: dir = CommandDirections.RightUp;
			break;

			case 7: dir = CommandDirections.RightDown;
			break;

			default : dir = CommandDirections.Right;
			break;
		}

		characterBehaviour.ExecuteThrow(dir);
		AddReactionTime();
	}

	/// <summary>
	/// Casts along the facing direction up to distance and takes the first hostile actor in the
	/// returned array. RaycastAll gives no ordering guarantee, so this need not be the closest one.
	/// An actor is hostile when the factions differ or either side is NONE, so two NONE actors
	/// count as hostile to each other.
	/// </summary>
	private float CheckForTarget(float distance)
	{
        float dist = 9999;

        if (imposedTarget == null)
        {
            RaycastHit[] hits;

            if (characterBehaviour.facingRight)
                hits = Physics.RaycastAll(transform.position, Vector3.right, distance, mask, QueryTriggerInteraction.Collide);
            else
                hits = Physics.RaycastAll(transform.position, Vector3.left, distance, mask, QueryTriggerInteraction.Collide);

            for (int i = 0; i < hits.Length; i++)
            {
                RaycastHit hit = hits[i];

                Actor act = hit.transform.GetComponentInParent<Actor>();

                if (act != null)
                {
                    if (act.faction != actor.faction || act.faction == Global.Factions.NONE || actor.faction == Global.Factions.NONE)
                    {
                        targetActor = act;

                        ActorCharacterBehaviour actChar = hit.transform.GetComponentInParent<ActorCharacterBehaviour>();

                        if (actChar != null)
                            targetCharacter = actChar;

                        ActorTowerBehaviour actTower = hit.transform.GetComponentInParent<ActorTowerBehaviour>();

                        if (actTower != null)
                            targetTower = actTower;

                        // Distance along the ray to the hit collider, not between the two
                        // positions.
                        dist = hit.distance;

                        break;
                    }
                }
            }
        }
        else
        {
            // An imposed target is taken once, while no target is held; its distance is measured
            // on every call.
            if (targetActor == null)
            {
                targetActor = imposedTarget;

                ActorCharacterBehaviour actChar = imposedTarget.GetComponentInParent<ActorCharacterBehaviour>();

                if (actChar != null)
                    targetCharacter = actChar;

                ActorTowerBehaviour actTower = imposedTarget.GetComponentInParent<ActorTowerBehaviour>();

                if (actTower != null)
                    targetTower = actTower;
            }

            dist = Vector3.Distance(transform.position, targetActor.transform.position);
        }

        return dist;
    }

    /// <summary>
    /// Same search, but the ray starts at y = 1, shifted minDistance along the facing, and runs for
    /// maxDistance. At (4, 3, 0) facing right with 2 and 5, it starts at (6, 1, 0) and covers x 6
    /// to 11. The returned value is the distance between the two positions, not the ray hit
    /// distance.
    /// </summary>
    private float CheckForTarget(float minDistance, float maxDistance)
    {
        float dist = 9999;

        if (imposedTarget == null)
        {
            RaycastHit[] hits;

            if (characterBehaviour.facingRight)
                hits = Physics.RaycastAll(transform.position + (transform.position.y * Vector3.down) + Vector3.up + Vector3.right * minDistance, Vector3.right, maxDistance, mask, QueryTriggerInteraction.Collide);
            else
                hits = Physics.RaycastAll(transform.position + (transform.position.y * Vector3.down) + Vector3.up + Vector3.left * minDistance, Vector3.left, maxDistance, mask, QueryTriggerInteraction.Collide);

            for (int i = 0; i < hits.Length; i++)
            {
                RaycastHit hit = hits[i];

                Actor act = hit.transform.GetComponentInParent<Actor>();

                if (act != null)
                {
                    if (act.faction != actor.faction || act.faction == Global.Factions.NONE || actor.faction == Global.Factions.NONE)
                    {
                        targetActor = act;

                        ActorCharacterBehaviour actChar = hit.transform.GetComponentInParent<ActorCharacterBehaviour>();

                        if (actChar != null)
                            targetCharacter = actChar;

                        ActorTowerBehaviour actTower = hit.transform.GetComponentInParent<ActorTowerBehaviour>();

                        if (actTower != null)
                            targetTower = actTower;

                        dist = Vector3.Distance(transform.position, targetActor.transform.position);

                        break;
                    }
                }
            }
        }
        else
        {
            if (targetActor == null)
            {
                targetActor = imposedTarget;

                ActorCharacterBehaviour actChar = imposedTarget.GetComponentInParent<ActorCharacterBehaviour>();

                if (actChar != null)
                    targetCharacter = actChar;

                ActorTowerBehaviour actTower = imposedTarget.GetComponentInParent<ActorTowerBehaviour>();

                if (actTower != null)
                    targetTower = actTower;
            }

            dist = Vector3.Distance(transform.position, targetActor.transform.position);
        }


        return dist;
    }

    /// <summary>
    /// Reports whether a hostile actor is inside a box of area grid squares centred on the
    /// character, using a 1 unit upward box sweep with a half height of 1. A zero or negative area
    /// returns false, which disables the grid check for that special. Area (3, 1) with squareSize
    /// (2, 2) gives half extents (3, 1, 1), a box 6 units across and 2 deep.
    /// </summary>
    public bool CheckForGridTarger(Vector2 area)
    {
        bool check = false;

        if (area == Vector2.zero)
            return false;

        if (area.x < 0 || area.y < 0)
            return false;

        RaycastHit[] hits = Physics.BoxCastAll(transform.position, new Vector3((area.x / 2) * GridSystem.instance.squareSize.x, 1, (area.y / 2) * GridSystem.instance.squareSize.y), Vector3.up, Quaternion.identity, 1f, mask);

        for (int i = 0; i < hits.Length; i++)
        {
            RaycastHit hit = hits[i];

            Actor act = hit.transform.GetComponentInParent<Actor>();

            if (act != null)
            {
                if (act.faction != actor.faction || act.faction == Global.Factions.NONE || actor.faction == Global.Factions.NONE)
                {
                    check = true;

                    break;
                }
            }
        }

        return check;
    }


	/// <summary>
	/// Rolls one chance and walks randomOrder, firing the first action whose chance and range both
	/// pass; the fired index moves to initialOrder, and if nothing passes the character idles. For
	/// example, with chance 0.4 and order 5, 0, a canSpecial3 of 0.3 fails, then a canMelee of 0.5
	/// at distance 1 within a 1.5 melee range fires a basic attack.
	/// </summary>
	private void AdvancedMelee()
	{
        // Seeding with the frame count resets Unity's shared generator, so calls in the same frame
        // restart from the same sequence, and later Random calls in that frame continue from it.
        Random.InitState(Time.frameCount);

		float chance = Random.Range(0f, 1f);

		for(int i = 0; i < randomOrder.Count; i++)
		{
            switch (randomOrder[i])
			{
                case 0:
                    if (canMelee > 0 && chance <= canMelee && checkForTargetDistance <= meleeDetectionRange)
                    {
                        characterBehaviour.ExecuteBasicAttack();
                        initialOrder.Add(randomOrder[i]);
                        // Removing an entry inside the loop is harmless because the method returns
                        // right after.
                        randomOrder.RemoveAt(i);
                        return;
                    }

                    break;
                case 1:
                    if (canTiltAttack > 0 && chance <= canTiltAttack && checkForTargetDistance <= meleeDetectionRange)
                    {
                        characterBehaviour.ExecuteTiltSideAttack(false, false);
                        initialOrder.Add(randomOrder[i]);
                        randomOrder.RemoveAt(i);
                        return;
                    }

                    break;
                case 2:
                    if (canStrongttack > 0 && chance <= canStrongttack && checkForTargetDistance <= strongDetectionRange)
                    {
                        characterBehaviour.ExecuteStrongAttack(false, false);
                        initialOrder.Add(randomOrder[i]);
                        randomOrder.RemoveAt(i);
                        return;
                    }

                    break;
                case 3:
                    if (canSpecial1 > 0 && chance <= canSpecial1)
                    {
                        // A special fires when the target distance is inside its min and max
                        // window, or, failing that, when any hostile actor is in its grid area. A
                        // fired special resets its chance.
                        if ((checkForTargetDistance >= minSpecial1Range && checkForTargetDistance <= maxSpecial1Range) || CheckForGridTarger(detectionAreaSpecial1))
                        {
                            characterBehaviour.ExecuteSpecial1(false, false);
                            canSpecial1 = originalSpecial1Chance;
                            initialOrder.Add(randomOrder[i]);
                            randomOrder.RemoveAt(i);
                            return;
                        }
                    }

                    break;
                case 4:
                    if (canSpecial2 > 0 && chance <= canSpecial2)
                    {
                        if ((checkForTargetDistance >= minSpecial2Range && checkForTargetDistance <= maxSpecial2Range) || CheckForGridTarger(detectionAreaSpecial2))
                        {
                            characterBehaviour.ExecuteSpecial2(false, false);
                            canSpecial2 = originalSpecial2Chance;
                            initialOrder.Add(randomOrder[i]);
                            randomOrder.RemoveAt(i);
                            return;
                        }
                    }

                    break;
                case 5:
                    if (canSpecial3 > 0 && chance <= canSpecial3)
                    {
                        if ((checkForTargetDistance >= minSpecial3Range && checkForTargetDistance <= maxSpecial3Range) || CheckForGridTarger(detectionAreaSpecial3))
                        {
                            characterBehaviour.ExecuteSpecial3(false, false);
                            canSpecial3 = originalSpecial3Chance;
                            initialOrder.Add(randomOrder[i]);
                            randomOrder.RemoveAt(i);
                            return;
                        }
                    }

                    break;
                case 6:
                    // Index 6 is the counter: it is weighted by canCounter and carried out as
                    // Special 4.
                    if (canCounter > 0 && chance <= canCounter && checkForTargetDistance <= meleeDetectionRange)
                    {
                        characterBehaviour.ExecuteSpecial4(false, false);
                        initialOrder.Add(randomOrder[i]);
                        randomOrder.RemoveAt(i);
                        return;
                    }

                    break;
                case 7:
                    // The lane change uses the full search range. On success it sets the lane
                    // cooldown that chase and retreat read, and doubles the reaction roll.
                    if (canChangeLane > 0 && chance <= canChangeLane && checkForTargetDistance <= minHuntDistance)
                    {
                        characterBehaviour.ShiftRandomRow();           
                        changeLaneCooldown = Random.Range((int)changeLaneCooldownRange.x, (int)changeLaneCooldownRange.y);
                        AddReactionTime(2);

                        initialOrder.Add(randomOrder[i]);
                        randomOrder.RemoveAt(i);
                        return;
                    }

                    break;
                case 8:
                    if (canGrab > 0 && chance <= canGrab && checkForTargetDistance <= meleeDetectionRange)
                    {
                        characterBehaviour.ExecuteGrab(false, false);
                        initialOrder.Add(randomOrder[i]);
                        randomOrder.RemoveAt(i);
                        return;
                    }

                    break;
                default:
                break;
            }

		}

		// Reached only when no action passed its checks.
		characterBehaviour.ExecuteIdle();
	}

	/// <summary>
	/// Returns every index in randomOrder to initialOrder, then draws from initialOrder at random
	/// without replacement until it is empty, leaving all indices in randomOrder in a new order.
	/// The loop counter only counts the draws: with nine indices it runs nine times, and each
	/// Random.Range(0, Count) picks from the shrinking list.
	/// </summary>
	private void SetRandomnessList()
	{
		for(int i = 0; i < randomOrder.Count; i++)
		{
			initialOrder.Add(randomOrder[i]);
		}

		randomOrder.Clear();

		int selectable = -1;

		for(int i = initialOrder.Count - 1; i >= 0; i--)
		{
			selectable = Random.Range(0, initialOrder.Count);
			randomOrder.Add(initialOrder[selectable]);
			initialOrder.RemoveAt(selectable);
		}
	}

    /// <summary>
    /// Rolls for a ranged attack only inside the min to max window and with a target. A hit
    /// restores the configured chance and a miss raises it, so 0.2 with an increase of 0.05 becomes
    /// 0.35 after three misses. Outside the window the chance is left unchanged.
    /// </summary>
    private void AdvancedRanged()
    {
        float chance = Random.Range(0f, 1f);

        if (canRanged > 0 && checkForTargetDistance >= minrangedAttackRange && checkForTargetDistance <= maxrangedAttackRange && targetActor != null)
        {
            if (chance <= canRanged)
            {
                characterBehaviour.ExecuteRangedAttack(targetActor.gridCoords, rangedDetectionRange);
                canRanged = originalRangedAttackChance;
            }
            else
                canRanged += chanceIncreaseRangedAttack;
        }
    }

    /// <summary>
    /// Looks for the nearest hostile character by ray hit distance over several casts. It casts two
    /// rising diagonals, forward and back, from y = 1, then a pair of casts from each row offset
    /// between -gridSize.y and gridSize.y minus one. targetCharacter ends as the closest hit, while
    /// targetActor is overwritten by each hostile hit and ends as the last one processed.
    /// </summary>
    private void CheckForEnemyCharacter(float checkDistance)
    {
        RaycastHit[] hits;
        float minDistanceCheck = 1000;

        hits = Physics.RaycastAll(transform.position + (transform.position.y * Vector3.down) + (Vector3.up), Vector3.forward + Vector3.up, checkDistance, mask);

        for(int i = 0; i < hits.Length; i++)
        {
            ActorCharacterBehaviour actCh = hits[i].transform.GetComponentInParent<ActorCharacterBehaviour>();

            if(actCh != null)
            {
                if(actCh.actor.faction != actor.faction || actor.faction == Global.Factions.NONE || actCh.actor.faction == Global.Factions.NONE)
                {
                    if(hits[i].distance < minDistanceCheck)
                    {
                        minDistanceCheck = hits[i].distance;
                        targetCharacter = actCh;
                    }

                    targetActor = hits[i].transform.GetComponentInParent<Actor>();
                }
            }
        }

        hits = Physics.RaycastAll(transform.position + (transform.position.y * Vector3.down) + (Vector3.up), Vector3.back + Vector3.up, checkDistance, mask);

        for (int i = 0; i < hits.Length; i++)
        {
            ActorCharacterBehaviour actCh = hits[i].transform.GetComponentInParent<ActorCharacterBehaviour>();

            if (actCh != null)
            {
                if (actCh.actor.faction != actor.faction || actor.faction == Global.Factions.NONE || actCh.actor.faction == Global.Factions.NONE)
                {
                    if (hits[i].distance < minDistanceCheck)
                    {
                        minDistanceCheck = hits[i].distance;
                        targetCharacter = actCh;
                    }

                    targetActor = hits[i].transform.GetComponentInParent<Actor>();
                }
            }
        }

        for (int j = -(int)GridSystem.instance.gridSize.y; j < GridSystem.instance.gridSize.y; j++)
        {
            Vector3 checkOrigin = transform.position + Vector3.forward * GridSystem.instance.squareSize.y * j;
            hits = Physics.RaycastAll(checkOrigin + (transform.position.y * Vector3.down) + (Vector3.up), checkOrigin + Vector3.up + Vector3.left, checkDistance, mask);

            for (int i = 0; i < hits.Length; i++)
            {
                ActorCharacterBehaviour actCh = hits[i].transform.GetComponentInParent<ActorCharacterBehaviour>();

                if (actCh != null)
                {
                    if (actCh.actor.faction != actor.faction || actor.faction == Global.Factions.NONE || actCh.actor.faction == Global.Factions.NONE)
                    {
                        if (hits[i].distance < minDistanceCheck)
                        {
                            minDistanceCheck = hits[i].distance;
                            targetCharacter = actCh;
                        }

                        targetActor = hits[i].transform.GetComponentInParent<Actor>();
                    }
                }
            }

            hits = Physics.RaycastAll(checkOrigin + (transform.position.y * Vector3.down) + (Vector3.up), checkOrigin + Vector3.up + Vector3.right, checkDistance, mask);

            for (int i = 0; i < hits.Length; i++)
            {
                ActorCharacterBehaviour actCh = hits[i].transform.GetComponentInParent<ActorCharacterBehaviour>();

                if (actCh != null)
                {
                    if (actCh.actor.faction != actor.faction || actor.faction == Global.Factions.NONE || actCh.actor.faction == Global.Factions.NONE)
                    {
                        if (hits[i].distance < minDistanceCheck)
                        {
                            minDistanceCheck = hits[i].distance;
                            targetCharacter = actCh;
                        }

                        targetActor = hits[i].transform.GetComponentInParent<Actor>();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs only while no target is held. It casts left and right from the character's row with
    /// length targetInterestRange.x / 2, then repeats from (int)(y / 2) rows on each side, one
    /// squareSize.y apart, keeping the hostile actor closest in 3D. With (10, 5) the rays are 5
    /// units long, and rows 1 and 2 forward and back are checked, five rows in all.
    /// </summary>
    private void HuntForEnemy()
    {
        if (targetActor != null || targetCharacter != null)
            return;

        Vector3 from = transform.position;

        RaycastHit[] hitsLeft = Physics.RaycastAll(from, Vector3.left, targetInterestRange.x / 2 , mask, QueryTriggerInteraction.Collide);
        RaycastHit[] hitsRight = Physics.RaycastAll(from, Vector3.right, targetInterestRange.x / 2, mask, QueryTriggerInteraction.Collide);

        Actor target = CheckBothSides(hitsLeft, hitsRight);

        if(targetInterestRange.y > 1)
        {
            for (int i = 0; i < (int)(targetInterestRange.y / 2); i++)
            {
                Vector3 fromFwd = transform.position + (Vector3.forward * (i + 1)) * GridSystem.instance.squareSize.y;
                Vector3 fromBk = transform.position + (Vector3.back * (i + 1)) * GridSystem.instance.squareSize.y;

                hitsLeft = Physics.RaycastAll(fromFwd, Vector3.left, targetInterestRange.x / 2, mask, QueryTriggerInteraction.Collide);
                hitsRight = Physics.RaycastAll(fromFwd, Vector3.right, targetInterestRange.x / 2, mask, QueryTriggerInteraction.Collide);

                Actor targetFwd = CheckBothSides(hitsLeft, hitsRight);

                if(targetFwd != null)
                {
                    if(target == null || Vector3.Distance(transform.position, targetFwd.transform.position) < Vector3.Distance(transform.position, target.transform.position))
                    {
                        target = targetFwd;
                    }
                }

                hitsLeft = Physics.RaycastAll(fromBk, Vector3.left, targetInterestRange.x / 2, mask, QueryTriggerInteraction.Collide);
                hitsRight = Physics.RaycastAll(fromBk, Vector3.right, targetInterestRange.x / 2, mask, QueryTriggerInteraction.Collide);

                Actor targetBk = CheckBothSides(hitsLeft, hitsRight);

                if (targetBk != null)
                {
                    if (target == null || Vector3.Distance(transform.position, targetBk.transform.position) < Vector3.Distance(transform.position, target.transform.position))
                    {
                        target = targetBk;
                    }
                }
            }
        }

        // targetCharacter is read from the actor's own object and stays null when that object has
        // no ActorCharacterBehaviour; targetTower is not set here.
        if(target != null)
        {
            targetActor = target;
            targetCharacter = targetActor.GetComponent<ActorCharacterBehaviour>();
        }
    }

    /// <summary>
    /// Returns the hostile actor with the smallest hit distance across both arrays, or null. The
    /// 999 starting value means hits 999 or more units away are ignored.
    /// </summary>
    private Actor CheckBothSides(RaycastHit[] left, RaycastHit[] right)
    {
        Actor target = null;
        float minHitDist = 999f;

        for (int i = 0; i < left.Length; i++)
        {
            RaycastHit hit = left[i];

            Actor act = hit.transform.GetComponentInParent<Actor>();

            if (act != null)
            {
                if (act.faction != actor.faction || act.faction == Global.Factions.NONE || actor.faction == Global.Factions.NONE)
                {
                    if(hit.distance < minHitDist)
                    {
                        minHitDist = hit.distance;
                        target = act;
                    }
                }
            }
        }

        for (int i = 0; i < right.Length; i++)
        {
            RaycastHit hit = right[i];

            Actor act = hit.transform.GetComponentInParent<Actor>();

            if (act != null)
            {
                if (act.faction != actor.faction || act.faction == Global.Factions.NONE || actor.faction == Global.Factions.NONE)
                {
                    if (hit.distance < minHitDist)
                    {
                        minHitDist = hit.distance;
                        target = act;
                    }
                }
            }
        }

        return target;
    }

    /// <summary>
    /// Called only while a target character is held. A successful lane roll outside the cooldown
    /// shifts one row toward the target's row and doubles the next reaction roll. Facing then keeps
    /// minDistance spacing, and GoForward always follows: with minDistance 1.5 at x 10, a target at
    /// x 7 makes it face left and close in, while a target at x 9 makes it face right and back
    /// away. A delay is added whenever the facing call returns true.
    /// </summary>
    private void ChaseEnemyTarget(float minDistance)
    {
        if (canChangeLane > 0 && changeLaneCooldown <= 0 && Random.Range(0f, 1f) < canChangeLane)
        {
            if(targetCharacter.currentRow < characterBehaviour.currentRow)
            {
                characterBehaviour.ShiftRowDown();
                changeLaneCooldown = Random.Range((int)changeLaneCooldownRange.x, (int)changeLaneCooldownRange.y);
                AddReactionTime(2);
            }

            if (targetCharacter.currentRow > characterBehaviour.currentRow)
            {
                characterBehaviour.ShiftRowUp();
                changeLaneCooldown = Random.Range((int)changeLaneCooldownRange.x, (int)changeLaneCooldownRange.y);
                AddReactionTime(2);
            }
        }

        if (targetActor.transform.position.x < transform.position.x - minDistance)
        {
            if (characterBehaviour.FaceLeft())
            {
               AddReactionTime();
            }       
        }
        else if(targetActor.transform.position.x > transform.position.x + minDistance)
        {
            if (characterBehaviour.FaceRight())
            {
                AddReactionTime();
            }
        }
        else
        {
            if (targetActor.transform.position.x < transform.position.x)
            {
                if (characterBehaviour.FaceRight())
                {
                    AddReactionTime();
                }
            }
            else
            {
                if (characterBehaviour.FaceLeft())
                {
                    AddReactionTime();
                }
            }
        }

        characterBehaviour.GoForward();
    }

    /// <summary>
    /// Shifts to a random row only when it shares the target's row and the cooldown has run out. It
    /// then faces away from the target by x and walks, so an evasor keeps moving off.
    /// </summary>
    private void RetreatFromEnemyTarget()
    {
        if (canChangeLane > 0 && changeLaneCooldown <= 0 && Random.Range(0f, 1f) < canChangeLane && targetCharacter.currentRow == characterBehaviour.currentRow)
        {
            changeLaneCooldown = Random.Range((int)changeLaneCooldownRange.x, (int)changeLaneCooldownRange.y);
            characterBehaviour.ShiftRandomRow();
            AddReactionTime(2);
        }
 
        if (targetActor.transform.position.x < transform.position.x)
        {
            characterBehaviour.FaceRight();
        }
        else
        {
            characterBehaviour.FaceLeft();
        }


        characterBehaviour.GoForward();
    }

	/// <summary>
	/// Three-level weighted choice: attack or defend; then melee or ranged, or movement or defense;
	/// then the specific action. With attack weights summing to 4, including a canRanged of 2, and
	/// defensive weights summing to 4, attack comes up half the time and ranged half of those. A
	/// declared block holds for 5 to 10 times the normal delay; every other outcome gets the normal
	/// delay.
	/// </summary>
	private void PonderMelee()
	{
		int option = AttackOrDefend(canMelee + canTiltAttack+ canSpecial1 + canSpecial2 + canSpecial3 + canGrab + canRanged, canJump + canChangeLane + canRunAway + canBlock + canEvade + canCounter);

		if(option == 1)
		{
			int attack = OffensiveOptions(canMelee + canTiltAttack + canSpecial1 + canSpecial2 + canSpecial3 + canGrab, canRanged);

			if(attack == 1)
			{
				int melee = MeleeOptions();

				switch(melee)
				{
					case 1:
						characterBehaviour.ExecuteBasicAttack(); //Basic attack
					break;

					case 2:
						characterBehaviour.ExecuteTiltSideAttack(); //Side Tilt Attack
					break;

					case 3:
						characterBehaviour.ExecuteSpecial1(); //Special Attack 1
					break;
					
					case 4:
						characterBehaviour.ExecuteSpecial2(); //Special Attack 2
					break;

					case 5:
						characterBehaviour.ExecuteSpecial3(); //Special Attack 3
					break;

					case 6:
						characterBehaviour.ExecuteGrab(); //Grab Attack
					break;
				}
			}
			else
			{
				// An all-zero offensive roll also lands here, so ranged still checks canRanged and
				// the target.
				if(canRanged > 0 && targetActor != null)
				{
					characterBehaviour.ExecuteRangedAttack(targetActor.gridCoords, rangedDetectionRange); //Ranged Attack
				}
			}
		}
		else
		{
			int movement = DefensiveOptions(canJump + canChangeLane + canRunAway, canBlock + canEvade + canCounter);

			if(movement == 1)
			{
				int s_movement = MovementOptions();

				switch(s_movement)
				{
					case 3: //Runaway Attack
					break;

					case 1:
						characterBehaviour.Jump(); //Jump
					break;

					case 2:
						characterBehaviour.ShiftRandomRow(); //Change Lane
					break;
				}
			}
			else
			{
				int defense = DefenseOptions();

				switch(defense)
				{
					case 1: 
						blocking = true;
						AddReactionTime(Random.Range(5f, 10f)); //Declare a Block
					break;

					case 2:
						characterBehaviour.ExecuteDodge(false); //Evade
					break;

					case 3:
						characterBehaviour.ExecuteSpecial4(); //Counter
					break;
				}
			}
		}

		if(!blocking)
			AddReactionTime();
	}

    /// <summary>
    /// Picks among the melee attacks by weight, with no defensive branch. A grab result, index 6,
    /// falls to the basic attack, and all-zero weights also end in the basic attack, since
    /// MeleeOptions then returns 1.
    /// </summary>
    public void PonderMeleeAttacks()
    {
        int melee = MeleeOptions();

        switch (melee)
        {
            case 1:
                characterBehaviour.ExecuteBasicAttack(); //Basic attack
                break;

            case 2:
                characterBehaviour.ExecuteTiltSideAttack(); //Side Tilt Attack
                break;

            case 3:
                characterBehaviour.ExecuteSpecial1(); //Special Attack 1
                break;

            case 4:
                characterBehaviour.ExecuteSpecial2(); //Special Attack 2
                break;

            case 5:
                characterBehaviour.ExecuteSpecial3(); //Special Attack 3
                break;

            default:
                
                characterBehaviour.ExecuteBasicAttack(); //Basic attack
                break;
        }
    }

    /// <summary>
    /// Splits between shield block and bash by the ratio of canBlock to canMelee; forceBlock wins
    /// over forceAttack. When both weights are zero the roll is 0, which is not below 0, so it
    /// bashes.
    /// </summary>
    public void PonderShield(bool forceBlock = false, bool forceAttack = false)
    {
        if(shieldCharrier != null) 
        {
            if (!forceBlock && !forceAttack)
            {
                if (Random.Range(0f, canBlock + canMelee) < canBlock)
                {
                    shieldCharrier.ExecuteShieldBlock();
                }
                else
                {
                    shieldCharrier.ExecuteShieldBash();
                }
            }
            else if(forceBlock)
            {
                shieldCharrier.ExecuteShieldBlock();
            }
            else if (forceAttack)
            {
                shieldCharrier.ExecuteShieldBash();
            }
        }
    }


	/// <summary>
	/// Returns 1 to attack when the roll falls below attackSum, otherwise 2. Weights 3 and 1 choose
	/// attack for rolls in [0, 3) out of [0, 4); both zero give a roll of 0 and choose defend.
	/// Because the helpers reseed with the frame count, those called later in the same frame
	/// restart from the same seed.
	/// </summary>
	public int AttackOrDefend(float attackSum, float defenseSum)
	{
		int choice = 1;
        Random.InitState(Time.frameCount);
        float random = Random.Range(0f, attackSum+ defenseSum);

		if(random < attackSum)
		{
			choice = 1;
		}
		else
		{
			choice = 2;
		}
		
		return choice;
	}

	/// <summary>
	/// Same split between movement (1) and defense (2); zero totals choose defense.
	/// </summary>
	public int DefensiveOptions(float movementSum, float defenseSum)
	{
		int choice = 1;
        Random.InitState(Time.frameCount);
        float random = Random.Range(0f, movementSum + defenseSum);

		if(random < movementSum)
		{
			choice = 1;
		}
		else
		{
			choice = 2;
		}
		
		return choice;
	}

	/// <summary>
	/// Cumulative bands: jump up to canJump, lane change up to canJump + canChangeLane, run away
	/// beyond that. Weights 1, 2 and 1 with a roll of 2.5 give 2. An all-zero roll of 0 passes the
	/// first test and picks jump.
	/// </summary>
	public int MovementOptions()
	{
		int choice = 1;
        Random.InitState(Time.frameCount);
        float random = Random.Range(0f, canJump + canChangeLane + canRunAway);

		if(random <= canJump)
		{
			choice = 1;
		}
		else if(random > canJump && random <= canJump + canChangeLane)
		{
			choice = 2;
		}
		else
		{
			choice = 3;
		}

		return choice;
	}

	/// <summary>
	/// Same banding for block, evade and counter; all-zero weights pick block.
	/// </summary>
	public int DefenseOptions()
	{
		int choice = 1;
        Random.InitState(Time.frameCount);
        float random = Random.Range(0f, canBlock + canEvade + canCounter);

		if(random <= canBlock)
		{
			choice = 1;
		}
		else if(random > canBlock  && random <= canBlock + canEvade)
		{
			choice = 2;
		}
		else
		{
			choice = 3;
		}

		return choice;
	}

	/// <summary>
	/// Not reseeded, so in PonderMelee it continues from the sequence AttackOrDefend seeded. Melee
	/// wins below meleeSum and ranged otherwise; all-zero weights give ranged.
	/// </summary>
	public int OffensiveOptions(float meleeSum, float rangedSum)
	{
		int choice = 1;
        float random = Random.Range(0f, meleeSum + rangedSum);

		if(random < meleeSum)
		{
			choice = 1;
		}
		else
		{
			choice = 2;
		}
		
		return choice;
	}

	/// <summary>
	/// Six cumulative bands in the order basic, tilt, Special 1, Special 2, Special 3 and grab,
	/// each with an inclusive upper bound. With canMelee 1, canTiltAttack 1, canSpecial1 2 and the
	/// rest 0, a roll of 3.1 falls in the third band and returns 3. Anything past the fifth band
	/// returns 6, the grab, and an all-zero roll of 0 returns 1.
	/// </summary>
	public int MeleeOptions()
	{
		int choice = 1;
        float random = Random.Range(0f, canMelee + canTiltAttack + canSpecial1 + canSpecial2 + canSpecial3 + canGrab);

		if(random <= canMelee)
		{
			choice = 1;
		}
		else if(random > canMelee && random <= canMelee + canTiltAttack)
		{
			choice = 2;
		}
		else if(random > canMelee + canTiltAttack && random <= canMelee + canTiltAttack + canSpecial1)
		{
			choice = 3;
		}
		else if(random > canMelee + canTiltAttack + canSpecial1 && random <= canMelee + canTiltAttack + canSpecial1 + canSpecial2)
		{
			choice = 4;
		}
		else if(random > canMelee + canTiltAttack + canSpecial1 + canSpecial2 && random <= canMelee + canTiltAttack + canSpecial1 + canSpecial2 + canSpecial3)
		{
			choice = 5;
		}
		else
		{
			choice = 6;
		}

		return choice;
	}
}
