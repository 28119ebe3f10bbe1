/*
 * Runs a dog's idle behaviour as a small state machine over clips borrowed from AnimationHandler.
 * Each public action method picks a transition clip from the current state, then sets the new
 * state and restarts the frame counter. When autonomous, Update fires a random action after a
 * random wait counted in frames. Separately, once per finished animation cycle, Update moves the
 * state to a follow-up and can turn the dog toward the player. Everything halts while the player's
 * actor has no HP left.
 */
using UnityEngine;
using UnityEngine.UI;
public class DogActor : MonoBehaviour
{
    public DogRace race;
    private AnimationHandler animationHandler;
    private Player player;
    private DogStates currentState;
    /// <summary>
    /// State left by the last action or follow-up, and none until the first action runs; the action
    /// methods pick their clip from it and Update picks the follow-up from it.
    /// </summary>
    private enum DogStates { none, attention, bark, confirm, rest, standBy, standUp, sit, aerial };

    public Actor actor { get; set; }
    public ActorCharacterBehaviour characterBehaviour { get; set; }

    public bool autonomous;
    public bool facePlayer;

    /// <summary>
    /// Wait between autonomous actions, counted in Update calls. The integer Random.Range excludes
    /// its upper bound, so each wait is 100 to 399 frames, about 1.7 to 6.7 seconds at 60 frames
    /// per second.
    /// </summary>
    private Vector2Int frameRange = new Vector2Int(100, 400);
    private int randomFrame;
    /// <summary>
    /// Edge flag, so a finished cycle is handled once even if oneCycle stays true over several
    /// frames. It clears on the first frame oneCycle is false.
    /// </summary>
    private bool newCycle;
    /// <summary>
    /// Update calls since the last action. Every action method zeroes it, so an action called from
    /// outside also restarts the autonomous wait.
    /// </summary>
    private int frameCounter;
    private void Awake()
    {
        this.actor = base.GetComponent<Actor>();
        this.characterBehaviour = base.GetComponent<ActorCharacterBehaviour>();
        this.animationHandler = base.GetComponent<AnimationHandler>();

        randomFrame = Random.Range(frameRange.x, frameRange.y);
    }
    private void Start()
    {
        // If Player.instance is still null here, the HP check in Update is skipped and the dog
        // keeps acting.
        this.player = Player.instance;
    }

    private void Update()
    {
        // Returning here also skips the cycle handling below, so state and facing freeze while the
        // player is at zero or negative HP.
        if (this.player != null && this.player.actor.HP <= 0)
            return;

        if (autonomous)
        {
            frameCounter++;
            if (frameCounter >= randomFrame)
            {
                frameCounter = 0;
                // A fresh wait is drawn before the action runs; the roll below is an integer from
                // 0 to 5, each equally likely.
                randomFrame = Random.Range(frameRange.x, frameRange.y);
                switch (Random.Range(0, 6))
                {
                    case 0:
                        Idle();
                        break;
                    case 1:
                        Rest();
                        break;
                    case 2:
                        StandUp();
                        break;
                    case 3:
                        Sit();
                        break;
                    case 4:
                        StandBy();
                        break;
                    case 5:
                        Bark();
                        break;
                    case 6:
                        Confirm();
                        break;
                }
            }
        }

        // Only the first frame on which oneCycle is true triggers the follow-up; the else branch
        // re-arms the flag for the next cycle.
        if (this.animationHandler.oneCycle && !this.newCycle)
        {
            this.newCycle = true;
            // Follow-ups only change the state and play no clip, and the next action picks its
            // clip from that state. For example, Sit from standBy plays Knockedback_Down and sets
            // sit. After that cycle the state becomes rest, so a later Idle plays Knockedback_Up.
            switch (this.currentState)
            {
                case DogStates.attention:
                    this.currentState = DogStates.standBy;
                    break;
                case DogStates.bark:
                    this.currentState = DogStates.standBy;
                    break;
                case DogStates.confirm:
                    this.currentState = DogStates.attention;
                    break;
                case DogStates.rest:
                    this.currentState = DogStates.rest;
                    break;
                case DogStates.standBy:
                    this.currentState = DogStates.standBy;
                    break;
                case DogStates.standUp:
                    this.currentState = DogStates.standBy;
                    break;
                case DogStates.sit:
                    this.currentState = DogStates.rest;
                    break;
                case DogStates.none:
                    break;
            }
            // Compares x only; when the dog is level with or to the right of the player, it faces
            // left.
            if (facePlayer)
            {
                if (Player.instance != null)
                {
                    if (this.transform.position.x < Player.instance.transform.position.x)
                        characterBehaviour.FaceRight();
                    else
                        characterBehaviour.FaceLeft();
                }
            }

        }
        else
            this.newCycle = false;
    }

