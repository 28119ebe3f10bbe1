/*
 * Waits for an EventPrimer to exist, then waits for it to go away. After activationDelay seconds
 * without a primer, it swaps its object lists and destroys itself. Deactivation runs before
 * activation, so an object listed in both ends up active.
 */
using UnityEngine;

public class EventPrimerWait : MonoBehaviour
{
    public float activationDelay;
    private float activationDelayTimer;
    public GameObject[] objectsToActivate;
    public GameObject[] objectsToDeactivate;
    private bool primed;

    void Start()
    {
        activationDelayTimer = activationDelay;
    }

    void Update()
    {
        if(!primed)
        {
            if(EventPrimer.instance != null)
            {
                primed = true;
            }
        }
        else
        {
            if(EventPrimer.instance == null)
            {
                // The countdown only runs while no primer exists. It is not reset if a primer
                // reappears, so it resumes where it stopped.
                activationDelayTimer -= Time.deltaTime;
                if(activationDelayTimer > 0)
                {
                    return;
                }

                primed = false;

                for (int i = 0; i < objectsToDeactivate.Length; i++)
                {
                    objectsToDeactivate[i].SetActive(false);
                }
                for (int i = 0; i < objectsToActivate.Length; i++)
                {
                    objectsToActivate[i].SetActive(true);
                }

                Destroy(gameObject);
            }
        }
    }
}
