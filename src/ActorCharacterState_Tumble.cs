/// <summary>
/// Knocked back: the character flies from a launch or a throw until it lands. Player input is
/// ignored.
/// </summary>
public class ActorCharacterState_Tumble : IActorCharacterState
{
    private readonly ActorCharacterStateManager stateManager;

    public ActorCharacterState_Tumble(ActorCharacterStateManager stateManager)
    {
        this.stateManager = stateManager;
    }

    #region State Manager

    /// <summary>
    /// Knocked back through the air. The hitstun does not run while tumbling, and the tumble lasts
    /// at least tumbleFrames physics ticks, counted down here. Once that is over and the character
    /// is back on the floor, it is grounded if hitstun is left (as FloorCheck does on landing) or
    /// lands on its feet if none is left, which FloorCheck would not do.
    /// </summary>
    public void UpdateState(float deltaTime)
    {
        Actor actor = stateManager.actor;

        if (actor.tumbleFrames > 0)
        {
            actor.tumbleFrames--;
            return;
        }

        // Still in the air: the landing comes first.
        if (stateManager.characterBehaviour.isAerial)
        {
            return;
        }

        if (actor.hitStun > 0 || actor.HP <= 0)
        {
            // With no HP left, Actor turns the grounding into the death.
            actor.SetState(Global.ActorStates.state_grounded);
        }
        else
        {
            if (actor.animationHandler != null)
            {
                actor.animationHandler.PlayLand();
            }
            if (actor.animation3DHandler != null)
            {
                actor.animation3DHandler.PlayLand();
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
