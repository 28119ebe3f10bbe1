/*
 * Counts physics steps after being enabled and, once frameToActivate steps have passed, activates
 * every listed object a single time. OnEnable resets the counter and can first deactivate the
 * list, so each enable replays the delay. On completion it can disable this component, its whole
 * GameObject, or both.
 */
using UnityEngine;

public class FrameActivate : MonoBehaviour
{
    public bool deactivateAllOnEnable = true;
    public int frameToActivate;
    public GameObject[] objectsToActivate;
    public bool deactivateOnComplete;
    public bool deEnableOnComplete = true;

    bool done;
    float frameCounter;
    private void OnEnable()
    {
        done = false;
        frameCounter = 0;

        if(deactivateAllOnEnable)
        {
            for(int i =0; i < objectsToActivate.Length; i++)
            {
                objectsToActivate[i].SetActive(false);
            }
        }
    }
    void FixedUpdate()
    {
        if(!done)
        {
            frameCounter++;

            // The counter is incremented before the check, so frameToActivate 3 fires on the third
            // FixedUpdate, and 0 or 1 fire on the first.
            if(frameCounter >= frameToActivate)
            {
                for(int i =0; i< objectsToActivate.Length; i++)
                {
                    objectsToActivate[i].SetActive(true);
                }
                done = true;
                if(deEnableOnComplete)
                {
                    enabled = false;
                }

                if (deactivateOnComplete)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
