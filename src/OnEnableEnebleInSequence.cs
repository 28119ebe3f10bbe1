/*
 * Each enable activates the next object in the list, and the position in the list is kept between
 * enables. It can optionally deactivate itself so that the next activation moves the sequence
 * forward.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnEnableEnebleInSequence : MonoBehaviour
{
    public List<GameObject> enableInSequence;
    public bool deactivateOnComplete;

    private int index = 0;

    void OnEnable()
    {
        // Example with two entries: the first enable shows entry 0, the second shows entry 1, and
        // later enables show nothing.
        if (index <= (enableInSequence.Count - 1))
        {
            enableInSequence[index].SetActive(true);
            index++;
            if (deactivateOnComplete)
            {
                gameObject.SetActive(false);
                return;
            }
        }
        else
        {
            if (deactivateOnComplete)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
