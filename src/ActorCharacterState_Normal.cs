using UnityEngine;

/// <summary>
/// State of a character on its feet and free to act: player input becomes the behaviour's moves
/// (running, lane changes, jumps, attacks, specials, grabs, dodges and blocks).
/// </summary>
public class ActorCharacterState_Normal : IActorCharacterState
{
    private readonly ActorCharacterStateManager stateManager;

    public ActorCharacterState_Normal(ActorCharacterStateManager stateManager)
    {
        this.stateManager = stateManager;
    }

    #region State Manager

    public void UpdateState(float deltaTime)
    {
        // Actor only marks a root as a status. The rooted state is entered from here, and it
        // leaves again by itself when the root wears off. Actor.SetState has no case that raises
        // the state_rooted flag, so it is raised here; without it the next TrySetState to normal
        // (FloorCheck makes one every frame) would end the root at once.
        if (stateManager.actor.status_rooted)
        {
            if (stateManager.actor.TrySetState(Global.ActorStates.state_rooted))
            {
                stateManager.actor.state_rooted = true;
            }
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
    /// Each input calls the matching move of the behaviour, which checks itself whether the
    /// character can act (activable frames, stamina, cancels). The super, tower-defence mode and
    /// the shortcuts are taken by the manager before the input gets here, and the next-wave call
    /// by PlayerInput, so they do nothing in this state.
    /// </summary>
    public void ReceivePlayerInput(PossibleInputs input, CommandInput rawInput, float rawValue = 0.0f)
    {
        ActorCharacterBehaviour characterBehaviour = stateManager.characterBehaviour;

        // Blocking lasts only while the block input is held: any other input lets go of it.
        if (input != PossibleInputs.block && characterBehaviour.isBlocking)
        {
            characterBehaviour.Block(false);
        }

        switch (input)
        {
            case PossibleInputs.neutral:
                characterBehaviour.HoldPosition();
                break;

            case PossibleInputs.moveLeft:
                characterBehaviour.RunLeft(Time.deltaTime);
                break;

            case PossibleInputs.moveRight:
                characterBehaviour.RunRight(Time.deltaTime);
                break;

            case PossibleInputs.basicAttack:
                characterBehaviour.ExecuteBasicAttack();
                break;

            case PossibleInputs.tilt_LeftAttack:
                SideAttack(true, false);
                break;

            case PossibleInputs.tilt_RightAttack:
                SideAttack(false, true);
                break;

            case PossibleInputs.tilt_UpAttack:
                characterBehaviour.ExecuteTiltUpAttack();
                break;

            case PossibleInputs.tilt_DownAttack:
                characterBehaviour.ExecuteTiltDownAttack();
                break;

            case PossibleInputs.strongAttack:
                characterBehaviour.ExecuteStrongAttack();
                break;

            case PossibleInputs.tilt_LeftStrong:
                characterBehaviour.ExecuteTiltSideStrong(true, false);
                break;

            case PossibleInputs.tilt_RightStrong:
                characterBehaviour.ExecuteTiltSideStrong(false, true);
                break;

            case PossibleInputs.tilt_UpStrong:
                characterBehaviour.ExecuteTiltUpStrong();
                break;

            case PossibleInputs.tilt_DownStrong:
                characterBehaviour.ExecuteTiltDownStrong();
                break;

            case PossibleInputs.jump:
                characterBehaviour.Jump();
                break;

            case PossibleInputs.jump_left:
                characterBehaviour.JumpSide(true, false);
                break;

            case PossibleInputs.jump_right:
                characterBehaviour.JumpSide(false, true);
                break;

            case PossibleInputs.grab:
                characterBehaviour.ExecuteGrab();
                break;

            case PossibleInputs.grab_left:
                characterBehaviour.ExecuteGrab(true, false);
                break;

            case PossibleInputs.grab_right:
                characterBehaviour.ExecuteGrab(false, true);
                break;

            case PossibleInputs.dodge:
                characterBehaviour.ExecuteDodge();
                break;

            case PossibleInputs.dodge_left:
                characterBehaviour.ExecuteDodge(true, false);
                break;

            case PossibleInputs.dodge_right:
                characterBehaviour.ExecuteDodge(false, true);
                break;

            case PossibleInputs.block:
                characterBehaviour.Block(true);
                break;

            case PossibleInputs.shiftLaneUp:
                characterBehaviour.ShiftRowUp();
                break;

            case PossibleInputs.shiftLaneDown:
                characterBehaviour.ShiftRowDown();
                break;

            // The diagonals change lane and turn the character toward their side.
            case PossibleInputs.shiftLaneLeftUp:
                characterBehaviour.FaceLeft();
                characterBehaviour.ShiftRowUp();
                break;

            case PossibleInputs.shiftLaneRightUp:
                characterBehaviour.FaceRight();
                characterBehaviour.ShiftRowUp();
                break;

            case PossibleInputs.shiftLaneLeftDown:
                characterBehaviour.FaceLeft();
                characterBehaviour.ShiftRowDown();
                break;

            case PossibleInputs.shiftLaneRightDown:
                characterBehaviour.FaceRight();
                characterBehaviour.ShiftRowDown();
                break;

            case PossibleInputs.special1:
                characterBehaviour.ExecuteSpecial1();
                break;

            case PossibleInputs.special1_left:
                characterBehaviour.ExecuteSpecial1(true, false);
                break;

            case PossibleInputs.special1_right:
                characterBehaviour.ExecuteSpecial1(false, true);
                break;

            case PossibleInputs.special2:
                characterBehaviour.ExecuteSpecial2();
                break;

            case PossibleInputs.special2_left:
                characterBehaviour.ExecuteSpecial2(true, false);
                break;

            case PossibleInputs.special2_right:
                characterBehaviour.ExecuteSpecial2(false, true);
                break;

            case PossibleInputs.special3:
                characterBehaviour.ExecuteSpecial3();
                break;

            case PossibleInputs.special3_left:
                characterBehaviour.ExecuteSpecial3(true, false);
                break;

            case PossibleInputs.special3_right:
                characterBehaviour.ExecuteSpecial3(false, true);
                break;

            case PossibleInputs.special4:
                characterBehaviour.ExecuteSpecial4();
                break;

            case PossibleInputs.special4_left:
                characterBehaviour.ExecuteSpecial4(true, false);
                break;

            case PossibleInputs.special4_right:
                characterBehaviour.ExecuteSpecial4(false, true);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// A side tilt thrown while already running that way comes out as the dash attack. runningFrames
    /// still counts the run of the frames before this one, since the behaviour clears it only at the
    /// end of a frame without movement.
    /// </summary>
    private void SideAttack(bool left, bool right)
    {
        ActorCharacterBehaviour characterBehaviour = stateManager.characterBehaviour;

        bool runningThatWay = characterBehaviour.runningFrames > 0 &&
            ((left && characterBehaviour.currentMomentum < 0) || (right && characterBehaviour.currentMomentum > 0));

        if (runningThatWay)
        {
            characterBehaviour.ExecuteDashAttack();
        }
        else
        {
            characterBehaviour.ExecuteTiltSideAttack(left, right);
        }
    }

    #endregion InputHandler
}
