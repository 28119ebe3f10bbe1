/*
 * Swaps one set of objects for another once a real-time pause held by GeneralGameController has
 * begun and then ended. Update first waits to see realTimePause true, which arms ready. On a later
 * frame where it is false, it deactivates stuffToDeactivate before activating stuffToActivate.
 */
using UnityEngine;

public class ActivateAfterRealTimePause : MonoBehaviour
{
    public GameObject[] stuffToActivate;
    public GameObject[] stuffToDeactivate;

    public bool disableOnComplete = true;

    /// <summary>
    /// Set once a real-time pause has been seen; nothing in this class clears it.
    /// </summary>
    bool ready;

    private void Update()
    {
        if(GeneralGameController.instance != null)
        {
            if (!GeneralGameController.instance.realTimePause && ready)
            {
                for(int i=0; i<stuffToDeactivate.Length; i++)
                {
                    if(stuffToDeactivate[i] != null)
                    {
                        stuffToDeactivate[i].SetActive(false);
                    }
                }
                for (int i = 0; i < stuffToActivate.Length; i++)
                {
                    if (stuffToActivate[i] != null)
                    {
                        stuffToActivate[i].SetActive(true);
                    }
                }
                if(disableOnComplete)
                {
                    enabled = false;
                }
            }
            // Checked after the swap block, so the arming frame itself can't trigger the swap;
            // with disableOnComplete false the swap repeats on every unpaused frame afterwards.
            if(GeneralGameController.instance.realTimePause && !ready)
            {
                ready = true;
            }
        }
    }
}
