/*
 * Lets a living player revive the Actor this object sits under. A Player entering the trigger with
 * positive HP becomes the interacting one and starts the entry delay. Update swaps the
 * while-interacting objects once the delay ends. It then acts on a UISubmit press or an Interact
 * call when the cooldown is over, the player's actor is in an activable frame and the scrap and
 * stamina costs can be paid. In that case it spends the costs, swaps the on-interact objects and
 * spawns a revive skill on the player.
 */
using UnityEngine;
using UnityEngine.Events;

public class ReviveInteraction : MonoBehaviour
{
    private Actor reviveMeActor;
    private Player interactingPlayer;
    public float interactDelay = 0.5f;
    public int initialScrapCost;
    public int initialStaminaCost;

    [Header("Things to activate")]
    public GameObject[] stuffToActivate;
    public Skill_Revive reviveSkill;

    [Header("Things to deactivate")]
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
    // Start is called before the first frame update
    void Start()
    {
        // The actor to revive is taken from this object or its parents.
        reviveMeActor = GetComponentInParent<Actor>();
    }

    // Update is called once per frame
    void Update()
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
            // The -1 flag works as in the NPC interaction: the swap fires once when the countdown
            // reaches zero, and the cost check below only proceeds at exactly -1.
            if (interactDelayCount <= 0f && interactDelayCount > -1f)
            {
                for (int i = 0; i < stuffToDeactivateWhileInteracting.Length; i++)
                {
                    if (stuffToDeactivateWhileInteracting[i] != null)
                    {
                        stuffToDeactivateWhileInteracting[i].SetActive(false);
                    }
                }
                for (int i = 0; i < stuffToActivateWhileInteracting.Length; i++)
                {
                    if (stuffToActivateWhileInteracting[i] != null)
                    {
                        stuffToActivateWhileInteracting[i].SetActive(true);
                    }
                }
                interactDelayCount = -1;
            }
            // interactingPlayer must be set by now, since its playerId picks the Rewired player
            // whose button is read.
            if (InputBuffer.instance.playerInput[interactingPlayer.playerInput.playerId].GetButtonDown("UISubmit") || interact)
            {
                if (interactCooldownCount <= 0f && interactDelayCount == -1f && interactingPlayer.actor.activable_frame)
                {
                    if(initialScrapCost > 0)
                    {
                        // Both comparisons are strict. For example, a cost of 10 with exactly 10
                        // scrap, or 10 stamina against a cost of 10, returns without paying.
                        if(GameController.instance.GetScrap() > initialScrapCost && (initialStaminaCost <= 0 || interactingPlayer.actor.STA > initialStaminaCost))
                        {
                            GameController.instance.UseScrap(initialScrapCost);
                        }
                        else
                        {
                            return;
                        }
                        
                    }
                    if (initialStaminaCost > 0)
                    {
                        if (interactingPlayer.actor.STA > initialStaminaCost)
                        {
                            if (initialStaminaCost > 0) interactingPlayer.actor.ConsumeStamina(initialStaminaCost);
                        }
                        else
                        {
                            return;
                        }
                        
                    }


                    // Reached only after every cost has been paid. Stamina is checked before scrap
                    // is spent, so a failed stamina check leaves scrap untouched.
                    interact = false;
                    for (int i = 0; i < stuffToDeactivate.Length; i++)
                    {
                        if (stuffToDeactivate[i] != null)
                        {
                            stuffToDeactivate[i].SetActive(false);
                        }
                    }
                    for (int i = 0; i < stuffToActivate.Length; i++)
                    {
                        if (stuffToActivate[i] != null)
                        {
                            stuffToActivate[i].SetActive(true);
                        }
                    }
                    // The skill is parented to the rescuing player and given both actors and this
                    // component.
                    Instantiate(reviveSkill, interactingPlayer.transform).SetActorsInteraction(interactingPlayer.actor, reviveMeActor, this);

                    // Disabling the BoxCollider stops further trigger events and disabling this
                    // component stops Update, so the revive cannot repeat.
                    if (deactivateTriggerOnInteract)
                    {
                        this.GetComponent<BoxCollider>().enabled = false;
                        this.enabled = false;
                    }
                    interactCooldownCount = interactCooldown;
                }
            }
        }
    }
    /// <summary>
    /// Sets a flag that Update treats like a button press. It stays set until an interaction goes
    /// through, so it is retried every frame until then.
    /// </summary>
    public void Interact()
    {
        interact = true;
    }
    private void OnTriggerEnter(Collider other)
    {
        Player p = other.GetComponent<Player>();
        if (p != null)
        {
            // A downed player entering is ignored; a living one replaces any player already
            // tracked.
            if(p.actor.HP > 0f)
            {
                interactingPlayer = p;
                interactDelayCount = interactDelay;
                interactingWith = true;
            }
        }

    }

    private void OnTriggerExit(Collider other)
    {
        Player p = other.GetComponent<Player>();
        if (p != null)
        {
            // Any Player leaving resets the delay and objects, not only the tracked one, and
            // interactingPlayer itself is kept.
            interactDelayCount = -1f;
            interactingWith = false;
            for (int i = 0; i < stuffToActivateWhileInteracting.Length; i++)
            {
                if(stuffToActivateWhileInteracting[i] != null)
                {
                    stuffToActivateWhileInteracting[i].SetActive(false);
                }
            }
            for (int i = 0; i < stuffToDeactivateWhileInteracting.Length; i++)
            {
                if (stuffToDeactivateWhileInteracting[i] != null)
                {
                    stuffToDeactivateWhileInteracting[i].SetActive(true);
                }
            }
        }
    }
}
