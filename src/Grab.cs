/*
 * Runs a grab move on the same frame schedule as Counter. Start caches the actor, stamps its
 * faction onto the grab box and calls StartAttack; after that, each FixedUpdate advances
 * frameCount, enables the grab box for the active window and reports recovery lag. When the
 * GrabBox hits an actor, a defender with a grab tech who can act breaks free and the grabber
 * drops. Otherwise both actors enter the grabbed and grabbing states, are turned to face each
 * other and are linked. The object is destroyed on a successful grab unless maintainGrab is set,
 * or when the last recovery frame is reached.
 */
using UnityEngine;

public class Grab : MonoBehaviour
{
    public Actor actor;
    public ActorCharacterBehaviour characterBehaviour;

    /// <summary>
    /// Current grab's faction.
    /// </summary>
    public Global.Factions faction;

    /// <summary>
    /// Current grab box from grab boxes.
    /// </summary>
    GrabBox currentGrabBox;

    /// <summary>
    /// Internal counter for the grab frames.
    /// </summary>
    int frameCount;

    /// <summary>
    /// Is the attack already starting?
    /// </summary>
    bool attacking;

    [Header("Cost")]
    public float staminaCost = 0;

    [Header("Frame control")]
    public Vector2 startUp;

    public Vector2 active;

    public GameObject grabbox;

    public GameObject grabSuccessful;

    public Vector2 recovery;

    public int minGrabFrames;

    public bool maintainGrab;

    private void Start() 
    {
        actor = GetComponentInParent<Actor>();
        characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();
        faction = actor.faction;
        if (grabbox != null)
            grabbox.GetComponent<GrabBox>().faction = faction;
        StartAttack();
    }

    /// <summary>
    /// Charges staminaCost the same way as Counter.PayThePrice, resolving components itself if
    /// Start has not run. On failure it clears currentAttack.
    /// </summary>
    public bool PayThePrice() 
    {
        if (actor == null) 
        {
            actor = GetComponentInParent<Actor>();
            characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();
            faction = actor.faction;
        }

        if (staminaCost >= 0 && actor.CheckStamina(staminaCost))
        {
            actor.ConsumeStamina(staminaCost);

            return true;
        }

        characterBehaviour.currentAttack = null;

        return false;
    }

    private void FixedUpdate() 
    {
        if (currentGrabBox != null)
        {
            // hit stays set on the box, so a grab that cannot resolve this step, such as one
            // against a tech holder who cannot act yet, is checked again on later steps.
            if (currentGrabBox.hit)
            {
                if (currentGrabBox.grabbedActor != null)
                {
                    // Grab Techs

                    if (currentGrabBox.grabbedCharacterBehaviour.grabTech != null)
                    {
                        // Tech execution, grabbed character will have tech animation
                        if (currentGrabBox.grabbedActor.activable_frame)
                        {
                            // it's meant to be failed
                            characterBehaviour.ExecuteGrabDrop();
                            // The grabber is forced to the normal state and locked out for 32
                            // frames. The defender then plays its tech, using the grabber's
                            // facing.
                            actor.OverTrySetState(Global.ActorStates.state_normal);
                            actor.SetNonActivableFrames(32);
                            
                            currentGrabBox.grabbedCharacterBehaviour.ExecuteGrabTech(characterBehaviour.facingRight, characterBehaviour.facingLeft);    
                        }
                                         
                    }
                    else
                    {
                        // Grab                 

                        if (
                            currentGrabBox.grabbedActor.TrySetState(Global.ActorStates.state_grabbed) &&
                            actor.TrySetState(Global.ActorStates.state_grabbing)
                            )
                        {
                            // Reached only if the target accepts the grabbed state and then the
                            // grabber accepts grabbing. The target is turned opposite the grabber
                            // so the two face each other.
                            if (characterBehaviour.facingLeft)
                                currentGrabBox.grabbedCharacterBehaviour.ForceFaceRight();
                            if (characterBehaviour.facingRight)
                                currentGrabBox.grabbedCharacterBehaviour.ForceFaceLeft();

                            // The target is attached to the grabber's grabPoint, and each side
                            // records the other.
                            currentGrabBox.grabbedCharacterBehaviour.Grabbed(characterBehaviour.grabPoint);
                            characterBehaviour.currentGrabbedActor = currentGrabBox.grabbedActor;
                            currentGrabBox.grabbedCharacterBehaviour.beingGrabbedByCharacter = characterBehaviour;

                            if (grabSuccessful != null)
                            {
                                // minGrabFrames is handed to the character before the
                                // grabSuccessful animation starts.
                                characterBehaviour.minGrabFrames = minGrabFrames;
                                characterBehaviour.ExecuteAnimation(grabSuccessful, true);
                            }

                            // With maintainGrab set, this object survives, so the hit check above
                            // keeps running on later steps alongside the frame count.
                            if (!maintainGrab)
                                Destroy(gameObject);
                        }
                    }
                }
            }
        }

        if (attacking) 
        {
            frameCount ++;
            if (grabbox != null)
            {
                if ((int)active.x == frameCount)
                    Activate(active, grabbox);

                if ((int)active.y < frameCount)
                {           
                    Recover();
                    grabbox = null;
                }
            }
            
            // As in Counter, recovery.y ends the move: pending attack references are cleared and
            // the actor may act again.
            if (frameCount >= recovery.y) 
            {
                if (characterBehaviour != null)
                {
                    characterBehaviour.naturalAttack = null;
                    characterBehaviour.naturalStrong = null;
                    characterBehaviour.currentAttackComp = null;
                    actor.activable_frame = true;
                }
                else
                    actor.activable_frame = true;

                Destroy(gameObject);
            }            
        }   
    }

    /// <summary>
    /// Requires currentGrabBox to have been set by Activate, because its gameObject is destroyed
    /// here.
    /// </summary>
    public void ForceRecovery()
    {
        frameCount = (int)recovery.x;
        Destroy(currentGrabBox.gameObject);
        Recover();
    }

    public void StartAttack() 
    {
        StartUp();
        actor.activable_frame = false;
    }

    void StartUp()
    {
        int startupLag = (int)startUp.y - (int)startUp.x;

        actor.startupLag = startupLag;

        attacking = true;
    }

    void Activate(Vector2 active, GameObject grabbox) 
    {
        // Inclusive count: active (5, 8) gives 4 frames, which is also the box's countdown.
        int activeFrames = (int)active.y - (int)active.x + 1;

        actor.activeFrames = activeFrames;
        
        GrabBox grab = grabbox.GetComponent<GrabBox>();
        grab.durationFrames = activeFrames;

        grabbox.SetActive(true);

        currentGrabBox = grab;
    }

    void Recover() 
    {
        // Inclusive count: recovery (9, 20) reports 12 frames of recovery lag.
        int recoveryLag = (int)recovery.y - (int)recovery.x + 1;

        actor.recoveryLag = recoveryLag;
    }
}
