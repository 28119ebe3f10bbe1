/*
 * Drives a character's per-tick behaviour and player input through state objects, one for each
 * value of the actor's state enum. Awake builds every state object once, passing this manager to
 * each, and fills any component reference left unset in the Inspector from the same GameObject. On
 * each FixedUpdate, unless the game is paused or pseudo-paused, CheckActorState copies the actor's
 * enum state into currentState, and then that state's UpdateState runs. The actor's enum therefore
 * decides which state is active, and the state objects read and act on it. Player input first
 * handles switching between combat and a construction or skills mode, including shortcut tower
 * building gated by restriction, scrap and energy checks, and only then goes on to the current
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the state objects and the references they read through it. CheckActorState and
/// ReceivePlayerInput use actor without a null test, so an Actor must be assigned or sit on the
/// same GameObject.
/// </summary>
public class ActorCharacterStateManager : MonoBehaviour
{
    /// <summary>
    /// ReceivePlayerInput does anything only when this is true. For any other character every input
    /// is dropped at the first test.
    /// </summary>
    public bool playerCharacter;

    /// <summary>
    /// Set to state_normal in Start and rewritten on every unpaused FixedUpdate from
    /// actor.currentState. The state objects' To...State methods also assign it, but such an
    /// assignment lasts only until the next CheckActorState unless the actor's enum matches it.
    /// </summary>
    public IActorCharacterState currentState;

    /// <summary>
    /// There is one instance per state, created in Awake and reused for the component's lifetime.
    /// Any field a state keeps, such as the aerial state's last height, carries over between visits
    /// to that state.
    /// </summary>
    [HideInInspector]
    public ActorCharacterState_Normal state_normal;
    [HideInInspector]
    public ActorCharacterState_Aerial state_aerial;
    [HideInInspector]
    public ActorCharacterState_HitStun state_hitStun;
    [HideInInspector]
    public ActorCharacterState_BlockStun state_blockStun;
    [HideInInspector]
    public ActorCharacterState_Tumble state_tumble;
    [HideInInspector]
    public ActorCharacterState_Grounded state_grounded;
    [HideInInspector]
    public ActorCharacterState_Grabbing state_grabbing;
    [HideInInspector]
    public ActorCharacterState_Grabbed state_grabbed;
    [HideInInspector]
    public ActorCharacterState_Stunned state_stunned;
    [HideInInspector]
    public ActorCharacterState_shockStunned state_shockStunned;
    [HideInInspector]
    public ActorCharacterState_Frozen state_frozen;
    [HideInInspector]
    public ActorCharacterState_Rooted state_rooted;
    [HideInInspector]
    public ActorCharacterState_Confused state_confused;
    [HideInInspector]
    public ActorCharacterState_Disabled state_disabled;
    [HideInInspector]
    public ActorCharacterState_Dead state_dead;


    /// <summary>
    /// Awake fills this from this GameObject when it is left empty. The state objects reach the
    /// actor's counters, such as hitStun and blockStun, through this reference.
    /// </summary>
    public Actor actor;
    public ActorCharacterBehaviour characterBehaviour;
    /// <summary>
    /// Awake sets this to null when the component is missing or disabled, so a non-null value
    /// always means an enabled AI. The grabbing state relies on that.
    /// </summary>
    public ActorCharacterAI ai;
    /// <summary>
    /// When present, input handling uses the tower-defence construction flow. When it is absent,
    /// the extra-skills flow is tried instead, and failing that, plain combat input.
    /// </summary>
    public CharacterGameModeController gameModeController;
    public ActorExtraSkillsManager extraSkillManager;

    /// <summary>
    /// The state objects are built before the component lookups. The grabbed state's constructor
    /// reads the Rigidbody from this GameObject through the manager.
    /// </summary>
    private void Awake()
    {
        state_normal = new ActorCharacterState_Normal(this);
        state_aerial = new ActorCharacterState_Aerial(this);
        state_hitStun = new ActorCharacterState_HitStun(this);
        state_blockStun = new ActorCharacterState_BlockStun(this);
        state_tumble = new ActorCharacterState_Tumble(this);
        state_grounded = new ActorCharacterState_Grounded(this);
        state_grabbing = new ActorCharacterState_Grabbing(this);
        state_grabbed = new ActorCharacterState_Grabbed(this);
        state_stunned = new ActorCharacterState_Stunned(this);
        state_shockStunned = new ActorCharacterState_shockStunned(this);
        state_frozen = new ActorCharacterState_Frozen(this);
        state_rooted = new ActorCharacterState_Rooted(this);
        state_confused = new ActorCharacterState_Confused(this);
        state_disabled = new ActorCharacterState_Disabled(this);
        state_dead = new ActorCharacterState_Dead(this);

        if (actor == null)
        {
            actor = GetComponent<Actor>();
        }
        if (characterBehaviour == null)
        {
            characterBehaviour = GetComponent<ActorCharacterBehaviour>();
        }
        if (ai == null)
        {
            ai = GetComponent<ActorCharacterAI>();
        }
        if (gameModeController == null)
        {
            gameModeController = GetComponent<CharacterGameModeController>();
        }
        // Runs after the lookup, so an AI that was assigned in the Inspector but is disabled is
        // cleared too.
        if(ai == null || !ai.enabled) 
        {
            ai = null;
        }
        if (extraSkillManager == null)
        {
            extraSkillManager = GetComponent<ActorExtraSkillsManager>();
        }
    }

    /// <summary>
    /// Unity runs Start before the first FixedUpdate, so currentState is non-null when UpdateState
    /// is first called. CheckActorState replaces it on that same tick.
    /// </summary>
    void Start()
    {
        currentState = state_normal;
    }

    /// <summary>
    /// Inside FixedUpdate, Unity's Time.deltaTime returns the fixed timestep, so each state
    /// receives the physics step length. Only normal pause and pseudo-pause stop the tick here.
    /// </summary>
    private void FixedUpdate()
    {
        if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused())
        {
            return;
        }
        // The sync has to come before UpdateState. A state that changes actor.currentState, as
        // block stun does when it ends, then takes effect on the next tick and not partway through
        // this one.
        CheckActorState();
        currentState.UpdateState(Time.deltaTime);
    }


    /// <summary>
    /// Maps each Global.ActorStates value to its state object. There is no default case, so an enum
    /// value not listed here leaves currentState as it was. Example: with actor.currentState at
    /// state_blockStun, currentState becomes state_blockStun and its UpdateState keeps the block up
    /// on this tick.
    /// </summary>
    private void CheckActorState() 
    {
        switch (actor.currentState)
        {
            case Global.ActorStates.state_normal:
                currentState = state_normal;
                break;

            case Global.ActorStates.state_aerial:
                currentState = state_aerial;
                break;

            case Global.ActorStates.state_hitStun:
                currentState = state_hitStun;
                break;

            case Global.ActorStates.state_blockStun:
                currentState = state_blockStun;
                break;

            case Global.ActorStates.state_grabbing:
                currentState = state_grabbing;
                break;

            case Global.ActorStates.state_grabbed:
                currentState = state_grabbed;
                break;

            case Global.ActorStates.state_tumble:
                currentState = state_tumble;
                break;

            case Global.ActorStates.state_grounded:
                currentState = state_grounded;
                break;

            case Global.ActorStates.state_stunned:
                currentState = state_stunned;
                break;

            case Global.ActorStates.state_shockStunned:
                currentState = state_shockStunned;
                break;

            case Global.ActorStates.state_confused:
                currentState = state_confused;
                break;

            case Global.ActorStates.state_rooted:
                currentState = state_rooted;
                break;

            case Global.ActorStates.state_frozen:
                currentState = state_frozen;
                break;

            case Global.ActorStates.state_disabled:
                currentState = state_disabled;
                break;

            case Global.ActorStates.state_dead:
                currentState = state_dead;
                break;
        }
    }

    /// <summary>
    /// Input is dropped for non-player characters, for a dead actor (HP at or below zero, or the
    /// dead flag set), and during pseudo or real-time pause. Otherwise exactly one of three flows
    /// runs, chosen by which components exist: the game-mode controller, else the extra-skills
    /// manager, else direct combat.
    /// </summary>
    public void ReceivePlayerInput(PossibleInputs input, CommandInput rawInput, float rawValue = 0.0f)
    {
        if (playerCharacter == true)
        {
            if (actor.HP <= 0.0f || actor.state_dead == true)
            {
                return;
            }
            if (GeneralGameController.instance.IsPseudoPaused() == true)
            {
                return;
            }
            if (GeneralGameController.instance.IsRealTimePause() == true)
            {
                return;
            }

            // The construction inputs (towerDef and the four shortcuts) act only while the current
            // state is state_normal and actor.activable_frame is true. Every other input,
            // including towerDef when those conditions fail, falls to the last branch and returns
            // the character to combat mode.
            if (gameModeController != null)
            {
                if (input == PossibleInputs.towerDef && currentState == state_normal && actor.activable_frame == true)
                {
                    // Pressing towerDef again while already in defense mode changes nothing here.
                    if (gameModeController.inDefenseMode == false)
                    {
                        // Entering defense mode unblocks the character, zeroes its momentum and
                        // plays the construction-enter animation.
                        gameModeController.SwitchToDefenseMode(actor.gridCoords, transform, actor);
                        characterBehaviour.Block(false);
                        characterBehaviour.currentMomentum = 0.0f;
                        characterBehaviour.ExecuteConstructionModeEnter();

                        // After 12 frames the stay animation plays, but only if the character is
                        // still in defense mode by then.
                        StartCoroutine(StayInConstruction(12));
                    }
                }
                else if (input == PossibleInputs.shortcut_1 && currentState == state_normal && actor.activable_frame == true)
                {
                    // A shortcut pressed while already in defense mode is swallowed. This branch
                    // matches, the inner test fails, and the character neither builds nor returns
                    // to combat.
                    if (gameModeController.inDefenseMode == false)
                    {
                        ShortcutConstruct(1);
                    }
                }
                else if (input == PossibleInputs.shortcut_2 && currentState == state_normal && actor.activable_frame == true)
                {
                    if (gameModeController.inDefenseMode == false)
                    {
                        ShortcutConstruct(2);
                    }
                }
                else if (input == PossibleInputs.shortcut_3 && currentState == state_normal && actor.activable_frame == true)
                {
                    if (gameModeController.inDefenseMode == false)
                    {
                        ShortcutConstruct(3);
                    }
                }
                else if (input == PossibleInputs.shortcut_4 && currentState == state_normal && actor.activable_frame == true)
                {
                    if (gameModeController.inDefenseMode == false)
                    {
                        ShortcutConstruct(4);
                    }
                }
                else
                {
                    // Leaving construction unblocks the character, plays the exit animation and
                    // calls SetNonActivableFrames(12) on the actor. The construction branches
                    // above test actor.activable_frame. If the character is already in combat
                    // mode, all of this is skipped.
                    if (gameModeController.inCombatMode == false)
                    {
                        gameModeController.SwitchToCombatMode();
                        characterBehaviour.Block(false);
                        characterBehaviour.ExecuteConstructionModeExit();
                        actor.SetNonActivableFrames(12);
                    }
                }

                // Tested after the mode switch above, so an input that has just returned the
                // character to combat is forwarded on the same call. The super input both
                // activates the super and is forwarded to the current state.
                if (gameModeController.inCombatMode == true)
                {
                    if (input == PossibleInputs.super)
                    {
                        characterBehaviour.ExecuteActivateSuper();
                    }

                    currentState.ReceivePlayerInput(input, rawInput);
                }
            }
            else if (extraSkillManager != null)
            {
                // Same shape as the construction flow, with the added condition that
                // extraSkillManager.actionExecuted is false. There is no shortcut handling here,
                // so shortcut inputs take the else branch like any other input.
                if (input == PossibleInputs.towerDef && currentState == state_normal && actor.activable_frame == true && extraSkillManager.actionExecuted == false)
                {
                    if (extraSkillManager.inSkillsMode == false)
                    {
                        // Entering skills mode unblocks the character, clears momentum and plays
                        // the construction-enter animation, but starts no stay coroutine.
                        extraSkillManager.SwitchToSkillMode(actor.gridCoords, transform, actor);
                        characterBehaviour.Block(false);
                        characterBehaviour.currentMomentum = 0.0f;
                        characterBehaviour.ExecuteConstructionModeEnter();
                    }
                }
                else
                {
                    if (extraSkillManager.inCombatMode == false)
                    {
                        // When an action has already been executed, the manager switches back to
                        // combat and unblocks the character, without the exit animation or the 12
                        // non-activable frames.
                        if (extraSkillManager.actionExecuted == false)
                        {
                            extraSkillManager.SwitchToCombatMode();
                            characterBehaviour.Block(false);
                            characterBehaviour.ExecuteConstructionModeExit();
                            actor.SetNonActivableFrames(12);
                        }
                        else
                        {
                            extraSkillManager.SwitchToCombatMode();
                            characterBehaviour.Block(false);
                        }
                    }
                }

                // As in the construction flow, forwarding is decided after the mode switch, so the
                // input that ended skills mode reaches the current state too.
                if (extraSkillManager.inCombatMode == true)
                {
                    if (input == PossibleInputs.super)
                    {
                        characterBehaviour.ExecuteActivateSuper();
                    }

                    currentState.ReceivePlayerInput(input, rawInput);
                }
            }
            else
            {
                // With neither mode component present, every input goes straight to combat
                // handling.
                if (input == PossibleInputs.super)
                {
                    characterBehaviour.ExecuteActivateSuper();
                }

                currentState.ReceivePlayerInput(input, rawInput);
            }
        }
    }

    /// <summary>
    /// Counts rendered frames through WaitForEndOfFrame, not fixed steps. Example: count 12 yields
    /// 12 times, once per frame, then tests inDefenseMode. If a later input switched the character
    /// back to combat meanwhile, the stay animation is skipped. Only the game-mode controller flow
    /// starts this, so gameModeController is set whenever it runs.
    /// </summary>
    IEnumerator StayInConstruction(int count)
    {
        while (count > 0)
        {
            yield return new WaitForEndOfFrame();
            count--;
        }
        if (gameModeController.inDefenseMode) 
        {
            characterBehaviour.ExecuteConstructionModeStay();
        }
    }

    /// <summary>
    /// Builds the tower bound to shortcut slot 1 to 4 at the actor's grid cell. A value outside 1
    /// to 4 leaves the tower as none, and that value still goes through the checks below.
    /// </summary>
    private void ShortcutConstruct(int shortcut) 
    {
        TowerDefTowerDatabase.Towers tower = TowerDefTowerDatabase.Towers.none;

        switch (shortcut)
        {
            case 1:
                tower = TowerDefShortcuts.instance.GetShortcut1();
                break;

            case 2:
                tower = TowerDefShortcuts.instance.GetShortcut2();
                break;

            case 3:
                tower = TowerDefShortcuts.instance.GetShortcut3();
                break;

            case 4:
                tower = TowerDefShortcuts.instance.GetShortcut4();
                break;

            default:
                break;
        }

        // The cell must be either available for construction or already constructed, as judged by
        // ConstructionGrid. Otherwise nothing happens and the mode is left unchanged.
        if (ConstructionGrid.instance.CheckConstructionGridAvailability(actor.gridCoords) == true || ConstructionGrid.instance.CheckConstructionGridConstructed(actor.gridCoords) == true)
        {
            // Checks is true only when none of the restriction, scrap or energy tests reports a
            // problem for this tower's scrap price and energy maintenance cost.
            if (Checks(TowerDefTowerDatabase.instance.GetTowerScrapPrice(tower), TowerDefTowerDatabase.instance.GetTowerEnergyMaintenanceCost(tower), actor.gridCoords, tower) == true)
            {
                // Unlike the towerDef path, this uses SwitchToDefenseModeTemp and waits 64 frames,
                // not 12, before the stay animation.
                gameModeController.SwitchToDefenseModeTemp();
                characterBehaviour.Block(false);
                characterBehaviour.currentMomentum = 0.0f;
                characterBehaviour.ExecuteConstructionModeEnter();

                // StartCoroutine runs the coroutine up to its first yield, which comes at once
                // because count is 64. ConstructTower below therefore runs on this same call,
                // before any stay test.
                StartCoroutine(StayInConstruction(64));

                //Construir torreta
                ConstructionGrid.instance.ConstructTower(actor.gridCoords, tower, actor.faction);
            }
        }
    }

    /// <summary>
    /// Each helper returns true when it finds a problem, so the result is true only when all three
    /// return false. Because &amp;&amp; short-circuits, scrap and energy are not examined for a
    /// restricted tower. Example: an unrestricted tower, enough scrap and energy cost 0 gives true.
    /// The same tower with energy cost 5, on a cell where CheckEnergyGrid is false, gives false.
    /// </summary>
    private bool Checks(int scrapCost, int energyCost, Vector2 coordsInGrid, TowerDefTowerDatabase.Towers towerId) 
    {
        bool conditions = false;

        if (CheckRestriction(towerId) == false && CheckScrapUse(scrapCost) == false && CheckEnergyUse(energyCost, coordsInGrid) == false)
        {
            conditions = true;
        }

        return conditions;
    }

    /// <summary>
    /// Inverts GameController's availability test, so true means the amount cannot be paid.
    /// </summary>
    private bool CheckScrapUse(int amount) 
    {
        bool check = false;
        if (GameController.instance.CheckAvailableScrap(amount) == false)
        {
            check = true;
        }
        return check;
    }
    /// <summary>
    /// A cost of zero or less never blocks, whatever the grid says. A positive cost blocks only
    /// where ConstructionGrid.CheckEnergyGrid returns false for the cell. Example: amount 0 gives
    /// false, while amount 3 on a cell where the grid check fails gives true.
    /// </summary>
    private bool CheckEnergyUse(int amount, Vector2 coordsInGrid)
    {
        bool check = false;
        if (amount <= 0)
        {
            check = false;
        }
        else if (amount > 0 && ConstructionGrid.instance.CheckEnergyGrid(coordsInGrid) == false)
        {
            check = true;
        }
        return check;
    }

    /// <summary>
    /// True blocks the tower. With no TowerDefRestrictions instance, every tower counts as
    /// restricted, so shortcut building needs that singleton to exist. When it exists, its own
    /// per-tower check decides.
    /// </summary>
    private bool CheckRestriction(TowerDefTowerDatabase.Towers towerId)
    {
        bool restricted = false;
        if (TowerDefRestrictions.instance != null)
        {
            if (TowerDefRestrictions.instance.CheckTowerRestriction(towerId) == true)
            {
                restricted = true;
            }
            else
            {
                restricted = false;
            }
        }
        else
        {
            restricted = true;
        }
        return restricted;
    }
}
/// <summary>
/// Picks the rising or falling animation from the change in height between ticks and ignores all
/// player input. Like every state class here, its To...State methods only point the manager's
/// currentState at another shared state object.
/// </summary>
public class ActorCharacterState_Aerial : IActorCharacterState
{
    private readonly ActorCharacterStateManager stateManager;

    /// <summary>
    /// Height from the last tick this state ran. It starts at 0 and is not reset on entry, so the
    /// first tick after re-entering compares against the height from the previous aerial spell.
    /// </summary>
    private float prevHeight;

    public ActorCharacterState_Aerial(ActorCharacterStateManager stateManager)
    {
        this.stateManager = stateManager;
    }

    #region State Manager

    /// <summary>
    /// Animation is chosen only while actor.hitStun is at most 0, and rising or level height counts
    /// as jump-up. Example: with prevHeight 1.0, y 1.2 plays jump-up and y 0.9 plays fall. The 2D
    /// and 3D handlers are each driven when present, and prevHeight is updated even during hit
    /// stun.
    /// </summary>
    public void UpdateState(float deltaTime)
    {
        if (stateManager.actor.hitStun <= 0) 
        {
            if (stateManager.characterBehaviour.animationHandler != null)
            {
                if (prevHeight <= stateManager.transform.position.y)
                {
                    stateManager.characterBehaviour.animationHandler.PlayJumpUp();
                }
                else
                {
                    stateManager.characterBehaviour.animationHandler.PlayFall();
                }
            }
            if (stateManager.characterBehaviour.animation3DHandler != null)
            {
                if (prevHeight <= stateManager.transform.position.y)
                {
                    stateManager.characterBehaviour.animation3DHandler.PlayJumpUp();
                }
                else
                {
                    stateManager.characterBehaviour.animation3DHandler.PlayFall();
                }
            }
        }
        prevHeight = stateManager.transform.position.y;
    }

    /// <summary>
    /// Each transition helper only reassigns currentState. The next FixedUpdate's CheckActorState
    /// overwrites it again from actor.currentState.
    /// </summary>
    public void ToNormalState()
    {
        stateManager.currentState = stateManager.state_normal;
    }

    public void ToAerialState()
    {
        stateManager.currentState = stateManager.state_aerial;
    }

    public void ToHitStunState()
    {
        stateManager.currentState = stateManager.state_hitStun;
    }

    public void ToBlockStunState()
    {
        stateManager.currentState = stateManager.state_blockStun;
    }

    public void ToTumbleState()
    {
        stateManager.currentState = stateManager.state_tumble;
    }

    public void ToGroundedState()
    {
        stateManager.currentState = stateManager.state_grounded;
    }

    public void ToGrabbingState()
    {
        stateManager.currentState = stateManager.state_grabbing;
    }

    public void ToGrabbedState()
    {
        stateManager.currentState = stateManager.state_grabbed;
    }

    public void ToStunnedState()
    {
        stateManager.currentState = stateManager.state_stunned;
    }

    public void ToShockStunnedState()
    {
        stateManager.currentState = stateManager.state_shockStunned;
    }

    public void ToFrozenState()
    {
        stateManager.currentState = stateManager.state_frozen;
    }

    public void ToRootedState()
    {
        stateManager.currentState = stateManager.state_rooted;
    }

    public void ToConfusedState()
    {
        stateManager.currentState = stateManager.state_confused;
    }

    public void ToDisabledState()
    {
        stateManager.currentState = stateManager.state_disabled;
    }

    public void ToDeadState()
    {
        stateManager.currentState = stateManager.state_dead;
    }

    #endregion State Manager

    #region InputHandler

    /// <summary>
    /// Every listed input ends in a bare break, and an unlisted value matches no case, so no input
    /// has any effect in this state.
    /// </summary>
    public void ReceivePlayerInput(PossibleInputs input, CommandInput rawInput, float rawValue = 0.0f)
    {
        switch (input)
        {
            case PossibleInputs.neutral:
                break;

            case PossibleInputs.moveLeft:
                break;

            case PossibleInputs.moveRight:
                break;

            case PossibleInputs.basicAttack:
                break;

            case PossibleInputs.tilt_LeftAttack:
                break;

            case PossibleInputs.tilt_RightAttack:
                break;

            case PossibleInputs.tilt_UpAttack:
                break;

            case PossibleInputs.tilt_DownAttack:
                break;

            case PossibleInputs.strongAttack:
                break;

            case PossibleInputs.tilt_LeftStrong:
                break;

            case PossibleInputs.tilt_RightStrong:
                break;

            case PossibleInputs.tilt_UpStrong:
                break;

            case PossibleInputs.tilt_DownStrong:
                break;

            case PossibleInputs.jump:
                break;

            case PossibleInputs.jump_left:
                break;

            case PossibleInputs.jump_right:
                break;

            case PossibleInputs.grab:
                break;

            case PossibleInputs.grab_left:
                break;

            case PossibleInputs.grab_right:
                break;

            case PossibleInputs.dodge:
                break;

            case PossibleInputs.dodge_left:
                break;

            case PossibleInputs.dodge_right:
                break;

            case PossibleInputs.block:
                break;

            case PossibleInputs.shiftLaneUp:
                break;

            case PossibleInputs.shiftLaneDown:
                break;

            case PossibleInputs.shiftLaneLeftUp:
                break;

            case PossibleInputs.shiftLaneRightUp:
                break;

            case PossibleInputs.shiftLaneLeftDown:
                break;

            case PossibleInputs.shiftLaneRightDown:
                break;

            case PossibleInputs.special1:
                break;

            case PossibleInputs.special1_left:
                break;

            case PossibleInputs.special1_right:
                break;

            case PossibleInputs.special2:
                break;

            case PossibleInputs.special2_left:
                break;

            case PossibleInputs.special2_right:
                break;

            case PossibleInputs.special3:
                break;

            case PossibleInputs.special3_left:
                break;

            case PossibleInputs.special3_right:
                break;

            case PossibleInputs.special4:
                break;

            case PossibleInputs.special4_left:
                break;

            case PossibleInputs.special4_right:
                break;

            case PossibleInputs.super:
                break;

            case PossibleInputs.vanSuper:
                break;

            case PossibleInputs.towerDef:
                break;
        }
    }

    #endregion InputHandler
}
/// <summary>
/// Keeps the character blocking on each tick and hands control back to the normal state once the
/// actor's blockStun runs out. Input is ignored.
/// </summary>
public class ActorCharacterState_BlockStun : IActorCharacterState
{
    private readonly ActorCharacterStateManager stateManager;

    public ActorCharacterState_BlockStun(ActorCharacterStateManager stateManager)
    {
        this.stateManager = stateManager;
    }

    #region State Manager

    /// <summary>
    /// Block(true) is called on every tick, including the one that ends block stun. SetState
    /// changes only the actor's enum, and the manager moves to state_normal on the next
    /// FixedUpdate. Example: blockStun at 0 sets state_normal, so the following tick runs the
    /// normal state.
    /// </summary>
    public void UpdateState(float deltaTime)
    {
        stateManager.characterBehaviour.Block(true);

        if (stateManager.actor.blockStun <= 0)
        {
            stateManager.actor.SetState(Global.ActorStates.state_normal);
        }
    }

    public void ToNormalState()
    {
        stateManager.currentState = stateManager.state_normal;
    }

    public void ToAerialState()
    {
        stateManager.currentState = stateManager.state_aerial;
    }

    public void ToHitStunState()
    {
        stateManager.currentState = stateManager.state_hitStun;
    }

    public void ToBlockStunState()
    {
        stateManager.currentState = stateManager.state_blockStun;
    }

    public void ToTumbleState()
    {
        stateManager.currentState = stateManager.state_tumble;
    }

    public void ToGroundedState()
    {
        stateManager.currentState = stateManager.state_grounded;
    }

    public void ToGrabbingState()
    {
        stateManager.currentState = stateManager.state_grabbing;
    }

    public void ToGrabbedState()
    {
        stateManager.currentState = stateManager.state_grabbed;
    }

    public void ToStunnedState()
    {
        stateManager.currentState = stateManager.state_stunned;
    }

    public void ToShockStunnedState()
    {
        stateManager.currentState = stateManager.state_shockStunned;
    }

    public void ToFrozenState()
    {
        stateManager.currentState = stateManager.state_frozen;
    }

    public void ToRootedState()
    {
        stateManager.currentState = stateManager.state_rooted;
    }

    public void ToConfusedState()
    {
        stateManager.currentState = stateManager.state_confused;
    }

    public void ToDisabledState()
    {
        stateManager.currentState = stateManager.state_disabled;
    }

    public void ToDeadState()
    {
        stateManager.currentState = stateManager.state_dead;
    }

    #endregion State Manager

    #region InputHandler

    public void ReceivePlayerInput(PossibleInputs input, CommandInput rawInput, float rawValue = 0.0f)
    {

    }

    #endregion InputHandler
}
/// <summary>
/// Empty update and empty input handler, so while confused this component neither acts nor responds
/// to input.
/// </summary>
public class ActorCharacterState_Confused : IActorCharacterState
{
    private readonly ActorCharacterStateManager stateManager;

    public ActorCharacterState_Confused(ActorCharacterStateManager stateManager)
    {
        this.stateManager = stateManager;
    }

    #region State Manager

    public void UpdateState(float deltaTime)
    {

    }

    public void ToNormalState()
    {
        stateManager.currentState = stateManager.state_normal;
    }

    public void ToAerialState()
    {
        stateManager.currentState = stateManager.state_aerial;
    }

    public void ToHitStunState()
    {
        stateManager.currentState = stateManager.state_hitStun;
    }

    public void ToBlockStunState()
    {
        stateManager.currentState = stateManager.state_blockStun;
    }

    public void ToTumbleState()
    {
        stateManager.currentState = stateManager.state_tumble;
    }

    public void ToGroundedState()
    {
        stateManager.currentState = stateManager.state_grounded;
    }

    public void ToGrabbingState()
    {
        stateManager.currentState = stateManager.state_grabbing;
    }

    public void ToGrabbedState()
    {
        stateManager.currentState = stateManager.state_grabbed;
    }

    public void ToStunnedState()
    {
        stateManager.currentState = stateManager.state_stunned;
    }

    public void ToShockStunnedState()
    {
        stateManager.currentState = stateManager.state_shockStunned;
    }

    public void ToFrozenState()
    {
        stateManager.currentState = stateManager.state_frozen;
    }

    public void ToRootedState()
    {
        stateManager.currentState = stateManager.state_rooted;
    }

    public void ToConfusedState()
    {
        stateManager.currentState = stateManager.state_confused;
    }

    public void ToDisabledState()
    {
        stateManager.currentState = stateManager.state_disabled;
    }

    public void ToDeadState()
    {
        stateManager.currentState = stateManager.state_dead;
    }

    #endregion State Manager

    #region InputHandler

    public void ReceivePlayerInput(PossibleInputs input, CommandInput rawInput, float rawValue = 0.0f)
    {

    }

    #endregion InputHandler
}
/// <summary>
/// Turns off the knockback hitbox on each tick while dead and drops all input. Player input is
/// already stopped earlier by the manager's HP and dead-flag test.
/// </summary>
public class ActorCharacterState_Dead : IActorCharacterState
{
    private readonly ActorCharacterStateManager stateManager;

    public ActorCharacterState_Dead(ActorCharacterStateManager stateManager)
    {
        this.stateManager = stateManager;
    }

    #region State Manager

    public void UpdateState(float deltaTime)
    {
        // Called on every tick, not only on entry, so the hitbox is switched off again each step
        // for as long as this state is active.
        stateManager.characterBehaviour.SetActiveKnockbackHitbox(false);
    }

    public void ToNormalState()
    {
        stateManager.currentState = stateManager.state_normal;
    }

    public void ToAerialState()
    {
        stateManager.currentState = stateManager.state_aerial;
    }

    public void ToHitStunState()
    {
        stateManager.currentState = stateManager.state_hitStun;
    }

    public void ToBlockStunState()
    {
        stateManager.currentState = stateManager.state_blockStun;
    }

    public void ToTumbleState()
    {
        stateManager.currentState = stateManager.state_tumble;
    }

    public void ToGroundedState()
    {
        stateManager.currentState = stateManager.state_grounded;
    }

    public void ToGrabbingState()
    {
        stateManager.currentState = stateManager.state_grabbing;
    }

    public void ToGrabbedState()
    {
        stateManager.currentState = stateManager.state_grabbed;
    }

    public void ToStunnedState()
    {
        stateManager.currentState = stateManager.state_stunned;
    }

    public void ToShockStunnedState()
    {
        stateManager.currentState = stateManager.state_shockStunned;
    }

    public void ToFrozenState()
    {
        stateManager.currentState = stateManager.state_frozen;
    }

    public void ToRootedState()
    {
        stateManager.currentState = stateManager.state_rooted;
    }

    public void ToConfusedState()
    {
        stateManager.currentState = stateManager.state_confused;
    }

    public void ToDisabledState()
    {
        stateManager.currentState = stateManager.state_disabled;
    }

    public void ToDeadState()
    {
        stateManager.currentState = stateManager.state_dead;
    }

    #endregion State Manager

    #region InputHandler

    public void ReceivePlayerInput(PossibleInputs input, CommandInput rawInput, float rawValue = 0.0f)
    {

    }

    #endregion InputHandler
}
/// <summary>
/// Empty update and empty input handler, so the character does nothing here while disabled.
/// </summary>
public class ActorCharacterState_Disabled : IActorCharacterState
{
    private readonly ActorCharacterStateManager stateManager;

    public ActorCharacterState_Disabled(ActorCharacterStateManager stateManager)
    {
        this.stateManager = stateManager;
    }

    #region State Manager

    public void UpdateState(float deltaTime)
    {

    }

    public void ToNormalState()
    {
        stateManager.currentState = stateManager.state_normal;
    }

    public void ToAerialState()
    {
        stateManager.currentState = stateManager.state_aerial;
    }

    public void ToHitStunState()
    {
        stateManager.currentState = stateManager.state_hitStun;
    }

    public void ToBlockStunState()
    {
        stateManager.currentState = stateManager.state_blockStun;
    }

    public void ToTumbleState()
    {
        stateManager.currentState = stateManager.state_tumble;
    }

    public void ToGroundedState()
    {
        stateManager.currentState = stateManager.state_grounded;
    }

    public void ToGrabbingState()
    {
        stateManager.currentState = stateManager.state_grabbing;
    }

    public void ToGrabbedState()
    {
        stateManager.currentState = stateManager.state_grabbed;
    }

    public void ToStunnedState()
    {
        stateManager.currentState = stateManager.state_stunned;
    }

    public void ToShockStunnedState()
    {
        stateManager.currentState = stateManager.state_shockStunned;
    }

    public void ToFrozenState()
    {
        stateManager.currentState = stateManager.state_frozen;
    }

    public void ToRootedState()
    {
        stateManager.currentState = stateManager.state_rooted;
    }

    public void ToConfusedState()
    {
        stateManager.currentState = stateManager.state_confused;
    }

    public void ToDisabledState()
    {
        stateManager.currentState = stateManager.state_disabled;
    }

    public void ToDeadState()
    {
        stateManager.currentState = stateManager.state_dead;
    }

    #endregion State Manager

    #region InputHandler

    public void ReceivePlayerInput(PossibleInputs input, CommandInput rawInput, float rawValue = 0.0f)
    {

    }

    #endregion InputHandler
}
/// <summary>
/// Same empty update and input handler as the confused and disabled states.
/// </summary>
public class ActorCharacterState_Frozen : IActorCharacterState
{
    private readonly ActorCharacterStateManager stateManager;

    public ActorCharacterState_Frozen(ActorCharacterStateManager stateManager)
    {
        this.stateManager = stateManager;
    }

    #region State Manager

    public void UpdateState(float deltaTime)
    {

    }

    public void ToNormalState()
    {
        stateManager.currentState = stateManager.state_normal;
    }

    public void ToAerialState()
    {
        stateManager.currentState = stateManager.state_aerial;
    }

    public void ToHitStunState()
    {
        stateManager.currentState = stateManager.state_hitStun;
    }

    public void ToBlockStunState()
    {
        stateManager.currentState = stateManager.state_blockStun;
    }

    public void ToTumbleState()
    {
        stateManager.currentState = stateManager.state_tumble;
    }

    public void ToGroundedState()
    {
        stateManager.currentState = stateManager.state_grounded;
    }

    public void ToGrabbingState()
    {
        stateManager.currentState = stateManager.state_grabbing;
    }

    public void ToGrabbedState()
    {
        stateManager.currentState = stateManager.state_grabbed;
    }

    public void ToStunnedState()
    {
        stateManager.currentState = stateManager.state_stunned;
    }

    public void ToShockStunnedState()
    {
        stateManager.currentState = stateManager.state_shockStunned;
    }

    public void ToFrozenState()
    {
        stateManager.currentState = stateManager.state_frozen;
    }

    public void ToRootedState()
    {
        stateManager.currentState = stateManager.state_rooted;
    }

    public void ToConfusedState()
    {
        stateManager.currentState = stateManager.state_confused;
    }

    public void ToDisabledState()
    {
        stateManager.currentState = stateManager.state_disabled;
    }

    public void ToDeadState()
    {
        stateManager.currentState = stateManager.state_dead;
    }

    #endregion State Manager

    #region InputHandler

    public void ReceivePlayerInput(PossibleInputs input, CommandInput rawInput, float rawValue = 0.0f)
    {

    }

    #endregion InputHandler
}
/// <summary>
/// On each tick, re-applies the grabbed behaviour against the actor recorded in
/// characterBehaviour.beingGrabedBy. Input is ignored.
/// </summary>
public class ActorCharacterState_Grabbed : IActorCharacterState
{
    private readonly ActorCharacterStateManager stateManager;

    Rigidbody rigidBody;

    public ActorCharacterState_Grabbed(ActorCharacterStateManager stateManager)
    {
        this.stateManager = stateManager;
        // Looked up once, when the manager's Awake constructs this state.
        rigidBody = stateManager.GetComponent<Rigidbody>();
    }

    #region State Manager

    public void UpdateState(float deltaTime)
    {
        stateManager.characterBehaviour.Grabbed(stateManager.characterBehaviour.beingGrabedBy);
    }

    public void ToNormalState()
    {
        stateManager.currentState = stateManager.state_normal;
    }

    public void ToAerialState()
    {
        stateManager.currentState = stateManager.state_aerial;
    }

    public void ToHitStunState()
    {
        stateManager.currentState = stateManager.state_hitStun;
    }

    public void ToBlockStunState()
    {
        stateManager.currentState = stateManager.state_blockStun;
    }

    public void ToTumbleState()
    {
        stateManager.currentState = stateManager.state_tumble;
    }

    public void ToGroundedState()
    {
        stateManager.currentState = stateManager.state_grounded;
    }

    public void ToGrabbingState()
    {
        stateManager.currentState = stateManager.state_grabbing;
    }

    public void ToGrabbedState()
    {
        stateManager.currentState = stateManager.state_grabbed;
    }

    public void ToStunnedState()
    {
        stateManager.currentState = stateManager.state_stunned;
    }

    public void ToShockStunnedState()
    {
        stateManager.currentState = stateManager.state_shockStunned;
    }

    public void ToFrozenState()
    {
        stateManager.currentState = stateManager.state_frozen;
    }

    public void ToRootedState()
    {
        stateManager.currentState = stateManager.state_rooted;
    }

    public void ToConfusedState()
    {
        stateManager.currentState = stateManager.state_confused;
    }

    public void ToDisabledState()
    {
        stateManager.currentState = stateManager.state_disabled;
    }

    public void ToDeadState()
    {
        stateManager.currentState = stateManager.state_dead;
    }

    #endregion State Manager

    #region InputHandler

    public void ReceivePlayerInput(PossibleInputs input, CommandInput rawInput, float rawValue = 0.0f)
    {

    }

    #endregion InputHandler
}
/// <summary>
/// While this character holds another actor, a character with an enabled AI throws on every tick,
/// and a player throws on a directional input.
/// </summary>
public class ActorCharacterState_Grabbing : IActorCharacterState
{
    private readonly ActorCharacterStateManager stateManager;

    public ActorCharacterState_Grabbing(ActorCharacterStateManager stateManager)
    {
        this.stateManager = stateManager;
    }

    #region State Manager

    public void UpdateState(float deltaTime)
    {
        // ai is null when the AI component is missing or disabled, so only characters with an
        // enabled AI take this path.
        if (stateManager.ai != null)
        {
            stateManager.ai.Throw();
        }
    }

    public void ToNormalState()
    {
        stateManager.currentState = stateManager.state_normal;
    }

    public void ToAerialState()
    {
        stateManager.currentState = stateManager.state_aerial;
    }

    public void ToHitStunState()
    {
        stateManager.currentState = stateManager.state_hitStun;
    }

    public void ToBlockStunState()
    {
        stateManager.currentState = stateManager.state_blockStun;
    }

    public void ToTumbleState()
    {
        stateManager.currentState = stateManager.state_tumble;
    }

    public void ToGroundedState()
    {
        stateManager.currentState = stateManager.state_grounded;
    }

    public void ToGrabbingState()
    {
        stateManager.currentState = stateManager.state_grabbing;
    }

    public void ToGrabbedState()
    {
        stateManager.currentState = stateManager.state_grabbed;
    }

    public void ToStunnedState()
    {
        stateManager.currentState = stateManager.state_stunned;
    }

    public void ToShockStunnedState()
    {
        stateManager.currentState = stateManager.state_shockStunned;
    }

    public void ToFrozenState()
    {
        stateManager.currentState = stateManager.state_frozen;
    }

    public void ToRootedState()
    {
        stateManager.currentState = stateManager.state_rooted;
    }

    public void ToConfusedState()
    {
        stateManager.currentState = stateManager.state_confused;
    }

    public void ToDisabledState()
    {
        stateManager.currentState = stateManager.state_disabled;
    }

    public void ToDeadState()
    {
        stateManager.currentState = stateManager.state_dead;
    }

    #endregion State Manager

    #region InputHandler

    /// <summary>
    /// Neutral input does nothing, so the hold lasts until a direction is pressed. A direction with
    /// a left or right part turns this character toward it and the held actor the opposite way. Any
    /// other direction hits the default case and keeps both facings. ExecuteThrow always gets the
    /// raw direction. Example: LeftDown turns this character left and the held one right, then
    /// throws LeftDown.
    /// </summary>
    public void ReceivePlayerInput(PossibleInputs input, CommandInput rawInput, float rawValue = 0.0f)
    {
        if (rawInput.direction != CommandDirections.Neutral)
        {
            // Returns without throwing when nothing is held.
            if (stateManager.characterBehaviour.currentGrabbedActor == null)
            {
                return;
            }

            ActorCharacterBehaviour grabbedActor = stateManager.characterBehaviour.currentGrabbedActor.GetComponent<ActorCharacterBehaviour>();

            // If the held object has no ActorCharacterBehaviour, neither the facing changes nor
            // the throw happen.
            if (grabbedActor != null)
            {
                switch (rawInput.direction)
                {
                    case CommandDirections.Right:
                        stateManager.characterBehaviour.FaceRight();
                        grabbedActor.FaceLeft();
                        break;
                    case CommandDirections.RightDown:
                        stateManager.characterBehaviour.FaceRight();
                        grabbedActor.FaceLeft();
                        break;
                    case CommandDirections.LeftDown:
                        stateManager.characterBehaviour.FaceLeft();
                        grabbedActor.FaceRight();
                        break;
                    case CommandDirections.Left:
                        stateManager.characterBehaviour.FaceLeft();
                        grabbedActor.FaceRight();
                        break;
                    case CommandDirections.LeftUp:
                        stateManager.characterBehaviour.FaceLeft();
                        grabbedActor.FaceRight();
                        break;
                    case CommandDirections.RightUp:
                        stateManager.characterBehaviour.FaceRight();
                        grabbedActor.FaceLeft();
                        break;
                    default:
                        break;
                }
                stateManager.characterBehaviour.ExecuteThrow(rawInput.direction);
            }

            
        }
    }

    #endregion InputHandler
}
