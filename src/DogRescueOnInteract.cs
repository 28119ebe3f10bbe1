/*
 * Runs a trigger zone where one player at a time can free a held dog by tapping Confirm. Entering
 * the zone claims it for that player if interactiblePlayerIndex matches their id or is -1, and
 * after interactDelay the objects tied to interacting swap state. A Confirm tap then swaps the
 * main object sets, makes dogContainer vulnerable and points the move and attack controllers at
 * the player's character behaviour. Leaving the zone undoes the interacting swap and frees the
 * claim, and disabling the component frees it too.
 */
using Rewired;
using UnityEngine;

public class DogRescueOnInteract : MonoBehaviour
{
    public Actor dogContainer;
    public OnEnableMoveActorController moveActorController;
    public OnEnableCallCharacterAttack callCharacterAttack;

    [Header("Things to activate")]
    public GameObject[] stuffToActivate;

    [Header("Things to deactivate")]
    public GameObject[] stuffToDeactivate;

    [Header("Things to interact with")]
    public GameObject[] stuffToActivateWhileInteracting;
    public GameObject[] stuffToDeactivateWhileInteracting;

    public float interactDelay = 0.5f;
    public bool interactingWith;
    public float interactCooldown;

    public bool deactivateTriggerOnInteract;

    /// <summary>
    /// Both counters tick down only while above zero. interactDelayCount is set to -1 once the
    /// delayed swap has run or the player leaves, which keeps the swap from firing again.
    /// </summary>
    float interactDelayCount;
    float interactCooldownCount;

    bool interact;

    public int interactiblePlayerIndex;

    public Player player { get; set; }

    bool activate;

    private void Update()
    {
        if(interactCooldownCount > 0)
        {
            interactCooldownCount -= Time.deltaTime;
        }

        if(interactDelayCount > 0)
        {
            interactDelayCount -= Time.deltaTime;
        }

        if(interactingWith)
        {
            // Fires on the first frame the delay reaches zero or below, and the -1 set afterwards
            // keeps it from repeating. Example: with interactDelay 0.5 the swap happens about half
            // a second after entering.
            if (interactDelayCount <= 0 && interactDelayCount > -1)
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

            activate = false;
            // With one player the shared buffer is read; otherwise entry 0 of the claiming
            // player's own buffer is read.
            if(InputBuffer.instance.numPlayers == 1)
            {
                if(InputBuffer.instance.buffer[0].tapButtons.Contains(CommandButtons.Confirm))
                {
                    activate = true;
                }
            }
            else
            {
                if (InputBuffer.instance.buffers[player.playerInput.playerId][0].tapButtons.Contains(CommandButtons.Confirm))
                {
                    activate = true;
                }
            }
            if (activate)
            {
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

                // The dog becomes vulnerable, and the move and attack controllers take the
                // claiming player's character behaviour. The move controller's GameObject is
                // switched on only after its field is set.
                dogContainer.invulnerable = false;
                moveActorController.characterBehaviour = player.characterBehaviour;
                moveActorController.gameObject.SetActive(true);
                callCharacterAttack.characterBehaviour = player.characterBehaviour;

                // Last, because disabling runs OnDisable at once, which drops player.
                if (deactivateTriggerOnInteract)
                {
                    GetComponent<BoxCollider>().enabled = false;
                    enabled = false;
                }
            }

            interactCooldown = interactCooldownCount;
        }
    }

    public void Interact()
    {
        interact = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        Player player = other.GetComponent<Player>();
        if (player != null)
        {
            // A second player entering while the zone is claimed is ignored.
            if (this.player != null) return;

            if (player.playerInput.playerId == interactiblePlayerIndex || interactiblePlayerIndex == -1)
            {
                interactDelayCount = interactDelay;

                interactingWith = true;

                this.player = player;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Player player = other.GetComponent<Player>();
        if (player != null)
        {
            // The exit of a player other than the claimant is ignored. With no claimant, any
            // player's exit runs the reset.
            if (this.player != null && this.player != player) return;

            interactDelayCount = -1;
            interactingWith = false;

            for (int i = 0; i < stuffToActivateWhileInteracting.Length; i++)
            {
                if (stuffToActivateWhileInteracting[i] != null)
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

            this.player = null;
        }
    }

    /// <summary>
    /// Clearing the claim here means a re-enabled zone needs a fresh trigger entry before Confirm
    /// is read.
    /// </summary>
    private void OnDisable()
    {
        player = null;
        interactingWith = false;
    }
}
