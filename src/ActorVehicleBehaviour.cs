/*
 * Drives a vehicle actor along the x axis every unpaused frame in whichever direction it faces,
 * until its child Hitbox object becomes inactive, which marks it as crashed. Once crashed, Update
 * stops moving it and counts time, and after blowUpTime seconds it starts a coroutine chain. That
 * chain zeroes speed, releases the MiniWaveContent, spawns the explosion effect from EffectsPool
 * and destroys the object. Start caches sibling and child components, copies the actor's faction
 * onto the hurtbox and hitbox, and derives the starting lane from the z position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class ActorVehicleBehaviour : MonoBehaviour
{
    public GameObject sprite; //Sprite Renderer of the actor
    public GameObject explosionEffect;

    [Header("Movement")]
    public float speed;
    /// <summary>
    /// Effective speed is speed * (1 + this); for example, speed 4 and multiplier 0.5 give 6 units
    /// per second.
    /// </summary>
    public float additinalMovementSpeedMultiplier;
    public bool facingLeft;   //Boolean value to know if the sprite renderer is facing left
    public bool facingRight;   //Boolean value to know if the sprite renderer is facing right

    public Actor actor { get; set; } //:Actor CharModel component

    public AnimationHandler animationHandler { get; set; }
    public MiniWaveContent vehicleContent { get; set; }


    /// <summary>
    /// Keeps this default of 2 when no LevelLaneCoords instance exists at Start.
    /// </summary>
    public int currentLane = 2;

    public bool canMoveLeft { get; set; }
    public bool canMoveRight { get; set; }
    public bool canMoveUp { get; set; }


    public bool movingLeft { get; set; }
    public bool movingRight { get; set; }

    private float blowUpTimeCounter = 0f;

    /// <summary>
    /// Seconds between crashing and blowing up; the counter only advances on unpaused frames.
    /// </summary>
    public float blowUpTime = 2f;
    private float prevXPos;
    private Rigidbody rigidBody;
    private Hurtbox hurtbox;
     private Hitbox hitbox;
    

    private bool crashed;
    private bool blownUp;

    // Start is called before the first frame update
    void Start()
    {
        actor = GetComponent<Actor>();
        rigidBody = GetComponent<Rigidbody>();
        animationHandler = GetComponent<AnimationHandler>();
        vehicleContent = GetComponent<MiniWaveContent>();
        // The hurtbox and hitbox must exist in children, since Start writes their faction and
        // Update reads the hitbox every frame.
        hurtbox = GetComponentInChildren<Hurtbox>();
        hitbox = GetComponentInChildren<Hitbox>();

        canMoveLeft = true;
        canMoveRight = true;
        canMoveUp = true;

        hurtbox.faction = actor.faction;
        hitbox.faction = actor.faction;

        if (LevelLaneCoords.instance != null)
        {
            currentLane = LevelLaneCoords.instance.CheckWhatLane(transform.position.z);
        }
    }

    public void SetLane(int lane)
    {
        currentLane = lane;
        // Looks up laneCoords by index, so it needs LevelLaneCoords.instance and a valid lane; x
        // and y are kept.
        transform.position = new Vector3(transform.position.x, transform.position.y, LevelLaneCoords.instance.laneCoords[lane]);
    }

        // Update is called once per frame
        void Update()
    {
        // While paused, neither movement nor the blow-up timer advances.
        if (GeneralGameController.instance.IsPaused())
            return;


        if (!crashed)
        {
            GoForward();
        }
        else
        {
            blowUpTimeCounter += Time.deltaTime;

            // blownUp makes sure the BlowUp coroutine is started only once.
            if (blowUpTimeCounter > blowUpTime && !blownUp)
            {
                blownUp = true;
                StartCoroutine(BlowUp());
               
            }
        }

        // Crash detection runs after movement, so the vehicle still moves on the frame the hitbox
        // goes inactive.
        if (!hitbox.gameObject.activeInHierarchy && !crashed)
        {
            crashed = true;
        }

    }

    /// <summary>
    /// Returns false only when already facing left; it returns true even if activable_frame is
    /// false and nothing changed.
    /// </summary>
    public bool FaceLeft()
    {
        if(facingLeft)
        {
            return false;
        }

        if(actor.activable_frame)
        {
            if (sprite != null)
            {
                sprite.transform.localScale = new Vector3(-1.0f, 1, 1);
            }

            facingLeft = true;
            facingRight = false;
        }

        return true;
    }


    /// <summary>
    /// Unlike FaceLeft, this ignores actor.activable_frame.
    /// </summary>
    public void ForceFaceLeft()
    {
        if (sprite != null)
        {
            sprite.transform.localScale = new Vector3(-1.0f, 1, 1);
        }

        facingLeft = true;
        facingRight = false;
    }

  

    public void GoLeft(float deltaTime)
    {
        if (canMoveLeft && actor.activable_frame)
        {
            // Moves left by effective speed times deltaTime; for example, speed 4, multiplier 0.5
            // and deltaTime 0.02 give 0.12 units.
            transform.position = new Vector3(transform.position.x - (speed + speed * additinalMovementSpeedMultiplier) * deltaTime, transform.position.y, transform.position.z);
            if (sprite != null)
            {
                sprite.transform.localScale = new Vector3(-1.0f, 1, 1);
            }

            facingLeft = true;
            facingRight = false;

            if (animationHandler != null)
            {
                animationHandler.PlayRun();
            }
            

        }
    }

    /// <summary>
    /// Mirrors FaceLeft: false only when already facing right.
    /// </summary>
    public bool FaceRight()
    {
        if (facingRight)
        {
            return false;
        }
        if (actor.activable_frame)
        {
            if (sprite != null)
            {
                sprite.transform.localScale = new Vector3(1.0f, 1, 1);
            }
            facingLeft = false;
            facingRight = true;
        }

        return true;
    }


    public void ForceFaceRight()
    {
       if (sprite != null)
       {
           sprite.transform.localScale = new Vector3(1.0f, 1, 1);
       }
       facingLeft = false;
       facingRight = true;

    }

    public void GoRight(float deltaTime)
    {
        if (canMoveRight && actor.activable_frame)
        {
            transform.position = new Vector3(transform.position.x + (speed + speed * additinalMovementSpeedMultiplier) * deltaTime, transform.position.y, transform.position.z);
            if (sprite != null)
            {
                sprite.transform.localScale = new Vector3(1.0f, 1, 1);
            }

            facingLeft = false;
            facingRight = true;

            if (animationHandler != null)
            {
                animationHandler.PlayRun();
            }

        }
    }

    /// <summary>
    /// Face the actor to specific direction
    /// </summary>
    /// <param name="left">Suply true to face left</param>
    /// <param name="right">Suply true to face right</param>
    private void FaceDirection(bool left = false, bool right = false)
    {
        // If both flags are true, the later FaceRight call wins when activable_frame is set.
        if (left)
        {
            FaceLeft();
        }

        if (right)
        {
            FaceRight();
        }
    }



    /// <summary>
    /// Moves the actor forward without asking from which way are they.
    /// Its useful for special bosses or vehicles
    /// </summary>
    public void GoForward()
    {
        // Only facingLeft is checked, so a vehicle with neither facing flag set drives right.
        if (facingLeft) //Si mira a la izquierda
        {
            GoLeft(Time.deltaTime);
        }
        else
        {
            GoRight(Time.deltaTime);
        }
    }


    IEnumerator BlowUp()
    {

        // Zeroing speed makes any later GoLeft or GoRight call move nothing.
        speed = 0f;
       
        // The content is released only at the end of the current frame.
        yield return new WaitForEndOfFrame();

        if (vehicleContent != null)
            vehicleContent.ReleaseContent();
        StartCoroutine(ActuallyBlowUp());

    }

    IEnumerator ActuallyBlowUp()
    {
        // Two end-of-frame waits come after the release before the effect and destruction.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        if (explosionEffect != null)
        {
            // The effect is requested from the pool by its prefab; the returned value is not kept.
            EffectsPool.instance.GetEffect(explosionEffect);
        }

        // Destroying the GameObject also ends this component and its running coroutines.
        Destroy(this.gameObject);
    }

   
}
