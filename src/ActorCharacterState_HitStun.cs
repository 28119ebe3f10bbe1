/// <summary>
/// Hit reaction: entered when a hit gives the actor hitstun, left when the hitstun runs out. Player
/// input is ignored meanwhile.
/// </summary>
public class ActorCharacterState_HitStun : IActorCharacterState
{
    private readonly ActorCharacterStateManager stateManager;

    public ActorCharacterState_HitStun(ActorCharacterStateManager stateManager)
    {
        this.stateManager = stateManager;
    }

    #region State Manager

    /// <summary>
    /// Actor counts the hitstun down every physics tick and puts the actor back to normal when it
    /// runs out. If the counter is found empty while the actor is still held here (it was cleared
    /// from outside), the return is made here, in the way of the block stun.
    /// </summary>
    public void UpdateState(float deltaTime)
    {
        if (stateManager.actor.hitStun <= 0 && stateManager.actor.HP > 0)
        {
            stateManager.actor.OverTrySetState(Global.ActorStates.state_normal);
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
