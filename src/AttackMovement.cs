/*
 * Moves an attacker through a scripted, frame-counted path while an attack is active. FixedUpdate
 * counts physics steps, and for each FrameByFrameAtkMovement entry whose window has opened it does
 * three things: it applies a one-off jump, it eases x motion through ActorCharacterBehaviour, and
 * it writes z motion straight onto the Actor's transform. All entries share one frame counter, one
 * captured origin and one previous-position pair. A trigger contact can confirm a follow-up
 * through Attack.ForceAttack. A hit, a missed confirmation or a state change halts movement until
 * OnEnable resets the run and, for pooled attacks, restores the amounts Awake saved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackMovement : MonoBehaviour
{
    public Attack attack;
    public Actor actor { get; set; }
    public ActorCharacterBehaviour characterBehaviour { get; set; }

    [Tooltip("No frame overlaping please, it will cause undesired effects")]
    public FrameByFrameAtkMovement[] frameMovement;
    /// <summary>
    /// Copy of each entry's x, y and z amounts taken in Awake. It is only created for pooled
    /// attacks or when no Attack is found, and OnEnable only reads it in the pooled case.
    /// </summary>
    FrameByFrameAtkMovement[] originalMovement;
    public bool stopOnHit;
    /// <summary>
    /// Once set, every later FixedUpdate returns right after counting the frame, so no entry moves
    /// again until OnEnable clears it.
    /// </summary>
    bool halt;
    bool contact;

    int frameCounter;
    float originalX;
    float originalZ;
    /// <summary>
    /// -99999 marks that no horizontal sample exists yet, so the first step's distance is measured
    /// from originalX instead.
    /// </summary>
    float prevX = -99999f;
    float prevZ;

    void Awake()
    {
        if (attack == null)
        {
            attack = GetComponent<Attack>();
        }
        if (attack != null)
        {
            if (attack.canBePooled)
            {
                //gauardo los valores de la velocidad cuando se activa por seguridad

                originalMovement = new FrameByFrameAtkMovement[frameMovement.Length];
                // Only the amounts are kept. Frame windows, ease and confirmContact are not
                // copied.
                for (int i = 0; i < frameMovement.Length; i++)
                {
                    originalMovement[i] = new FrameByFrameAtkMovement();
                    originalMovement[i].xMovement = frameMovement[i].xMovement;
                    originalMovement[i].yForce = frameMovement[i].yForce;
                    originalMovement[i].zMovement = frameMovement[i].zMovement;
                }
            }
        }
        else
        {
            //gauardo los valores de la velocidad cuando se activa por seguridad

            originalMovement = new FrameByFrameAtkMovement[frameMovement.Length];
            for (int i = 0; i < frameMovement.Length; i++)
            {
                originalMovement[i] = new FrameByFrameAtkMovement();
                originalMovement[i].xMovement = frameMovement[i].xMovement;
                originalMovement[i].yForce = frameMovement[i].yForce;
                originalMovement[i].zMovement = frameMovement[i].zMovement;
            }
        }
    }

    void OnEnable()
    {
        actor = GetComponentInParent<Actor>();
        characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();
        frameCounter = 0;
        halt = false;
        contact = false;
        prevX = -99999f;
        prevZ = 0f;
        // The restore matters because FixedUpdate negates xMovement in place for a left-facing
        // actor. Without it, a reused object facing left on two uses would flip the sign back and
        // move right the second time.
        if (attack != null && attack.canBePooled)
        {
            //retorno los valores de velocidad para que se mantengan aunque se haga pooling
            for (int i = 0; i < frameMovement.Length; i++)
            {
                frameMovement[i].xDone = frameMovement[i].yDone = frameMovement[i].zDone = false;
                frameMovement[i].xMovement = originalMovement[i].xMovement;
                frameMovement[i].yForce = originalMovement[i].yForce;
                frameMovement[i].zMovement = originalMovement[i].zMovement;
            }
        }
    }


    public void ChangeSpeed(float speed)
    {
        for (int i = 0; i < frameMovement.Length; i++)
        {
            // Divides each window by the speed and rounds up. At speed 2, frameStart 5 and
            // frameEnd 12 become 3 and 6; at speed 0.5 they become 10 and 24. Results are written
            // back, so repeated calls compound.
            frameMovement[i].frameStart = (int)Mathf.Ceil(frameMovement[i].frameStart / speed);
            frameMovement[i].frameEnd = (int)Mathf.Ceil(frameMovement[i].frameEnd / speed);
        }
    }


    /// <summary>
    /// Waits for the next physics step to finish, so the confirmed follow-up starts one step later
    /// rather than inside the current FixedUpdate.
    /// </summary>
    IEnumerator WaitOneFrame()
    {
        yield return new WaitForFixedUpdate();
        attack.ForceAttack();
    }


    void FixedUpdate()
    {
        // The counter does not advance during any pause, so pauses stretch the movement instead of
        // skipping frames.
        if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause())
        {
            return;
        }
        if (actor == null)
        {
            actor = GetComponentInParent<Actor>();
        }
        if (characterBehaviour == null)
        {
            characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();
        }
        // Counted before the halt check, so frames keep counting after movement has ended.
        frameCounter++;
        if (halt)
        {
            return;
        }
        if (stopOnHit && attack.hitSuccess)
        {
            attack.ForceRecovery();
            halt = true;
            return;
        }
        if (actor.currentState != Global.ActorStates.state_normal && actor.currentState != Global.ActorStates.state_aerial && actor.currentState != Global.ActorStates.state_grabbing)
        {
            halt = true;
            return;
        }
        for (int i = 0; i < frameMovement.Length; i++)
        {
            if (frameCounter >= frameMovement[i].frameStart)
            {
                if (frameMovement[i].confirmContact)
                {
                    // If a confirming entry finishes its x and y parts without contact, the attack
                    // goes to recovery and movement halts. If contact happened, the follow-up is
                    // scheduled once and x and y end early, while z keeps going.
                    if (frameMovement[i].xDone && frameMovement[i].yDone && !contact)
                    {
                        attack.ForceRecovery();
                        halt = true;
                        return;
                    }
                    else if (contact)
                    {
                        StartCoroutine(WaitOneFrame());
                        frameMovement[i].confirmContact = false;
                        frameMovement[i].yDone = true;
                        frameMovement[i].xDone = true;
                    }
                }
            }
            if (frameCounter >= frameMovement[i].frameStart)
            {
                if (!frameMovement[i].xDone || !frameMovement[i].yDone || !frameMovement[i].zDone)
                {
                    // The counter is already 1 on the first step, so Max with 1 lets an entry with
                    // frameStart 0 capture its origin on frame 1 instead of never.
                    if (frameCounter == Mathf.Max(frameMovement[i].frameStart, 1))
                    {
                        originalX = actor.transform.position.x;
                        originalZ = actor.transform.position.z;
                        prevZ = originalZ;
                        // Mirrors the x amount for a left-facing actor and seeds prevX with the
                        // real position. For a right-facing actor, prevX keeps its previous value,
                        // which is the sentinel on a fresh run.
                        if (characterBehaviour.facingLeft)
                        {
                            frameMovement[i].xMovement = -frameMovement[i].xMovement;
                            prevX = actor.transform.position.x;
                        }
                    }
                    // The jump is applied once at the start. While the actor is rooted it is held
                    // back and retried each step until the window ends.
                    if (!actor.status_rooted)
                    {
                        if (!frameMovement[i].yDone)
                        {
                            if (frameMovement[i].yForce != 0)
                            {
                                characterBehaviour.Jump(frameMovement[i].yForce);
                            }
                            frameMovement[i].yDone = true;
                        }
                    }
                    // Elapsed fraction of the window. With frameStart 3, frameEnd 7 and frame 5,
                    // this gives (5 - 3) / (7 - 3) = 0.5, which the entry's ease then reshapes. It
                    // is 0 on the start frame and 1 at frameEnd.
                    float percentage = (frameCounter - (float)frameMovement[i].frameStart) / ((float)frameMovement[i].frameEnd - (float)frameMovement[i].frameStart);
                    percentage = Easing.Ease(percentage, frameMovement[i].ease);

                    if (frameMovement[i].xMovement != 0)
                    {
                        if (!frameMovement[i].xDone)
                        {
                            // Eased target. For example, originalX 10, xMovement 4 and an eased
                            // fraction of 0.25 give 11; with prevX at 10, the step below calls
                            // MoveRight with diffX 1.
                            float newPositionX = Mathf.Lerp(originalX, originalX + frameMovement[i].xMovement, percentage);

                            float diffX = 0f;
                            if (prevX == -99999f)
                            {
                                if (newPositionX < originalX)
                                {
                                    diffX = originalX - newPositionX;
                                }
                                else
                                {
                                    diffX = newPositionX - originalX;
                                }
                            }
                            else
                            {
                                if (newPositionX < prevX)
                                {
                                    diffX = prevX - newPositionX;
                                }
                                else
                                {
                                    diffX = newPositionX - prevX;
                                }
                            }

                            // Motion goes through MoveLeft and MoveRight by distance rather than
                            // setting the position, so the character controller can refuse it.
                            // Direction is judged against the last target, not the actual
                            // position.
                            if (characterBehaviour.canMoveLeft && newPositionX < prevX)
                            {
                                characterBehaviour.MoveLeft(diffX);
                            }
                            else if (characterBehaviour.canMoveRight && newPositionX > prevX)
                            {
                                characterBehaviour.MoveRight(diffX);
                            }

                            // If the controller reports the wanted direction as blocked, the x
                            // part ends for good rather than resuming later.
                            if (characterBehaviour.canMoveLeft == false && newPositionX < prevX)
                            {
                                frameMovement[i].xDone = true;
                            }
                            if (characterBehaviour.canMoveRight == false && newPositionX > prevX)
                            {
                                frameMovement[i].xDone = true;
                            }
                            // Stores the target, not where the actor ended up, so distance lost to
                            // blocking is not made up on later steps.
                            prevX = newPositionX;
                        }
                    }

                    if (frameMovement[i].zMovement != 0)
                    {
                        if (!frameMovement[i].zDone)
                        {
                            float newPositionZ = Mathf.Lerp(originalZ, originalZ + frameMovement[i].zMovement, percentage);
                            // z motion writes the transform directly. Decreasing z is gated by
                            // canMoveLeft and increasing z by canMoveRight, and a blocked
                            // direction ends the z part.
                            if (characterBehaviour.canMoveLeft && newPositionZ < prevZ)
                            {
                                actor.transform.position = new Vector3(actor.transform.position.x, actor.transform.position.y, newPositionZ);
                            }
                            else if (characterBehaviour.canMoveRight && newPositionZ > prevZ)
                            {
                                actor.transform.position = new Vector3(actor.transform.position.x, actor.transform.position.y, newPositionZ);
                            }

                            if (characterBehaviour.canMoveLeft == false && newPositionZ < prevZ)
                            {
                                frameMovement[i].zDone = true;
                            }
                            if (characterBehaviour.canMoveRight == false && newPositionZ > prevZ)
                            {
                                frameMovement[i].zDone = true;
                            }
                            prevZ = newPositionZ;
                        }
                    }

                    // At or past frameEnd, every part is marked done, including a jump still held
                    // back by rooting.
                    if (frameCounter >= frameMovement[i].frameEnd)
                    {
                        frameMovement[i].xDone = true;
                        frameMovement[i].yDone = true;
                        frameMovement[i].zDone = true;
                    }
                }
            }
        }
    }



    /// <summary>
    /// Jumps the counter to a frame. Entries starting strictly before it are marked done and never
    /// move, while later entries still run.
    /// </summary>
    public void SetFrame(int frame)
    {
        frameCounter = frame;
        for (int i = 0; i < frameMovement.Length; i++)
        {
            if (frameMovement[i].frameStart < frameCounter)
            {
                frameMovement[i].xDone = true;
                frameMovement[i].yDone = true;
                frameMovement[i].zDone = true;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // This local shadows the field: it is the other collider's actor, compared against
        // this.actor, the attacker.
        Actor actor = other.GetComponentInParent<Actor>();
        if (actor != null && this.actor != null)
        {
            // Contact counts for a different faction, or for a Neutral target even if it shares
            // the attacker's faction.
            if (actor.faction != this.actor.faction || actor.faction == Global.Factions.Neutral)
            {
                contact = true;
            }
        }
    }

    private void OnDisable()
    {
        frameCounter = 0;
        actor = null;
        characterBehaviour = null;
    }
}

[System.Serializable]
public class FrameByFrameAtkMovement
{
    [Tooltip("Applied as transition")]
    public float xMovement;
    [Tooltip("Applied as jumping force on the frame start")]
    public float yForce;
    [Tooltip("Applied as transition")]
    public float zMovement;
    /// <summary>
    /// Runtime progress flags. As auto-properties, Unity does not serialize them, so they start
    /// false.
    /// </summary>
    public bool xDone { get; set; }
    public bool yDone { get; set; }
    public bool zDone { get; set; }
    [Tooltip("First frame of movement")]
    public int frameStart;
    [Tooltip("Last frame of transition")]
    public int frameEnd;
    [Tooltip("X Transition ease")]
    public EaseTransition ease;
    [Tooltip("Must add a trigger in the GameObject and the apropiate collision layer")]
    public bool confirmContact;
}
