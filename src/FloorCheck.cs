/*
 * Decides each frame whether the actor stands on ground and moves it between the normal, aerial,
 * tumble and grounded states. IsGrounded only casts a ray when the y position has changed since
 * its last call; otherwise it trusts the current isAerial flag. booked, checkin and checkedin form
 * a three-step handshake. Because of it, a tumbling actor only enters state_grounded after
 * successive ground hits on frames where its y keeps changing.
 */
using UnityEngine;

public class FloorCheck : MonoBehaviour
{
    public Actor actor;
    public ActorCharacterBehaviour characterBehaviour;
    public float actorHeight;

    bool grounded;

    public LayerMask mask;

    private float currentY;
    private bool booked;
    private bool checkin;
    private bool checkedin;

    void Awake()
    {
        if (actor == null)
        {
            actor = GetComponentInParent<Actor>();
        }
        if (characterBehaviour == null)
        {
            characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();
        }
    }

    void Update()
    {
        // In any of these pause modes the check is skipped, except once the game is over.
        if(GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause())
        {
            if(!GeneralGameController.instance.gameOver)
            {
                return;
            }
        }

        // This is an assignment, not a comparison: grounded keeps the result of IsGrounded.
        if (grounded = IsGrounded())
        {
            characterBehaviour.isAerial = false;

            if(actor.state_tumble)
            {
                // Trace of the handshake. On the first raycast hit, booked is set and this line
                // sets checkin. The next frame whose y changed and still hits sets checkedin, and
                // only then SetState(state_grounded) runs. A frame with unchanged y while not
                // aerial resets all three flags.
                if((actor.hitStun > 0 || actor.HP <= 0) && actor.tumbleFrames <= 0)
                {
                    if(checkedin)
                    {
                        actor.SetState(Global.ActorStates.state_grounded);
                    }
                    else if(booked)
                    {
                        checkin = true;
                    }
                }
            }
            else
            {
                // Landed after a knockdown with at most 4 hitstun left: play the stand-up
                // animation on whichever handler exists.
                if(actor.HP > 0 && actor.currentState == Global.ActorStates.state_grounded && actor.hitStun <= 4)
                {
                    if(actor.animationHandler != null)
                    {
                        actor.animationHandler.PlayStandup();
                    }
                    if (actor.animation3DHandler != null)
                    {
                        actor.animation3DHandler.PlayStandup();
                    }
                }
                else if (actor.HP > 0 && actor.hitStun <= 0)
                {
                    if(actor.currentState != Global.ActorStates.state_normal)
                    {
                        actor.TrySetState(Global.ActorStates.state_normal);
                    }
                }
            }

            characterBehaviour.SetActiveKnockbackHitbox(false);
        }
        else
        {
            characterBehaviour.canJump = false;
            characterBehaviour.isAerial = true;

            // Off the ground: normal becomes aerial, a downed actor starts tumbling, an actor in
            // hitstun tumbles, and anything else not already aerial becomes aerial.
            if (actor.currentState == Global.ActorStates.state_normal)
            {
                actor.TrySetState(Global.ActorStates.state_aerial);
            }
            else if(actor.currentState == Global.ActorStates.state_grounded)
            {
                actor.TrySetState(Global.ActorStates.state_tumble);
            }
            else if(actor.hitStun > 0)
            {
                if (actor.currentState != Global.ActorStates.state_tumble)
                {
                    actor.TrySetState(Global.ActorStates.state_tumble);
                }
            }
            else if(actor.currentState != Global.ActorStates.state_aerial)
            {
                actor.TrySetState(Global.ActorStates.state_aerial);
            }
        }
    }

    bool IsGrounded()
    {
        // Casts only on frames where y moved. Vector2.down converts to (0, -1, 0), and the ray is
        // actorHeight long.
        if(currentY != transform.position.y)
        {
            //If we update...
            currentY = transform.position.y;

            //check if we are on the ground...
            if (Physics.Raycast(transform.position, Vector2.down, actorHeight, mask))
            {
                //then we're grounded!
                booked = true;

                if(checkin)
                {
                    checkedin = true;
                }

                return true;
            }
            else
            {
                //If nothing checks out, then we're not grounded.
                return false;
            }
        }
        else
        {
            // With no movement on y, the answer comes from isAerial, which Update sets false on
            // grounded frames. A resting actor therefore stays grounded without casting.
            if(!characterBehaviour.isAerial)
            {
                booked = false;

                checkin = false;
                checkedin = false;

                return true;
            }

            //If nothing checks out, then we're not grounded.
            return false;
        }
    }
}
