/*
 * Shows a floating button prompt over a target object while this component is enabled, and hides
 * it once the target is gone. OnEnable makes one private copy of the prompt canvas and ties it to
 * the target. A coroutine fills in the prompt's text and button after the frame ends. Update and
 * OnDisable handle teardown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CallIngaemInteraction : MonoBehaviour
{
    public UIIngameButtons interactCanvas;
    UIIngameButtons myInteractCanvas;
    public string textToShow;
    public ControllerButtons buttonToPress;
    public bool sequence;

    public GameObject objectToFollow;
    public float followDistance;

    public bool removeAtOnDisable;

    void OnEnable()
    {
        if (myInteractCanvas == null)
        {
            // Created only on the first enable, as a child of this object, and reused on later
            // enables.
            myInteractCanvas = Instantiate(interactCanvas, transform);

            StartCoroutine(WaitOneFrame());
        }
        else
        {
            StartCoroutine(WaitOneFrame());
        }


        if (objectToFollow != null)
        {
            myInteractCanvas.SetFollow(objectToFollow, followDistance);
        }
        else
        {
            // Deactivating here also stops the coroutine just started, so a prompt with no target
            // is never filled in.
            gameObject.SetActive(false);
        }
    }


    IEnumerator WaitOneFrame()
    {
        yield return new WaitForEndOfFrame();
        myInteractCanvas.SetInteraction(textToShow, buttonToPress, sequence);
        myInteractCanvas.gameObject.SetActive(true);
    }

    void Update()
    {

        if (objectToFollow == null || !objectToFollow.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }

    }

    void OnDisable()
    {
        if (removeAtOnDisable && myInteractCanvas != null)
        {
            myInteractCanvas.gameObject.SetActive(false);
        }
    }
}
