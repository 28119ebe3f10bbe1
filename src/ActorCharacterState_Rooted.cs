/// <summary>
/// Rooted status effect: the character stays where it stands until the root wears off, but can still
/// fight.
/// </summary>
public class ActorCharacterState_Rooted : IActorCharacterState
{
    private readonly ActorCharacterStateManager stateManager;

    public ActorCharacterState_Rooted(ActorCharacterStateManager stateManager)
    {
        this.stateManager = stateManager;
    }

    #region State Manager

    /// <summary>
    /// Entered from the normal state when the actor is rooted. Actor counts the root down and
    /// clears the status; the actor then goes back to normal from here. Meanwhile the character
    /// keeps no momentum and, when idle, plays the idle animation (the behaviour plays it only in
    /// the normal state).
    /// </summary>
    public void UpdateState(float deltaTime)
    {
        Actor actor = stateManager.actor;
        ActorCharacterBehaviour characterBehaviour = stateManager.characterBehaviour;

        if (!actor.status_rooted)
        {
            actor.state_rooted = false;
            actor.OverTrySetState(Global.ActorStates.state_normal);
            return;
        }

        characterBehaviour.currentMomentum = 0f;

        if (actor.activable_frame && characterBehaviour.currentAttackComp == null && !characterBehaviour.isBlocking)
        {
            if (characterBehaviour.animationHandler != null)
            {
                characterBehaviour.animationHandler.PlayIdle();
            }
            if (characterBehaviour.animation3DHandler != null)
            {
                characterBehaviour.animation3DHandler.PlayIdle();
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
    /// The root holds only the feet: input is handled as in the normal state, and the behaviour
    /// itself refuses to move, jump or change lane while the actor is rooted. Attacks, specials,
    /// grabs and blocks still come out.
    /// </summary>
    public void ReceivePlayerInput(PossibleInputs input, CommandInput rawInput, float rawValue = 0.0f)
    {
        stateManager.state_normal.ReceivePlayerInput(input, rawInput, rawValue);
    }

    #endregion InputHandler
}
