/*
 * Waits until every object in a watched list has been destroyed, then switches two other lists of
 * objects on and off and removes itself. A coroutine started in Start checks the list every 0.05
 * seconds, drops entries that have been destroyed, and acts once the list is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActivateOnAllDestroyed: MonoBehaviour
{
    public List<GameObject> objectsToDestroy;
    public List<GameObject> objectsToActivateAfterAllDestroyed;
    public List<GameObject> objectsToDeactivateAfterAllDestroyed;

    void Start()
    {
        StartCoroutine(CleanDestroyedList());
    }

    IEnumerator CleanDestroyedList()
    {
        while (true)
        {
            yield return new WaitForSeconds(.05f);
            // Destroyed Unity objects compare equal to null. Walking the list backwards keeps the
            // indices of entries not yet visited valid while items are removed.
            for (int i = objectsToDestroy.Count - 1; i >= 0; i--)
            {
                if (objectsToDestroy[i] == null)
                {
                    objectsToDestroy.RemoveAt(i);
                }
            }

            if (objectsToDestroy.Count == 0)
            {
                for (int i = 0; i < objectsToActivateAfterAllDestroyed.Count; i++)
                {
                    objectsToActivateAfterAllDestroyed[i].SetActive(true);
                }
                // Destroy only takes effect at the end of the frame, so the deactivation block
                // below still runs in this same pass.
                GameObject.Destroy(gameObject);
            }

            if (objectsToDestroy.Count == 0)
            {
                for (int i = 0; i < objectsToDeactivateAfterAllDestroyed.Count; i++)
                {
                    objectsToDeactivateAfterAllDestroyed[i].SetActive(false);
                }
                GameObject.Destroy(gameObject);
            }
        }
    }
}
