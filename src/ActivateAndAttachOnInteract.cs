/*
 * Lets a player standing in the trigger press submit, or call Interact, to switch sets of objects
 * on and off and to spawn copies of prefabs under that player. Entering starts a delay. When the
 * delay expires, the while-interacting objects are toggled once and interactDelayCount is parked
 * at -1, which marks the object as ready. Presses are then accepted whenever the cooldown has run
 * out, and leaving the trigger undoes the while-interacting toggles and clears readiness.
 */
using UnityEngine;

public class ActivateAndAttachOnInteract : MonoBehaviour
{
    /// <summary>
    /// Last player to enter, used as the parent for attached copies.
    /// </summary>
    Player interactingPlayer;

    [Header("Things to activate")]
    public GameObject[] stuffToActivate;

    public GameObject[] stuffToAttach;

    [Header("Things to deactivate")]
    public GameObject[] stuffToDeactivate;
    [Header("Things to interact with")]
    public GameObject[] stuffToActivateWhileInteracting;
    public GameObject[] stuffToDeactivateWhileInteracting;

    public float interactDelay = 0.5f;
    public bool interactingWith;
    /// <summary>
    /// Seconds after an interaction before another press is accepted.
    /// </summary>
    public float interactCooldown;
    public bool deactivateTriggerOnInteract;

    float interactDelayCount;
    float interactCooldownCount;
    bool interact;

    void Update()
    {
        if (interactCooldownCount > 0)
        {
            interactCooldownCount -= Time.deltaTime;
        }
        if (interactDelayCount > 0)
        {
            interactDelayCount -= Time.deltaTime;
        }

        if (interactingWith)
        {
            // Runs once per entry. The count falls from interactDelay past 0 to a small negative
            // value, then the -1 stops this branch; with a delay of 0 it fires on the entry frame.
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

            // A pending Interact call stays set until it is accepted, so it fires as soon as the
            // cooldown and the delay allow.
            if (InputBuffer.instance.rewiredInput.GetButtonDown("UISubmit") || interact)
            {
                // Here -1 means the entry delay has finished; while the delay is still counting,
                // presses are ignored.
                if (interactCooldownCount <= 0 && interactDelayCount == -1)
                {
                    interact = false;
                    interactCooldownCount = interactCooldown;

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
                    for (int i = 0; i < stuffToAttach.Length; i++)
                    {
                        // Each accepted interaction spawns a fresh copy under the player, so
                        // repeated presses stack copies.
                        GameObject stuff = Instantiate(stuffToAttach[i], interactingPlayer.transform);
                    }

                    // Turns off the box collider and this component so no further presses are
                    // handled.
                    if (deactivateTriggerOnInteract)
                    {
                        GetComponent<BoxCollider>().enabled = false;
                        enabled = false;
                    }
                }
            }

        }
    }

    public void Interact()
    {
        interact = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        Player interactingPlayerTemp = other.GetComponent<Player>();

        if (interactingPlayerTemp != null)
        {
            interactingPlayer = interactingPlayerTemp;
            interactDelayCount = interactDelay;
            interactingWith = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<Player>() != null)
        {
            // Resetting to -1 blocks presses; the next entry restarts the delay.
            interactDelayCount = -1;
            interactingWith = false;
            // Reverses the while-interacting toggles, even if the delay had not yet applied them.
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
        }
    }
}
