/*
 * Watches a list of objects until each one is destroyed or inactive in the hierarchy. It then
 * activates one list of objects, deactivates another and destroys its own object. A coroutine
 * started on each OnEnable checks every 0.1 seconds and drops entries that are already done as it
 * goes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActivateOnAllDisabled: MonoBehaviour
{
    public List<GameObject> objectsToDisable;
    public List<GameObject> objectsToActivateAfterAllDisabled;
    public List<GameObject> objectsToDeactivateAfterAllDisabled;

    void OnEnable()
    {
        StartCoroutine(CleanDisabledList());
    }

    IEnumerator CleanDisabledList()
    {
        while (true)
        {
            yield return new WaitForSeconds(.1f);
            // Destroyed Unity objects compare equal to null, so this pass removes them first.
            for (int i = objectsToDisable.Count - 1; i >= 0; i--)
            {
                if (objectsToDisable[i] == null)
                {
                    objectsToDisable.RemoveAt(i);
                }
            }

            // Removal is permanent. An object found inactive at one check stays off the list even
            // if it is turned back on before the list empties.
            for (int i = objectsToDisable.Count - 1; i >= 0; i--)
            {
                if (objectsToDisable[i] != null && !objectsToDisable[i].activeInHierarchy)
                {
                    objectsToDisable.RemoveAt(i);
                }
            }

            if (objectsToDisable.Count == 0)
            {
                for (int i = 0; i < objectsToActivateAfterAllDisabled.Count; i++)
                {
                    if (objectsToActivateAfterAllDisabled[i] != null)
                    {
                        objectsToActivateAfterAllDisabled[i].SetActive(true);
                    }
                }
                // Destroy is deferred to the end of the frame, so the deactivation block below
                // also runs in this pass.
                GameObject.Destroy(gameObject);
            }

            if (objectsToDisable.Count == 0)
            {
                for (int i = 0; i < objectsToDeactivateAfterAllDisabled.Count; i++)
                {
                    if (objectsToDeactivateAfterAllDisabled[i] != null)
                    {
                        objectsToDeactivateAfterAllDisabled[i].SetActive(false);
                    }
                }
                GameObject.Destroy(gameObject);
            }
        }
    }
}
