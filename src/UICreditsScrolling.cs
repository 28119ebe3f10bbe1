/*
 * Scrolls a credits panel upward from one reference-screen height below its origin until it has
 * covered its own height plus one screen height, then turns on activatePostScroll. With a
 * startDelay, active is switched on when the delay ends. With no delay, scrolling runs only while
 * active is set from outside or in the inspector. The speed is the travel distance over
 * timeToScrollAll, so the pass takes that many seconds, plus a one-second margin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICreditsScrolling : MonoBehaviour
{
    public CanvasScaler canvasScaler;
    public RectTransform scrollingObject;
    public float timeToScrollAll;
    public float startDelay;
    public GameObject activatePostScroll;

    private float timeCounter;
    private float rateToMove;
    private bool start;
    public bool active;

    private void Start()
    {
        timeCounter = 0;
        // Example: a 1080-high reference resolution puts the panel at y = -1080.
        scrollingObject.localPosition = new Vector3(scrollingObject.localPosition.x, -canvasScaler.referenceResolution.y, scrollingObject.localPosition.z) ;

        if(startDelay == 0)
        {
            start = true;
        }
    }

    private IEnumerator WaitOneFrame()
    {
        yield return new WaitForEndOfFrame();

        rateToMove = (canvasScaler.referenceResolution.y + scrollingObject.rect.height) / timeToScrollAll;
    }

    private void Update()
    {
        if(startDelay > 0 && !start)
        {
            timeCounter += Time.deltaTime;
            if(timeCounter >= startDelay)
            {
                start = true;
                active = true;
                // The same counter is reused for scroll time, so it restarts at zero.
                timeCounter = 0;
            }
        }

        if (active)
        {
            MoveScrollingObject();
        }
    }

    private void MoveScrollingObject()
    {
        timeCounter += Time.deltaTime;
        // Example: timeToScrollAll 30 stops after more than 31 seconds, and the panel keeps moving
        // through that extra second.
        if (timeCounter > timeToScrollAll + 1)
        {
            active = false;
            if (activatePostScroll != null)
            {
                activatePostScroll.SetActive(true);
            }
            return;
        }

        // Recomputed every frame, so a change in the panel's rect height is picked up. Example:
        // reference 1080 and height 3000 over 30 s gives 136 units per second.
        rateToMove = (canvasScaler.referenceResolution.y + scrollingObject.rect.height) / timeToScrollAll;
        scrollingObject.localPosition += Vector3.up * rateToMove * Time.deltaTime;
    }
}