    /// <summary>
    /// A clip plays only from none, rest, standBy or standUp. From sit, aerial, attention, bark or
    /// confirm no clip starts, but the state still becomes attention.
    /// </summary>
    public void Idle()
    {
        switch (this.currentState)
        {
            case DogStates.none:
                this.animationHandler.PlayIdle();
                break;
            case DogStates.rest:
                this.animationHandler.PlayKnockedback_Up();
                break;
            case DogStates.standBy:
                this.animationHandler.PlayIdle();
                break;
            case DogStates.standUp:
                this.animationHandler.PlayIdle();
                break;
            case DogStates.sit:
                break;
            case DogStates.aerial:
                break;
        }
        frameCounter = 0;
        this.currentState = DogStates.attention;
    }
    /// <summary>
    /// From rest, standUp, bark or confirm no clip starts; the state becomes rest either way.
    /// </summary>
    public void Rest()
    {
        switch (this.currentState)
        {
            case DogStates.none:
                this.animationHandler.PlayGrounded();
                break;
            case DogStates.attention:
                this.animationHandler.PlayKnockedback_Down();
                break;
            case DogStates.standBy:
                this.animationHandler.PlayKnockedback_Down();
                break;
            case DogStates.sit:
                this.animationHandler.PlayGrounded();
                break;
            case DogStates.aerial:
                break;
        }
        frameCounter = 0;
        this.currentState = DogStates.rest;
    }
    /// <summary>
    /// Only none, rest and sit play the getting-up clip; from a standing state only the state
    /// changes.
    /// </summary>
    public void StandUp()
    {
        switch (this.currentState)
        {
            case DogStates.none:
                this.animationHandler.PlayKnockedback_Up();
                break;
            case DogStates.rest:
                this.animationHandler.PlayKnockedback_Up();
                break;
            case DogStates.sit:
                this.animationHandler.PlayKnockedback_Up();
                break;
            case DogStates.aerial:
                break;
        }
        frameCounter = 0;
        this.currentState = DogStates.standUp;
    }
    public void Sit()
    {
        switch (this.currentState)
        {
            case DogStates.none:
                this.animationHandler.PlayKnockedback_Down();
                break;
            case DogStates.attention:
                this.animationHandler.PlayKnockedback_Down();
                break;
            case DogStates.standBy:
                this.animationHandler.PlayKnockedback_Down();
                break;
            case DogStates.standUp:
                break;
            case DogStates.sit:
                break;
            case DogStates.aerial:
                break;
        }
        frameCounter = 0;
        this.currentState = DogStates.sit;
    }
    /// <summary>
    /// From rest the getting-up clip plays in place of Block; from sit and aerial nothing plays.
    /// </summary>
    public void StandBy()
    {
        switch (this.currentState)
        {
            case DogStates.none:
                this.animationHandler.PlayBlock();
                break;
            case DogStates.attention:
                this.animationHandler.PlayBlock();
                break;
            case DogStates.bark:
                this.animationHandler.PlayBlock();
                break;
            case DogStates.confirm:
                this.animationHandler.PlayBlock();
                break;
            case DogStates.rest:
                this.animationHandler.PlayKnockedback_Up();
                break;
            case DogStates.standBy:
                this.animationHandler.PlayBlock();
                break;
            case DogStates.standUp:
                this.animationHandler.PlayBlock();
                break;
            case DogStates.sit:
                break;
            case DogStates.aerial:
                break;
        }
        frameCounter = 0;
        this.currentState = DogStates.standBy;
    }
    /// <summary>
    /// The GetHit clip serves as the bark. A resting dog plays the getting-up clip instead, and
    /// sit, bark, confirm and aerial play nothing.
    /// </summary>
    public void Bark()
    {
        switch (this.currentState)
        {
            case DogStates.none:
                this.animationHandler.PlayGetHit();
                break;
            case DogStates.attention:
                this.animationHandler.PlayGetHit();
                break;
            case DogStates.rest:
                this.animationHandler.PlayKnockedback_Up();
                break;
            case DogStates.standBy:
                this.animationHandler.PlayGetHit();
                break;
            case DogStates.standUp:
                this.animationHandler.PlayGetHit();
                break;
            case DogStates.sit:
                break;
            case DogStates.aerial:
                break;
        }
        frameCounter = 0;
        this.currentState = DogStates.bark;
    }
    /// <summary>
    /// Same pattern as Bark, with the BeGrabbed clip. After its cycle Update sets attention, and
    /// after the next cycle the state becomes standBy.
    /// </summary>
    public void Confirm()
    {
        switch (this.currentState)
        {
            case DogStates.none:
                this.animationHandler.PlayBeGrabbed();
                break;
            case DogStates.attention:
                this.animationHandler.PlayBeGrabbed();
                break;
            case DogStates.rest:
                this.animationHandler.PlayKnockedback_Up();
                break;
            case DogStates.standBy:
                this.animationHandler.PlayBeGrabbed();
                break;
            case DogStates.standUp:
                this.animationHandler.PlayBeGrabbed();
                break;
            case DogStates.sit:
                break;
            case DogStates.aerial:
                break;
        }
        frameCounter = 0;
        this.currentState = DogStates.confirm;
    }

}
