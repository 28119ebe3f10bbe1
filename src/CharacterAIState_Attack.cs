/*
 * Picks and fires attacks for an AI-controlled character as one state object of a
 * CharacterAiStateManager. UpdateState runs the decision for a tick: it may fire a super, makes a
 * weighted shield, melee or siege pick when the target is in melee range, and runs the
 * advanced-melee queue. It then zeroes specials the actor cannot pay for, fires ranged attacks,
 * and hands control to the ponder state. In advanced melee mode, a coroutine started by Build
 * rolls every 0.1 s to move one attack id from initialOrder into readyToUnload and updates the
 * manager's minimum hunt distance. Each update then shuffles those ids, fires the first one whose
 * range test passes, and returns its id to initialOrder. Special chances grow on each update until
 * that special is queued or fired, then drop back to the values saved in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;

/// <summary>
/// Nearly every method reads manager, so Build (or the constructor) must have set it before
/// UpdateState, FixedUpdateState or CheckForGridTarget run.
/// </summary>
public class CharacterAIState_Attack : MonoBehaviour, ICharacterAiState
{
	// Private Variables
	private CharacterAiStateManager manager;

	/// <summary>
	/// All three ranges are compared with manager.checkForTargetDistance. Melee range gates the
	/// shield/melee branch and queued basic, tilt, Special 4 and grab; strong range gates queued
	/// strong; ranged range gates plain ranged shots and is also passed to ExecuteRangedAttack.
	/// </summary>
	[Header("AI detection ranges")]
	[Tooltip("Range at which the character will execute a melee attack.")]
	public float meleeDetectionRange;
	[Tooltip("Range at which the character will execute a strong melee attack.")]
	public float strongDetectionRange;
	[Tooltip("Range at which the character will execute a ranged attack.")]
	public float rangedDetectionRange;

	[Header("Offensive options")]
	// Melee options
	[Header("Melee options")]
	[Tooltip("Chance in which the attack can occur in melee range. \nCalculated as a percent in advanced melee.")]
	public float canMelee;
	[Tooltip("Chance in which the attack can occur in melee range. \nCalculated as a percent in advanced melee.")]
	public float canTiltAttack;
	[Tooltip("Chance in which the attack can occur in melee range. \nCalculated as a percent in advanced melee.")]
	public float canStrongttack;
	[Tooltip("Chance in which the attack can occur in melee range. \nSet to min/max range in advanced melee. \nCalculated as a percent in advanced melee.")]
	public float canSpecial1;
	/// <summary>
	/// Effective Special 1 weight, copied from canSpecial1 in Awake and after each advanced melee
	/// update, then set to 0 when special1AttackRef cannot pay its price. The weighted pickers read
	/// this copy, so an unaffordable special drops out while canSpecial1 keeps growing.
	/// </summary>
	private float canReallySpecial1;
	[Tooltip("Chance in which the attack can occur in melee range. \nSet to min/max range in advanced melee. \nCalculated as a percent in advanced melee.")]
	public float canSpecial2;
	private float canReallySpecial2;
	[Tooltip("Chance in which the attack can occur in melee range. \nSet to min/max range in advanced melee. \nCalculated as a percent in advanced melee.")]
	public float canSpecial3;
	private float canReallySpecial3;
	[Tooltip("Chance in which the attack can occur in melee range. \nSet to min/max range in advanced melee. \nCalculated as a percent in advanced melee.")]
	public float canSpecial4;
	[Tooltip("Chance in which the grab can occur in melee range. \nCalculated as a percent in advanced melee.")]
	public float canGrab;
	/// <summary>
	/// When true, FixedUpdateState and CheckAttackPossibility search for a super target, and
	/// UpdateState fires the super once one was found.
	/// </summary>
	[Tooltip("Unleash Super once the bar is filled up. \nCalculated as a percent.")]
	public bool canSuper;
	/// <summary>
	/// Size in grid cells of the box searched for a super target; aimforwardSuper replaces the box
	/// with a ray one square long in the facing direction.
	/// </summary>
	public Vector2 superActivationRange;
	public bool aimforwardSuper;

	// Siege options
	[Header("Siege options")]
	[Tooltip("Chance in which the attack can occur in melee range. \nCalculated as a percent in advanced melee.")]
	public float canSiegeMelee;
	[Tooltip("Chance in which the attack can occur in melee range. \nCalculated as a percent in advanced melee.")]
	public float canSiegeTiltAttack;
	[Tooltip("Chance in which the attack can occur in melee range. \nCalculated as a percent in advanced melee.")]
	public float canSiegeStrongttack;
	[Tooltip("Chance in which the attack can occur in melee range. \nSet to min/max range in advanced melee. \nCalculated as a percent in advanced melee.")]
	public float canSiegeSpecial1;
	[Tooltip("Chance in which the attack can occur in melee range. \nSet to min/max range in advanced melee. \nCalculated as a percent in advanced melee.")]
	public float canSiegeSpecial2;
	[Tooltip("Chance in which the attack can occur in melee range. \nSet to min/max range in advanced melee. \nCalculated as a percent in advanced melee.")]
	public float canSiegeSpecial3;
	[Tooltip("Chance in which the attack can occur in melee range. \nSet to min/max range in advanced melee. \nCalculated as a percent in advanced melee.")]
	public float canSiegeSpecial4;
	[Tooltip("Chance in which the attack can natural combo. \nCalculated as a percent.")]
	public bool canSiegeCombo;

	// Advanced melee settings
	[Header("Advanced Melee Options")]
	[Tooltip("Minimun range in which Special 1 can happen. \nSet in units.")]
	public float minSpecial1Range;
	[Tooltip("Maximum range in which Special 1 can happen. \nSet in units.")]
	public float maxSpecial1Range;
	[Tooltip("Grid detection range in which Special 1 can happen")]
	public Vector2 detectionAreaSpecial1;
	/// <summary>
	/// When true, CheckForGridTarget looks for a tangible ally other than this actor instead of an
	/// enemy.
	/// </summary>
	public bool targetSelfFactionSpecial1;
	[Tooltip("Chance increase of Special 1 happening. \nAdded per frame at 60fps.")]
	public float chanceIncreaseSpecial1;
	/// <summary>
	/// Saved from the inspector value in Awake; queuing or firing Special 1 restores canSpecial1 to
	/// it.
	/// </summary>
	private float originalSpecial1Chance;
	[Tooltip("Minimun range in which Special 2 can happen. \nSet in units.")]
	[Space(10)]
	public float minSpecial2Range;
	[Tooltip("Maximum range in which Special 2 can happen. \nSet in units.")]
	public float maxSpecial2Range;
	[Tooltip("Grid detection range in which Special 2 can happen")]
	public Vector2 detectionAreaSpecial2;
	public bool targetSelfFactionSpecial2;
	[Tooltip("Chance increase of Special 2 happening. \nAdded per frame at 60fps.")]
	public float chanceIncreaseSpecial2;
	private float originalSpecial2Chance;
	[Tooltip("Minimun range in which Special 3 can happen. \nSet in units")]
	[Space(10)]
	public float minSpecial3Range;
	[Tooltip("Maximum range in which Special 3 can happen. \nSet in units")]
	public float maxSpecial3Range;
	[Tooltip("Grid detection range in which Special 3 can happen")]
	public Vector2 detectionAreaSpecial3;
	public bool targetSelfFactionSpecial3;
	[Tooltip("Chance increase of Special 3 happening. \nAdded per frame at 60fps")]
	public float chanceIncreaseSpecial3;
	private float originalSpecial3Chance;

	// Ranged options
	[Header("Ranged options")]
	public float canRanged;

	// Combo options
	[Header("Combo options")]
	[Tooltip("Chance per frame in which the attack can natural basic combo. \nCalculated as a percent.")]
	public float chanceToNaturalBasic;
	[Tooltip("Chance per frame in which the attack can natural strong combo. \nCalculated as a percent.")]
	public float chanceToNaturalStrong;
	[Tooltip("Chance per frame in which the attack can natural special combo. \nCalculated as a percent.")]
	public float chanceToNaturalSpecial;

	// Advanced ranged settings
	[Header("Advanced Ranged Options")]
	public float minrangedAttackRange;
	/// <summary>
	/// AdvancedRanged only rolls while the target distance is inside [minrangedAttackRange,
	/// maxrangedAttackRange].
	/// </summary>
	public float maxrangedAttackRange;
	/// <summary>
	/// Added to canRanged after each failed advanced ranged roll made inside the distance band.
	/// </summary>
	public float chanceIncreaseRangedAttack;
	/// <summary>
	/// Saved in Awake from canRanged; a successful advanced ranged shot resets canRanged to it.
	/// </summary>
	private float originalRangedAttackChance;

	// Advanced options
	[Header("Advanced AI Options")]
	private int randomnessChangeCount;
	private int currentDecision;
	public float chosenRange;
	/// <summary>
	/// Attack components of the behaviour's special objects. They stay null when a special object
	/// is missing, and then UpdateState skips its price check.
	/// </summary>
	private Attack special1AttackRef;
	private Attack special2AttackRef;
	private Attack special3AttackRef;

	public int chosenAttack = -1;

	// Randomness lists
	List<int> initialOrder, randomOrder, readyToUnload, readyToUnloadOrder;

	// Constructor
	public CharacterAIState_Attack(CharacterAiStateManager manager)
	{
		// Does the same setup as Build, using the manager passed in.
		this.manager = manager;

		if (manager.AI_advanced_melee)
		{
			initialOrder = new List<int>();
			randomOrder = new List<int>();
			readyToUnload = new List<int>();
			readyToUnloadOrder = new List<int>();

			BuildInitialOrder();

			StartCoroutine(MakeAnAttackChoice());
		}

		if (manager.characterBehaviour.special1 != null)
		{
			special1AttackRef = manager.characterBehaviour.special1.GetComponent<Attack>();
		}
		if (manager.characterBehaviour.special2 != null)
		{
			special2AttackRef = manager.characterBehaviour.special2.GetComponent<Attack>();
		}
		if (manager.characterBehaviour.special3 != null)
		{
			special3AttackRef = manager.characterBehaviour.special3.GetComponent<Attack>();
		}
	}

	/// <summary>
	/// Stores the manager. With advanced melee on, it creates the four id lists, fills initialOrder
	/// and starts the choice coroutine; each call starts another coroutine instance. Ids in all
	/// these lists mean 0 basic, 1 tilt, 2 strong, 3 to 6 Specials 1 to 4, 7 lane change, 8 grab.
	/// </summary>
	public void Build(CharacterAiStateManager manager)
	{
		this.manager = manager;

		if (manager.AI_advanced_melee)
		{
			initialOrder = new List<int>();
			randomOrder = new List<int>();
			readyToUnload = new List<int>();
			readyToUnloadOrder = new List<int>();

			BuildInitialOrder();

			StartCoroutine(MakeAnAttackChoice());
		}

		if (manager.characterBehaviour.special1 != null)
		{
			special1AttackRef = manager.characterBehaviour.special1.GetComponent<Attack>();
		}
		if (manager.characterBehaviour.special2 != null)
		{
			special2AttackRef = manager.characterBehaviour.special2.GetComponent<Attack>();
		}
		if (manager.characterBehaviour.special3 != null)
		{
			special3AttackRef = manager.characterBehaviour.special3.GetComponent<Attack>();
		}
	}

	/// <summary>
	/// Snapshots the inspector chances so LoadUpAttacks, UnloadAttacks and AdvancedRanged can reset
	/// to them, and seeds the effective special weights before the first UpdateState.
	/// </summary>
	void Awake()
	{
		// Save a reference of the original percentages.
		originalSpecial1Chance = canSpecial1;
		originalSpecial2Chance = canSpecial2;
		originalSpecial3Chance = canSpecial3;
		originalRangedAttackChance = canRanged;
		canReallySpecial1 = canSpecial1;
		canReallySpecial2 = canSpecial2;
		canReallySpecial3 = canSpecial3;
	}

	void OnEnable()
	{
		if (manager != null)
		{
			if (manager.AI_advanced_melee)
			{
			}
		}
	}

	// Build a full list of attack, depending of which ones were enabled.
	void BuildInitialOrder()
	{
		// Ids are appended in ascending order for each option with a chance above 0. The list is
		// not cleared here, so calling this on a filled list adds duplicates; ResetAllUnloads
		// clears first.
		if (initialOrder == null)
		{
			initialOrder = new List<int>();
		}

		if (canMelee > 0)
		{
			initialOrder.Add(0);
		}
		if (canTiltAttack > 0)
		{
			initialOrder.Add(1);
		}
		if (canStrongttack > 0)
		{
			initialOrder.Add(2);
		}
		if (canSpecial1 > 0)
		{
			initialOrder.Add(3);
		}
		if (canSpecial2 > 0)
		{
			initialOrder.Add(4);
		}
		if (canSpecial3 > 0)
		{
			initialOrder.Add(5);
		}
		if (canSpecial4 > 0)
		{
			initialOrder.Add(6);
		}
		// The lane-change chance comes from the manager rather than from this component.
		if (manager.canChangeLane > 0)
		{
			initialOrder.Add(7);
		}
		if (canGrab > 0)
		{
			initialOrder.Add(8);
		}
	}

	IEnumerator MakeAnAttackChoice()
	{
		yield return new WaitForSeconds(.1f);
		
		// Runs one load-and-measure pass every 0.1 s while the actor's HP is above 0. Once HP
		// reaches 0 or below, the coroutine ends and only another Build call starts a new one.
		while (manager.actor.HP > 0)
		{
			// Load up possible attacks.
			LoadUpAttacks();

			// Determine Minimum Distance
			DetermineMinimumDistance();

			yield return new WaitForSeconds(.1f);
		}
	}

	/// <summary>
	/// Each transition only swaps manager.currentState to another state object held by the manager.
	/// </summary>
	public void ToAttackState()
	{
		manager.currentState = manager.state_attack;
	}

	public void ToChargeState()
	{
		manager.currentState = manager.state_charge;
	}

	public void ToChaseState()
	{
		manager.currentState = manager.state_chase;
	}

	public void ToDefendState()
	{
		manager.currentState = manager.state_defend;
	}

	public void ToPonderState()
	{
		manager.currentState = manager.state_ponder;
	}

	public void ToRetreatState()
	{
		manager.currentState = manager.state_retreat;
	}

	public void UpdateState()
	{
		// Check if we can execute Super
		if (canSuper && manager.actor.CanSuper() && manager.actor.activable_frame)
		{
			// superTargetAvailable comes from the latest FixedUpdateState or
			// CheckAttackPossibility. The return skips everything below, including the final
			// ToPonderState call, so the manager stays in this state after a super.
			if (superTargetAvailable)
			{
				manager.characterBehaviour.ExecuteActivateSuper();
				return;
			}
		}

		// Decide Offensive or Defensive
		if (manager.AI_shield)
		{
			if (manager.checkForTargetDistance <= meleeDetectionRange)
			{
				// Attack Characters
				if (manager.targetCharacter != null)
				{
					//Is defending or Attack?
					PonderShield();
				}
				// Attack Towers
				else if (manager.targetTower != null)
				{
					// Do Basic Attack
					PonderShield(false,true);
				}
				else if (manager.targetActor != null)
				{
					PonderShield(false,true);
				}
			}
		}
		else if (manager.AI_melee)
		{
			if (manager.checkForTargetDistance <= meleeDetectionRange)
			{
				// Attack Characters
				if (manager.targetCharacter != null)
				{
					PonderMelee();
				}
				// Attack Towers
				else if (manager.targetTower != null)
				{
					// If the siege weights add up to more than 0, a weighted siege pick is made;
					// otherwise the tower gets the ordinary melee pick.
					float sum = canSiegeMelee + canSiegeStrongttack + canSiegeSpecial1 + canSiegeSpecial2 + canSiegeSpecial3 + canSiegeSpecial4;
					// Siege Options
					if (sum > 0)
					{
						PonderSiege();
					}
					else
					{
						PonderMeleeAttacks();
					}
				}
				else if (manager.targetActor != null)
				{
					// Do basic attack
					PonderMeleeAttacks();
				}
			}
		}

		// AI Melee Extensions
		if (manager.AI_advanced_melee)
		{
			// Increase the chances of Special 1 by a value per frame (60fps).
			canSpecial1 += chanceIncreaseSpecial1;

			// Increase the chances of Special 2 by a value per frame (60fps).
			canSpecial2 += chanceIncreaseSpecial2;

			// Increase the chances of Special 3 by a value per frame (60fps).
			canSpecial3 += chanceIncreaseSpecial3;

			// Set attack unloading order.
			SetUnloadOrder();

			// Go through the attack roster backwards.
			UnloadAttacks();

			// Reset the unload roster for the next use.
			ResetUnload();

			// The grown chances become the effective weights here, before the price checks below,
			// so a 0 set for an unaffordable special holds until the next copy.
			canReallySpecial1 = canSpecial1;
			canReallySpecial2 = canSpecial2;
			canReallySpecial3 = canSpecial3;
		}

		// Don't allow the attack if the caster doesn't have thos resources to do it.
		if (special1AttackRef != null)
		{
			// The price checks run on every update, whether or not advanced melee is on.
			if (!special1AttackRef.CanPayPrice(manager.actor))
			{
				canReallySpecial1 = 0;
			}
		}
		if (special2AttackRef != null)
		{
			if (!special2AttackRef.CanPayPrice(manager.actor))
			{
				canReallySpecial2 = 0;
			}
		}
		if (special3AttackRef != null)
		{
			if (!special3AttackRef.CanPayPrice(manager.actor))
			{
				canReallySpecial3 = 0;
			}
		}



		// Check if we can attack lol
		if (manager.Ai_ranged)
		{
			// A ranged shot is skipped while this is an evasor and the target character is closer
			// than the manager's evasiveDetectionRange. canRanged acts only as an on/off switch
			// for this plain shot.
			bool evading = false;

			// AI Evasive
			if (manager.AI_evasor)
			{
				if (manager.targetCharacter)
				{
					if (Vector3.Distance(manager.targetCharacter.transform.position, transform.position) < manager.evasiveDetectionRange)
					{
						evading = true;
					}
				}
			}

			if (!evading && manager.checkForTargetDistance <= rangedDetectionRange)
			{
				if (canRanged > 0)
				{
					if (manager.targetActor)
					{
						manager.characterBehaviour.ExecuteRangedAttack(manager.targetActor.gridCoords, rangedDetectionRange);
					}
				}
			}
		}

		// AI advanced ranged
		if (manager.Ai_advanced_ranged)
		{
			// Can fire in the same update as the plain ranged shot above, because the two checks
			// are independent.
			AdvancedRanged();
		}

		// Always ponder state at the end of any state.
		ToPonderState();
	}

	// CHECK FOR ATTACK POSSIBILITY
	private bool superTargetAvailable;
	/// <summary>
	/// These are set only in CheckAttackPossibility. They are separate from the
	/// specialNTargetAvailable properties, which DetermineMinimumDistance sets for the advanced
	/// melee queue.
	/// </summary>
	private bool special1Targeted;
	private bool special2Targeted;
	private bool special3Targeted;
	public bool special1TargetAvailable{get; set;}
	public bool special2TargetAvailable{get; set;}
	public bool special3TargetAvailable{get; set;}

	/// <summary>
	/// Clears all four target flags on each fixed step and recomputes only the super flag, so
	/// special flags set by CheckAttackPossibility last until the next fixed step.
	/// </summary>
	public void FixedUpdateState()
	{
		superTargetAvailable = false;
		special1Targeted = false;
		special2Targeted = false;
		special3Targeted = false;
		if (canSuper)
		{
			// Any target near?
			superTargetAvailable = CheckForGridTarget(superActivationRange, false, aimforwardSuper);
		}
	}

	/// <summary>
	/// Returns true when a super target or a target for any special with a grown chance above 0 is
	/// found. It reads canSpecialN rather than the effective weights, so a special the actor cannot
	/// pay for can still make it true.
	/// </summary>
	public bool CheckAttackPossibility()
	{
		bool canAttack = false;

		superTargetAvailable = false;
		special1Targeted = false;
		special2Targeted = false;
		special3Targeted = false;

		// Supers
		if (canSuper)
		{
			// Any target near?
			superTargetAvailable = CheckForGridTarget(superActivationRange, false, aimforwardSuper);
		}

		// Specials
		if (canSpecial1 > 0)
		{
			special1Targeted = CheckForGridTarget(detectionAreaSpecial1, targetSelfFactionSpecial1);
		}
		if (canSpecial2 > 0)
		{
			special2Targeted = CheckForGridTarget(detectionAreaSpecial2, targetSelfFactionSpecial2);
		}
		if (canSpecial3 > 0)
		{
			special3Targeted = CheckForGridTarget(detectionAreaSpecial3, targetSelfFactionSpecial3);
		}

		if (superTargetAvailable || special1Targeted || special2Targeted || special3Targeted)
		{
			canAttack = true;
		}

		return canAttack;
	}

	// Execute Natural Chance attack
	public void ExecuteNaturals()
	{
		// The same roll is tested against all three thresholds, so one low roll can fire several
		// attacks in turn; with basic 0.3 and strong 0.1, a roll of 0.05 fires both. Specials then
		// reroll across the effective weights: with weights 0.2, 0.3 and 0.5, a reroll of 0.4
		// lands past 0.2 and at or below 0.5, which fires Special 2.
		float diceroll = Random.Range(0f, 1f);

		// Basic
		if (diceroll < chanceToNaturalBasic)
		{
			manager.characterBehaviour.ExecuteBasicAttack();
		}
		// Strong
		if (diceroll < chanceToNaturalStrong)
		{
			manager.characterBehaviour.ExecuteStrongAttack(false, false);
		}
		// Special
		if (diceroll < chanceToNaturalSpecial)
		{
			float specials = canReallySpecial1 + canReallySpecial2 + canReallySpecial3;
			diceroll = Random.Range(0f, specials);

			if (diceroll <= canReallySpecial1)
			{
				manager.characterBehaviour.ExecuteSpecial1(false, false);
			}
			else if (diceroll > canReallySpecial1 && diceroll <= canReallySpecial1 + canReallySpecial2)
			{
				manager.characterBehaviour.ExecuteSpecial2(false, false);
			}
			else if (diceroll > canReallySpecial1 + canReallySpecial2 && diceroll <= canReallySpecial1 + canReallySpecial2 + canReallySpecial3)
			{
				manager.characterBehaviour.ExecuteSpecial3(false, false);
			}
		}
	}

	//-------
	// RANDOMNESS METHODS
	//-------
	private void SetRandomnessList()
	{
		// Reorder the last list and set it as first
		for (int i = 0; i < randomOrder.Count; i++)
		{
			// Merges randomOrder back into initialOrder, then draws ids at random without
			// replacement into randomOrder, leaving initialOrder empty. The loop counter only sets
			// how many draws are made.
			initialOrder.Add(randomOrder[i]);
		}

		randomOrder.Clear();
		int randomValue = -1;

		// Create a new reandom order list
		for (int i = initialOrder.Count - 1; i >= 0; i--)
		{
			randomValue = Random.Range(0, initialOrder.Count);

			randomOrder.Add(initialOrder[randomValue]);
			initialOrder.RemoveAt(randomValue);
		}
	}

	/// <summary>
	/// Moves any previous order back into readyToUnload, then shuffles every id into
	/// readyToUnloadOrder, emptying readyToUnload for the duration of UnloadAttacks.
	/// </summary>
	private void SetUnloadOrder()
	{
		// Reorder the last list and set it as first
		for (int i = 0; i < readyToUnloadOrder.Count; i++)
		{
			readyToUnload.Add(readyToUnloadOrder[i]);
		}

		readyToUnloadOrder.Clear();
		int randomValue = -1;

		// Create a new reandom order list
		for (int i = readyToUnload.Count - 1; i >= 0; i--)
		{
			randomValue = Random.Range(0, readyToUnload.Count);

			readyToUnloadOrder.Add(readyToUnload[randomValue]);
			readyToUnload.RemoveAt(randomValue);
		}
	}

	/// <summary>
	/// Moves the ids that did not fire back into readyToUnload, so the coroutine's
	/// DetermineMinimumDistance still sees them; a fired id has already gone to initialOrder.
	/// </summary>
	private void ResetUnload()
	{
		// Reset the unload list for next state
		for (int i = 0; i < readyToUnloadOrder.Count; i++)
		{
			readyToUnload.Add(readyToUnloadOrder[i]);
		}

		readyToUnloadOrder.Clear();
	}

	/// <summary>
	/// Drops all queued ids and rebuilds initialOrder from the current chances; grown special
	/// chances are not reset here.
	/// </summary>
	public void ResetAllUnloads()
	{
		if (initialOrder != null)
		{
			initialOrder.Clear();
		}
		if (readyToUnload != null)
		{
			readyToUnload.Clear();
		}
		if (readyToUnloadOrder != null)
		{
			readyToUnloadOrder.Clear();
		}

		BuildInitialOrder();
	}

	/// <summary>
	/// area is in grid cells; a zero or negative size finds nothing. The box has half extents
	/// (area.x/2 · square width, 1, area.y/2 · square depth) and is swept 1 unit upward. For
	/// example, area (3,1) with squares of (2,1) gives half extents (3, 1, 0.5).
	/// </summary>
	public bool CheckForGridTarget(Vector2 area, bool targetSelfFaction = false, bool aimForward = false)
	{
		bool canAttack = false;

		if (area == Vector2.zero)
		{
			return false;
		}

		if (area.x < 0 || area.y < 0)
		{
			return false;
		}
		RaycastHit[] results;

		if (aimForward)
		{
			if (manager.characterBehaviour.facingLeft)
			{
				results = Physics.RaycastAll(transform.position, Vector3.left, GridSystem.instance.squareSize.x, (int)manager.mask);
			}
			else
			{
				results = Physics.RaycastAll(transform.position, Vector3.right, GridSystem.instance.squareSize.x, (int)manager.mask);
			}
		}
		else
		{
			results = Physics.BoxCastAll(transform.position, new Vector3(((area.x / 2) * GridSystem.instance.squareSize.x), 1, ((area.y / 2) * GridSystem.instance.squareSize.y)), Vector3.up, Quaternion.identity, 1, (int)manager.mask);
		}

		// Analyze the results
		Actor a;
		for (int i = 0; i < results.Length; i++)
		{
			// The hit collider may belong to a child object, so the Actor is looked up in its
			// parents.
			a = results[i].transform.GetComponentInParent<Actor>();
			if (a != null)
			{
				// Only the ally search checks intangible. In the enemy search, any actor of
				// another faction passes, and when this actor's faction is NONE every hit actor
				// passes, with no check against itself.
				if (targetSelfFaction && !a.intangible)
				{
					if (manager.actor != a)
					{
						if (manager.actor.faction == a.faction)
						{
							canAttack = true;
							break;
						}
					}
				}
				else
				{
					if (a.faction != manager.actor.faction ||
						a.faction == Global.Factions.NONE ||
						manager.actor.faction == Global.Factions.NONE)
					{
						canAttack = true;
						break;
					}
				}
			}
		}

		return canAttack;
	}

	//--------
	// ADVANCED MELEE
	//--------
	void LoadUpAttacks()
	{
		// Reseeding Unity's shared generator from the frame count means every later Random call in
		// the same frame follows from that frame number. One roll is tested against each id in
		// list order; the first id whose chance is at least the roll moves to readyToUnload and
		// the method returns, so at most one id is queued per pass and earlier ids win ties. For
		// example, with roll 0.4, order [2,0], strong 0.3 and melee 0.5, id 2 fails and id 0 is
		// queued. Any chance of 1 or more always passes.
		Random.InitState((int)Time.frameCount);
		float diceroll = Random.Range(0f, 1f);
		for (int i = 0; i < initialOrder.Count; i++)
		{
			switch (initialOrder[i])
			{
				// Melee
				case 0:
				if (canMelee > 0)
				{
					if (diceroll <= canMelee)
					{
						readyToUnload.Add(0);
						initialOrder.RemoveAt(i);
						return;
					}
				}
				break;

				// Tilt
				case 1:
				if (canTiltAttack > 0)
				{
					if (diceroll <= canTiltAttack)
					{
						readyToUnload.Add(1);
						initialOrder.RemoveAt(i);
						return;
					}
				}
				break;

				// Strong
				case 2:
				if (canStrongttack > 0)
				{
					if (diceroll <= canStrongttack)
					{
						readyToUnload.Add(2);
						initialOrder.RemoveAt(i);
						return;
					}
				}
				break;

				// Special 1
				case 3:
				if (canReallySpecial1 > 0)
				{
					if (diceroll <= canReallySpecial1)
					{
						readyToUnload.Add(3);
						// Queuing Special 1 or 2 restarts its growing chance from the Awake value,
						// so the extra chance is used up on selection rather than on firing.
						canSpecial1 = originalSpecial1Chance;
						initialOrder.RemoveAt(i);
						return;
					}
				}
				break;

				// Special 2
				case 4:
				if (canReallySpecial2 > 0)
				{
					if (diceroll <= canReallySpecial2)
					{
						readyToUnload.Add(4);
						canSpecial2 = originalSpecial2Chance;
						initialOrder.RemoveAt(i);
						return;
					}
				}
				break;

				// Special 3
				case 5:
				if (canSpecial3 > 0)
				{
					if (diceroll <= canSpecial3)
					{
						readyToUnload.Add(5);
						canSpecial3 = originalSpecial3Chance;
						initialOrder.RemoveAt(i);
						return;
					}
				}
				break;

				// Special 4
				case 6:
				if (canSpecial4 > 0)
				{
					if (diceroll <= canSpecial4)
					{
						readyToUnload.Add(6);
						initialOrder.RemoveAt(i);
						return;
					}
				}
				break;

				// LaneSwap
				case 7:
				if (manager.canChangeLane > 0)
				{
					if (diceroll <= manager.canChangeLane)
					{
						readyToUnload.Add(7);
						initialOrder.RemoveAt(i);
						return;
					}
				}
				break;

				// Grab
				case 8:
				if (canGrab > 0)
				{
					if (diceroll <= canGrab)
					{
						readyToUnload.Add(8);
						initialOrder.RemoveAt(i);
						return;
					}
				}
				break;
			}
		}
	}

	// Check which attack will be used and change the minimun hunt distance.
	public void DetermineMinimumDistance()
	{
		// An empty queue leaves the previous hunt distance in place. Otherwise the distance
		// becomes the largest range among the queued ids; with basic queued at melee range 1.5 and
		// Special 1 at max range 4, it becomes 4.
		if (readyToUnload.Count > 0)
		{
			manager.minHuntDistance = 0;
		}

		for (int i = 0; i < readyToUnload.Count; i++)
		{
			switch (readyToUnload[i])
			{
				// Melee
				case 0:
				if (manager.minHuntDistance < meleeDetectionRange)
				{
					manager.minHuntDistance = meleeDetectionRange;
				}
				break;

				// Tilt
				case 1:
				if (manager.minHuntDistance < meleeDetectionRange)
				{
					manager.minHuntDistance = meleeDetectionRange;
				}
				break;

				// Strong
				case 2:
				if (manager.minHuntDistance < strongDetectionRange)
				{
					manager.minHuntDistance = strongDetectionRange;
				}
				break;

				// Special 1
				case 3:
				if (manager.minHuntDistance < maxSpecial1Range)
				{
					manager.minHuntDistance = maxSpecial1Range;
				}
				// Refreshes the grid-target flag that lets UnloadAttacks fire this special outside
				// its distance band.
				special1TargetAvailable = CheckForGridTarget(detectionAreaSpecial1, targetSelfFactionSpecial1);
				break;

				// Special 2
				case 4:
				if (manager.minHuntDistance < maxSpecial2Range)
				{
					manager.minHuntDistance = maxSpecial2Range;
				}
				special2TargetAvailable = CheckForGridTarget(detectionAreaSpecial2, targetSelfFactionSpecial2);
				break;

				// Special 3
				case 5:
				if (manager.minHuntDistance < maxSpecial3Range)
				{
					manager.minHuntDistance = maxSpecial3Range;
				}
				special3TargetAvailable = CheckForGridTarget(detectionAreaSpecial3, targetSelfFactionSpecial3);
				break;

				// Special 4, lane change and grab all approach to melee range.
				default:
				if (manager.minHuntDistance < meleeDetectionRange)
				{
					manager.minHuntDistance = meleeDetectionRange;
				}
				break;
			}
		}
	}

	float blockCooldown;

	// AdvancedMeleeMethod
	private void UnloadAttacks()
	{
		// Walks the shuffled order and fires the first id whose condition holds, moving it back to
		// initialOrder and returning; ids that fail stay queued for later updates. Removing an
		// item while indexing is harmless only because the method returns right after.
		for (int i = 0; i < readyToUnloadOrder.Count; i++)
		{
			switch (readyToUnloadOrder[i])
			{
				// Melee
				case 0:
				if (manager.checkForTargetDistance <= meleeDetectionRange)
				{
					manager.characterBehaviour.ExecuteBasicAttack();
					initialOrder.Add(readyToUnloadOrder[i]);
					readyToUnloadOrder.RemoveAt(i);
					return;
				}
				break;

				// Tilt
				case 1:
				if (manager.checkForTargetDistance <= meleeDetectionRange)
				{
					manager.characterBehaviour.ExecuteTiltSideAttack(false, false);
					initialOrder.Add(readyToUnloadOrder[i]);
					readyToUnloadOrder.RemoveAt(i);
					return;
				}
				break;

				// Strong
				case 2:
				if (manager.checkForTargetDistance <= strongDetectionRange)
				{
					manager.characterBehaviour.ExecuteStrongAttack(false, false);
					initialOrder.Add(readyToUnloadOrder[i]);
					readyToUnloadOrder.RemoveAt(i);
					return;
				}
				break;

				// Special 1
				case 3:
				// The && binds before the ||, so Special 1 fires inside its band or whenever its
				// grid target flag is set; the flag is cleared after firing.
				if (manager.checkForTargetDistance >= minSpecial1Range && manager.checkForTargetDistance <= maxSpecial1Range ||
					special1TargetAvailable)
				{
					manager.characterBehaviour.ExecuteSpecial1(false, false);
					canSpecial1 = originalSpecial1Chance;
					initialOrder.Add(readyToUnloadOrder[i]);
					readyToUnloadOrder.RemoveAt(i);
					special1TargetAvailable = false;
					return;
				}
				break;

				// Special 2
				case 4:
				if (manager.checkForTargetDistance >= minSpecial2Range && manager.checkForTargetDistance <= maxSpecial2Range ||
					special2TargetAvailable)
				{
					manager.characterBehaviour.ExecuteSpecial2(false, false);
					canSpecial2 = originalSpecial2Chance;
					initialOrder.Add(readyToUnloadOrder[i]);
					readyToUnloadOrder.RemoveAt(i);
					special2TargetAvailable = false;
					return;
				}
				break;

				// Special 3
				case 5:
				if (manager.checkForTargetDistance >= minSpecial3Range && manager.checkForTargetDistance <= maxSpecial3Range ||
					special3TargetAvailable)
				{
					manager.characterBehaviour.ExecuteSpecial3(false, false);
					canSpecial3 = originalSpecial3Chance;
					initialOrder.Add(readyToUnloadOrder[i]);
					readyToUnloadOrder.RemoveAt(i);
					special3TargetAvailable = false;
					return;
				}
				break;

				// Special 4
				case 6:
				if (manager.checkForTargetDistance <= meleeDetectionRange)
				{
					manager.characterBehaviour.ExecuteSpecial4(false, false);
					initialOrder.Add(readyToUnloadOrder[i]);
					readyToUnloadOrder.RemoveAt(i);
					return;
				}
				break;

				// LaneSwap
				case 7:
				// Lane change waits until the target is within the current hunt distance and the
				// manager's cooldown is at or below 0; until then the id stays queued. If neither
				// direction is allowed, the id still goes back to initialOrder without a move or a
				// new cooldown.
				if (manager.checkForTargetDistance <= manager.minHuntDistance)
				{
					if (manager.changeLaneCooldown <= 0)
					{
						// Up lane
						if (Random.Range(0f, 1f) >= .5f && manager.canChangeLaneUp)
						{
							// Swap Up
							if (!manager.characterBehaviour.ShiftRowUp())
							{
								// Swap Down
								manager.characterBehaviour.ShiftRowDown();
							}
							// The range ends are truncated to ints and Unity's integer
							// Random.Range excludes its max, so a range of (2,5) gives 2, 3 or 4.
							manager.changeLaneCooldown = Random.Range((int)manager.changeLaneCooldownRange.x, (int)manager.changeLaneCooldownRange.y);
						}
						// Down Lane
						else if (manager.canChangeLaneDown)
						{
							// Swap Down
							if (!manager.characterBehaviour.ShiftRowDown())
							{
								// Swap Up
								manager.characterBehaviour.ShiftRowUp();
							}
							manager.changeLaneCooldown = Random.Range((int)manager.changeLaneCooldownRange.x, (int)manager.changeLaneCooldownRange.y);
						}
						initialOrder.Add(readyToUnloadOrder[i]);
						readyToUnloadOrder.RemoveAt(i);
						return;
					}
				}
				break;

				// Grab
				case 8:
				if (manager.checkForTargetDistance <= meleeDetectionRange)
				{
					manager.characterBehaviour.ExecuteGrab(false, false);
					initialOrder.Add(readyToUnloadOrder[i]);
					readyToUnloadOrder.RemoveAt(i);
					return;
				}
				break;
			}
		}
	}

	/// <summary>
	/// The melee total, without tilt, is weighed against canRanged; a melee total of 3 against a
	/// ranged weight of 1 gives melee about 75% of the time. The index from MeleeOptions then maps
	/// to the matching Execute call.
	/// </summary>
	private void PonderMelee()
	{
		//Is defending or Attack?
		int choice = OffensiveOptions(
			canMelee + 
			canStrongttack + 
			canReallySpecial1 + 
			canReallySpecial2 + 
			canReallySpecial3 +			
			canSpecial4 +
			canGrab
			, 
			canRanged);

		// Attack
		if (choice == 1)
		{
			int attackIndex = MeleeOptions();
			switch (attackIndex)
			{
				case 1:
					// Do Basic Attack
					manager.characterBehaviour.ExecuteBasicAttack();
				break;

				case 2:
					// Do Strong Attack
					manager.characterBehaviour.ExecuteStrongAttack(false, false);
				break;

				case 3:
					// Do Special 1 attack
					manager.characterBehaviour.ExecuteSpecial1(false, false);
				break;

				case 4:
					// Do Special 2 attack
					manager.characterBehaviour.ExecuteSpecial2(false, false);
				break;

				case 5:
					// Do Special 3
					manager.characterBehaviour.ExecuteSpecial3(false, false);
				break;

				case 6:
					// Do Special 4
					manager.characterBehaviour.ExecuteSpecial4(false, false);
				break;

				case 7:
					// Do Grab
					manager.characterBehaviour.ExecuteGrab(false, false);
				break;

			}
		}
		else
		{
			// Do Ranged
			if (canRanged > 0)
			{
				if (manager.targetActor)
				{
					manager.characterBehaviour.ExecuteRangedAttack(manager.targetActor.gridCoords, rangedDetectionRange);
				}
			}
			// Nothing
		}
	}

	/// <summary>
	/// The ranged weight is 0, so OffensiveOptions returns 2 only when the roll lands exactly on
	/// the siege total.
	/// </summary>
	private void PonderSiege()
	{
		//Is defending or Siege?
		int choice = OffensiveOptions(
			canSiegeMelee +
			canSiegeStrongttack +
			canSiegeSpecial1 +
			canSiegeSpecial2 +
			canSiegeSpecial3 +
			canSiegeSpecial4,
			0);

		// Attack
		if (choice == 1)
		{
			int attackIndex = SiegeOptions();
			switch (attackIndex)
			{
				case 1:
					// Do Basic Attack
					manager.characterBehaviour.ExecuteBasicAttack();
				break;

				case 2:
					// Do Strong Attack
					manager.characterBehaviour.ExecuteStrongAttack(false, false);
				break;

				case 3:
					// Do Special 1 attack
					manager.characterBehaviour.ExecuteSpecial1(false, false);
				break;

				case 4:
					// Do Special 2 attack
					manager.characterBehaviour.ExecuteSpecial2(false, false);
				break;

				case 5:
					// Do Special 3
					manager.characterBehaviour.ExecuteSpecial3(false, false);
				break;

				case 6:
					// Do Special 4
					manager.characterBehaviour.ExecuteSpecial4(false, false);
				break;

			}
		}
		else
		{
			// Do Ranged
			if (canRanged > 0)
			{
				if (manager.targetActor)
				{
					manager.characterBehaviour.ExecuteRangedAttack(manager.targetActor.gridCoords, rangedDetectionRange);
				}
			}
			// Nothing
		}
	}

	/// <summary>
	/// Skips the melee or ranged decision and always attacks. Index 7 (grab) has no case here and
	/// falls to the basic attack.
	/// </summary>
	public void PonderMeleeAttacks()
	{
		int attackIndex = MeleeOptions();
		switch (attackIndex)
		{
			case 1:
				// Do Basic Attack
				manager.characterBehaviour.ExecuteBasicAttack();
			break;

			case 2:
				// Do Strong Attack
				manager.characterBehaviour.ExecuteStrongAttack(false, false);
			break;

			case 3:
				// Do Special 1 attack
				manager.characterBehaviour.ExecuteSpecial1(false, false);
			break;

			case 4:
				// Do Special 2 attack
				manager.characterBehaviour.ExecuteSpecial2(false, false);
			break;

			case 5:
				// Do Special 3
				manager.characterBehaviour.ExecuteSpecial3(false, false);
			break;

			case 6:
				// Do Special 4
				manager.characterBehaviour.ExecuteSpecial4(false, false);
			break;

			default:
				// Basic by default
				manager.characterBehaviour.ExecuteBasicAttack();
			break;
		}
	}

	/// <summary>
	/// A failed roll raises the chance and a hit resets it. With canRanged 0.2 and an increase of
	/// 0.1, rolls inside the band face 0.2, then 0.3, then 0.4 until a shot fires and the chance
	/// returns to the Awake value.
	/// </summary>
	private void AdvancedRanged()
	{
		float dicerRoll = Random.Range(0f, 1f);

		if (canRanged > 0)
		{
			if (manager.checkForTargetDistance >= minrangedAttackRange &&
				manager.checkForTargetDistance <= maxrangedAttackRange)
			{
				if (manager.targetActor)
				{
					if (dicerRoll <= canRanged)
					{
						manager.characterBehaviour.ExecuteRangedAttack(manager.targetActor.gridCoords, rangedDetectionRange);
						canRanged = originalRangedAttackChance;
						return;
					}
					else
					{
						canRanged += chanceIncreaseRangedAttack;
					}
				}
			}
		}
	}

	//-------
	// Shield method (Melee character complement)
	//-------
	public void PonderShield(bool forceBlock = false, bool forceAttack = false)
	{
		// Does nothing without a shield carrier. With canBlock 2 and canMelee 1, a free choice
		// blocks about two thirds of the time; forceBlock wins over forceAttack.
		if (manager.shieldCharrier != null)
		{
			if (!forceBlock && !forceAttack)
			{
				if (Random.Range(0f, manager.canBlock + canMelee) < manager.canBlock)
				{
					manager.shieldCharrier.ExecuteShieldBlock();
				}
				else
				{
					manager.shieldCharrier.ExecuteShieldBash();
				}
			}
			else
			{
				if (forceBlock)
				{
					manager.shieldCharrier.ExecuteShieldBlock();
				}
				else if (forceAttack)
				{
					manager.shieldCharrier.ExecuteShieldBash();
				}
			}
		}
	}
	//-------
	// Offensive Methods
	//-------
	public int OffensiveOptions (float meleeSum, float rangedSum)
	{
		// Returns 1 for melee and 2 for ranged, using a roll in [0, meleeSum + rangedSum]. When
		// both sums are 0 the roll is 0, which is not below 0, so the result is 2.
		int optionIndex = 1;
		float diceroll = Random.Range(0f, meleeSum + rangedSum);

		// Attack with melee
		if (diceroll < meleeSum)
		{
			optionIndex = 1;
		}
		// Attack with ranged
		else
		{
			optionIndex = 2;
		}

		return optionIndex;
	}

	public int MeleeOptions()
	{
		// Weights are stacked into bands, and a roll on a boundary goes to the lower option. With
		// basic 1, strong 1, Specials 1 to 3 at 0, Special 4 at 1 and grab at 1, the total is 4,
		// and a roll of 2.5 skips the empty special bands and lands in the Special 4 band from 2
		// to 3, returning 6.
		int optionIndex = 1;
		// Cumulative weights in the order basic, strong, Special 1, 2, 3, 4, then grab. canTiltAttack
		// is not part of this total, so tilt is never chosen here.
		float diceroll = Random.Range(0f, canMelee + canStrongttack + canReallySpecial1 + canReallySpecial2 + canReallySpecial3 + canSpecial4 + canGrab);


		// Basic
		if (diceroll <= canMelee)
		{
			optionIndex = 1;
		}
		// Heavy
		else if (diceroll > canMelee && diceroll <= canMelee + canStrongttack)
		{
			optionIndex = 2;
		}
		// Special 1
		else if (diceroll > canMelee + canStrongttack && diceroll <= canMelee + canStrongttack + canReallySpecial1)
		{
			optionIndex = 3;
		}
		// Special 2
		else if (diceroll > canMelee + canStrongttack + canReallySpecial1 && diceroll <= canMelee + canStrongttack + canReallySpecial1 + canReallySpecial2)
		{
			optionIndex = 4;
		}
		// Special 3
		else if (diceroll > (canMelee + canStrongttack + canReallySpecial1 + canReallySpecial2) && diceroll <= (canMelee + canStrongttack + canReallySpecial1 + canReallySpecial2 + canReallySpecial3))
		{
			optionIndex = 5;
		}
		// Special 4
		else if (diceroll > (canMelee + canStrongttack + canReallySpecial1 + canReallySpecial2) && diceroll <= (canMelee + canStrongttack + canReallySpecial1 + canReallySpecial2 + canReallySpecial3 + canSpecial4))
		{
			optionIndex = 6;
		}
		// Grab
		else
		{
			optionIndex = 7;
		}

		return optionIndex;
	}

	/// <summary>
	/// Uses the same banded pick as MeleeOptions over the siege weights; PonderSiege maps the
	/// result to its Execute calls.
	/// </summary>
	public int SiegeOptions()
	{
		int optionIndex = 1;
		// The total ends with canSiegeSpecial4, so the roll cannot exceed the Special 4 band
		// and option 7 is never returned.
		float diceroll = Random.Range(0f, canSiegeMelee + canSiegeStrongttack + canSiegeSpecial1 + canSiegeSpecial2 + canSiegeSpecial3 + canSiegeSpecial4);


		// Basic
		if (diceroll <= canSiegeMelee)
		{
			optionIndex = 1;
		}
		// Heavy
		else if (diceroll > canSiegeMelee && diceroll <= canSiegeMelee + canSiegeStrongttack)
		{
			optionIndex = 2;
		}
		// Special 1
		else if (diceroll > canSiegeMelee + canSiegeStrongttack && diceroll <= canSiegeMelee + canSiegeStrongttack + canSiegeSpecial1)
		{
			optionIndex = 3;
		}
		// Special 2
		else if (diceroll > canSiegeMelee + canSiegeStrongttack + canSiegeSpecial1 && diceroll <= canSiegeMelee + canSiegeStrongttack + canSiegeSpecial1 + canSiegeSpecial2)
		{
			optionIndex = 4;
		}
		// Special 3
		else if (diceroll > (canSiegeMelee + canSiegeStrongttack + canSiegeSpecial1 + canSiegeSpecial2) && diceroll <= (canSiegeMelee + canSiegeStrongttack + canSiegeSpecial1 + canSiegeSpecial2 + canSiegeSpecial3))
		{
			optionIndex = 5;
		}
		// Special 4
		else if (diceroll > (canSiegeMelee + canSiegeStrongttack + canSiegeSpecial1 + canSiegeSpecial2) && diceroll <= (canSiegeMelee + canSiegeStrongttack + canSiegeSpecial1 + canSiegeSpecial2 + canSiegeSpecial3 + canSiegeSpecial4))
		{
			optionIndex = 6;
		}
		// Grab
		else
		{
			optionIndex = 7;
		}

		return optionIndex;
	}
}
