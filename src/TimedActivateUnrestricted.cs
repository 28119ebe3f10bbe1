/*
 * After activateTime real seconds, activates every object in objectsToActivate, optionally
 * deactivating them first when enabled. Time is counted with Time.unscaledDeltaTime, so it
 * advances even at a Time.timeScale of 0. A zero activateTime activates them at once in OnEnable,
 * and each enable restarts the countdown.
 */
using UnityEngine;

/// <summary>
/// UNRESTRICTED VERSION! USES REALTIME AND NOT FRAMETIME. INTENDED TO WORK WITH TIMESCALE!
/// </summary>

public class TimedActivateUnrestricted : MonoBehaviour
{
    public bool deactivateAllOnEnable = true;
    public bool deEnableOnComplete = true;

    public float activateTime;
    public GameObject[] objectsToActivate;
    bool done;
    float timeCounter;

    void OnEnable()
    {
        done = false;
        timeCounter = 0;

        // Every entry is dereferenced, so the array must not hold null.
        if (deactivateAllOnEnable)
            for (int i = 0; i < objectsToActivate.Length; i++)
                objectsToActivate[i].SetActive(false);

        if (activateTime == 0)
            for (int i = 0; i < objectsToActivate.Length; i++)
            {
                objectsToActivate[i].SetActive(true);

                done = true;
                // Disabling here does not stop the loop, so later entries are still activated.
                if (deEnableOnComplete)
                    this.enabled = false;
            }
    }

    // Update is called once per frame
    void Update()
    {
        if (!done)
        {
            timeCounter += Time.unscaledDeltaTime;

            if (timeCounter >= activateTime)
                for (int i = 0; i < objectsToActivate.Length; i++)
                {
                    objectsToActivate[i].SetActive(true);

                    done = true;
                    if (deEnableOnComplete)
                        this.enabled = false;
                }
        }
    }
}
