/// <summary>
/// Down on the floor after a tumble; the character stands up when its hitstun is over. Player input
/// is ignored.
/// </summary>
public class ActorCharacterState_Grounded : IActorCharacterState
{
    private readonly ActorCharacterStateManager stateManager;

    public ActorCharacterState_Grounded(ActorCharacterStateManager stateManager)
    {
        this.stateManager = stateManager;
    }

    #region State Manager

    /// <summary>
    /// Lying on the floor after a tumble, for as long as the hitstun lasts (Actor counts it down,
    /// and FloorCheck starts the stand-up animation a few frames before the end). Actor cannot
    /// take the actor back to normal from here, so the stand-up is made here.
    /// </summary>
    public void UpdateState(float deltaTime)
    {
        Actor actor = stateManager.actor;

        // A fall with no HP left is a death, which Actor handles.
        if (actor.HP <= 0 || actor.state_dead)
        {
            return;
        }

        if (actor.hitStun <= 0)
        {
            if (actor.animationHandler != null)
            {
                actor.animationHandler.PlayStandup();
            }
            if (actor.animation3DHandler != null)
            {
                actor.animation3DHandler.PlayStandup();
            }
            actor.SetState(Global.ActorStates.state_normal);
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
