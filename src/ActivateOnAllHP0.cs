/*
 * Waits until every listed Actor has been destroyed or has HP at or below zero. It then activates
 * one list of objects, deactivates another and, if DestroyOnComplete is set, destroys its own
 * object. The polling coroutine starts on each OnEnable and checks every 0.05 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActivateOnAllHP0: MonoBehaviour
{
    public List<Actor> objectsToHP0;
    public List<GameObject> objectsToActivateAfterAllDestroyed;
    public List<GameObject> objectsToDeactivateAfterAllDestroyed;

    public bool DestroyOnComplete = true;

    void OnEnable()
    {
        StartCoroutine(CleanDestroyedList());
    }

    IEnumerator CleanDestroyedList()
    {
        do
        {
            yield return new WaitForSeconds(.05f);
            // Ends the wait without acting if this object is no longer active in the hierarchy.
            if (!gameObject.activeInHierarchy)
            {
                yield break;
            }

            for (int i = objectsToHP0.Count - 1; i >= 0; i--)
            {
                if (objectsToHP0[i] == null || objectsToHP0[i].HP <= 0)
                {
                    objectsToHP0.RemoveAt(i);
                }
            }
        }
        while (objectsToHP0.Count != 0);
        // The loop only exits when the list is empty, so this condition holds whenever it is
        // reached. A list that starts empty still passes through one 0.05 second wait first.
        if (objectsToHP0.Count == 0)
        {
            for (int i = 0; i < objectsToActivateAfterAllDestroyed.Count; i++)
            {
                if (objectsToActivateAfterAllDestroyed[i] != null)
                {
                    objectsToActivateAfterAllDestroyed[i].SetActive(true);
                }
            }
            for (int i = 0; i < objectsToDeactivateAfterAllDestroyed.Count; i++)
            {
                if (objectsToDeactivateAfterAllDestroyed[i] != null)
                {
                    objectsToDeactivateAfterAllDestroyed[i].SetActive(false);
                }
            }

            if (DestroyOnComplete)
            {
                GameObject.Destroy(gameObject);
            }
        }

    }
}
