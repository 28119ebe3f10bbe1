/*
 * Fires the same switch-on, switch-off and self-disable steps only when the entering collider
 * carries the exact Actor instance assigned in triggerActor.
 */
using UnityEngine;

public class ActivateOnTriggerEnterActor : MonoBehaviour
{
    public Actor triggerActor;

    [Header("Things to activate")]
    public GameObject[] stuffToActivate;

    [Header("Things to deactivate")]
    public GameObject[] stuffToDeactivate;

    public bool deactivateThisOnTrigger = true;

    private void OnTriggerEnter(Collider other)
    {
        // GetComponent checks only the collider's own GameObject, not its parents.
        Actor actor = other.GetComponent<Actor>();
        // Matching is by reference, so another Actor never fires it, and an unassigned
        // triggerActor means nothing fires.
        if (actor != null && actor == triggerActor)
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
