/*
 * Runs an NPC's interaction with a nearby player through its trigger collider. Trigger callbacks
 * move the NPC between three animation states and pick one Player as the interacting one. Update
 * counts down an entry delay and swaps the while-interacting objects once it runs out. On a
 * Confirm tap from that player, it swaps the on-interact objects and starts a cooldown.
 * interactDelayCount doubles as a flag: -1 means the swap has happened or the player left, and
 * input is only accepted when it is exactly -1.
 */
using UnityEngine;
using UnityEngine.Events;

public class NpcBehaviour : MonoBehaviour
{
    private AnimationHandler animationHandler;
    public float interactDelay = 0.5f;
    public enum npcStates { myOwnBusiness, attention, talk};
    public npcStates currentState;

    [Header("Things to activate on interact")]
    public GameObject[] stuffToActivate;

    [Header("Things to deactivate on interact")]
    public GameObject[] stuffToDeactivate;

    [Header("Things to interact with")]
    public GameObject[] stuffToActivateWhileInteracting;
    public GameObject[] stuffToDeactivateWhileInteracting;
    public bool interactingWith = false;
    public float interactCooldown = 0f;
    private float interactDelayCount;
    private float interactCooldownCount;
    private bool interact;

    public bool deactivateTriggerOnInteract = false;

    private Player interactingPlayer;
    // Start is called before the first frame update
    void Start()
    {
        animationHandler = GetComponent<AnimationHandler>();
        MindMyOwnBusiness();
    }

    /// <summary>
    /// Each state method sets currentState and plays one clip on the AnimationHandler. The trigger
    /// callbacks call MindMyOwnBusinessExit and MindMyOwnBusinessEnter, while NpcTalkActivator
    /// calls TalkEnter and talkExit.
    /// </summary>
    public void MindMyOwnBusinessEnter()
    {
        currentState = npcStates.myOwnBusiness;
        animationHandler.PlayStunned();
    }

    public void MindMyOwnBusiness()
    {
        currentState = npcStates.myOwnBusiness;
        animationHandler.PlayIdle();
    }

    public void MindMyOwnBusinessExit()
    {
        currentState = npcStates.attention;
        animationHandler.PlayShocked();
    }

    public void Attention()
    {
        currentState = npcStates.attention;
        animationHandler.PlayBlock();
    }

    public void TalkEnter()
    {
        currentState = npcStates.talk;
        animationHandler.PlayRun();
    }

    public void Talk()
    {
        currentState = npcStates.talk;
        animationHandler.PlayWalk();
    }

    public void talkExit()
    {
        currentState = npcStates.attention;
        animationHandler.PlayRunAway();
    }


    /// <summary>
    /// Any collider staying inside, player or not, moves the NPC from myOwnBusiness to attention;
    /// other states are left alone.
    /// </summary>
    public void OnTriggerStay(Collider other)
    {
        if (currentState == npcStates.myOwnBusiness)
        {
            MindMyOwnBusinessExit();
        }
    }

    public void OnTriggerExit(Collider other)
    {
        // Assumes the collider's object has a parent, because the Player is looked up there rather
        // than on the collider itself.
        Player p = other.transform.parent.GetComponent<Player>();
        if (p != null)
        {
            // A different player leaving returns here, so neither the objects nor the NPC's state
            // change.
            if(interactingPlayer != p)
            {
                return;
            }
            interactDelayCount = -1f;
            interactingWith = false;
            interactingPlayer = null;
            for (int i = 0; i < stuffToActivateWhileInteracting.Length; i++)
            {
                stuffToActivateWhileInteracting[i].SetActive(false);
            }
            for (int i = 0; i < stuffToDeactivateWhileInteracting.Length; i++)
            {
                stuffToDeactivateWhileInteracting[i].SetActive(true);
            }
        }
        // Also reached for any collider that is not a player, returning the NPC to myOwnBusiness
        // through the stunned clip.
        if (currentState != npcStates.myOwnBusiness)
        {
            MindMyOwnBusinessEnter();
        }
    }
    private void Update()
    {
        if (interactCooldownCount > 0f)
        {
            interactCooldownCount -= Time.deltaTime;
        }
        if (interactDelayCount > 0f)
        {
            interactDelayCount -= Time.deltaTime;
        }
        if (interactingWith)
        {
            // Fires once: the countdown above stops at or just under zero, and setting -1
            // afterwards keeps this from repeating.
            if (interactDelayCount <= 0f && interactDelayCount > -1f)
            {
                for (int i = 0; i < stuffToDeactivateWhileInteracting.Length; i++)
                {
                    stuffToDeactivateWhileInteracting[i].SetActive(false);
                }
                for (int i = 0; i < stuffToActivateWhileInteracting.Length; i++)
                {
                    stuffToActivateWhileInteracting[i].SetActive(true);
                }
                interactDelayCount = -1;
            }
            interact = false;
            // With one player the shared buffer[0] is read; otherwise the interacting player's own
            // buffer is read, chosen by playerId.
            if (InputBuffer.instance.numPlayers == 1)
            {
                if (InputBuffer.instance.buffer[0].tapButtons.Contains(CommandButtons.Confirm) && interactCooldownCount <= 0f && interactDelayCount == -1f)
                {
                    interact = true;
                }
            }
            else
            {
                if (InputBuffer.instance.buffers[interactingPlayer.playerInput.playerId][0].tapButtons.Contains(CommandButtons.Confirm) && interactCooldownCount <= 0f && interactDelayCount == -1f)
                {
                    interact = true;
                }
            }
            if (interact)
            {
                for (int i = 0; i < stuffToDeactivate.Length; i++)
                {
                    stuffToDeactivate[i].SetActive(false);
                }
                for (int i = 0; i < stuffToActivate.Length; i++)
                {
                    stuffToActivate[i].SetActive(true);
                }
                // Disabling the BoxCollider stops further trigger events and disabling this
                // component stops Update, so the interaction cannot happen again.
                if (deactivateTriggerOnInteract)
                {
                    this.GetComponent<BoxCollider>().enabled = false;
                    this.enabled = false;
                }
                interactCooldownCount = interactCooldown;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        Player p = other.transform.parent.GetComponent<Player>();
        if (p != null)
        {
            // Only the first player to enter is tracked; others are ignored until that player
            // leaves.
            if(interactingPlayer != null)
            {
                return;
            }

            interactDelayCount = interactDelay;
            interactingWith = true;
            interactingPlayer = p;

        }

    }
}
