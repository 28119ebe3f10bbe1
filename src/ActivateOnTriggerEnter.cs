/*
 * Reacts to any collider entering this trigger, with no filter on what entered: it activates one
 * list, deactivates the other, then may switch itself off so later entries are ignored while it
 * stays inactive.
 */
using UnityEngine;

public class ActivateOnTriggerEnter : MonoBehaviour
{
    [Header("Things to activate")]
    public GameObject[] stuffToActivate;

    [Header("Things to deactivate")]
    public GameObject[] stuffToDeactivate;

    public bool deactivateThisOnTrigger = true;

    private void OnTriggerEnter(Collider other)
    {
        for (int i = 0; i < stuffToActivate.Length; i++)
        {
            if (stuffToActivate[i] != null)
            {
                stuffToActivate[i].SetActive(true);
            }
        }

        // Runs after activation, so an object listed in both arrays ends up inactive.
        for (int i = 0; i < stuffToDeactivate.Length; i++)
        {
            if (stuffToDeactivate[i] != null)
            {
                stuffToDeactivate[i].SetActive(false);
            }
        }

        if (deactivateThisOnTrigger)
        {
            gameObject.SetActive(false);
        }
    }
}
