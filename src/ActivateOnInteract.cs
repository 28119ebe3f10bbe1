/*
 * Toggles sets of objects when the player held by the trigger taps Confirm. The first qualifying
 * player to enter is stored in player, and others are ignored until that player leaves.
 * interactiblePlayerIndex limits which player id qualifies, with -1 accepting any. After
 * interactDelay the while-interacting objects are toggled once, and leaving the trigger reverses
 * them.
 */
using UnityEngine;

public class ActivateOnInteract : MonoBehaviour
{
    [Header("Things to activate")]
    public GameObject[] stuffToActivate;
    [Header("Things to deactivate")]
    public GameObject[] stuffToDeactivate;
    [Header("Things to interact with")]
    public GameObject[] stuffToActivateWhileInteracting;
    public GameObject[] stuffToDeactivateWhileInteracting;

    Player _player;

    public float interactDelay = 0.5f;
    public bool interactingWith;
    public float interactCooldown;
    public bool deactivateTriggerOnInteract;

    float interactDelayCount;
    float interactCooldownCount;
    bool interact;
    /// <summary>
    /// Player id allowed to interact, or -1 for any player.
    /// </summary>
    public int interactiblePlayerIndex;
    bool activate;

    public Player player
    {
        get
        {
            return _player;
        }
        set
        {
            _player = value;
        }
    }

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

                // Setting -1 marks the delay as done, so this block runs once per entry.
                interactDelayCount = -1;
            }

            // Confirm is read on every frame while a player is held, without waiting for the entry
            // delay to finish.
            activate = false;
            if (InputBuffer.instance.numPlayers == 1)
            {
                // With one player the shared buffer is read; otherwise the buffer at the held
                // player's id is read.
                if (InputBuffer.instance.buffer[0].tapButtons.Contains(CommandButtons.Confirm))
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

                // Disables the box collider and this component so the object stops reacting after
                // one use.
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
        Player playerTemp = other.GetComponent<Player>();

        if (playerTemp != null)
        {
            // A second player who enters while one is already held is ignored.
            if (player != null)
            {
                return;
            }

            if (playerTemp.playerInput.playerId == interactiblePlayerIndex || interactiblePlayerIndex == -1)
            {
                interactDelayCount = interactDelay;
                interactingWith = true;
                player = playerTemp;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Player playerTemp = other.GetComponent<Player>();

        if (playerTemp != null)
        {
            // Only the held player leaving, or any player leaving when none is held, resets the
            // state.
            if (player != null && player != playerTemp)
            {
                return;
            }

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

            player = null;
        }
    }

    /// <summary>
    /// Clears the held player so a re-enabled object accepts a new one; objects toggled while
    /// interacting keep their state.
    /// </summary>
    void OnDisable()
    {
        player = null;
        interactingWith = false;
    }
}
