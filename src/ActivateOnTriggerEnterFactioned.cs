/*
 * Fires when an entering collider's Actor belongs to activateByFaction: it activates one list of
 * objects, deactivates another, and optionally disables itself so later entries are ignored while
 * it stays inactive.
 */
using UnityEngine;

public class ActivateOnTriggerEnterFactioned : MonoBehaviour
{
    public Global.Factions activateByFaction;

    [Header("Things to activate")]
    public GameObject[] stuffToActivate;

    [Header("Things to deactivate")]
    public GameObject[] stuffToDeactivate;

    public bool deactivateThisOnTrigger = true;

    private void OnTriggerEnter(Collider other)
    {
        Actor actor = other.GetComponent<Actor>();
        // Colliders without an Actor, and Actors of any other faction, leave everything unchanged.
        if (actor != null && actor.faction == activateByFaction)
        {
            for (int i = 0; i < stuffToActivate.Length; i++)
            {
                stuffToActivate[i].SetActive(true);
            }

            for (int i = 0; i < stuffToDeactivate.Length; i++)
            {
                stuffToDeactivate[i].SetActive(false);
            }

            if (deactivateThisOnTrigger)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
