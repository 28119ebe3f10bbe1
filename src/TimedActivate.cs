/*
 * After activateTime seconds of scaled time, activates every non-null object in objectsToActivate,
 * optionally deactivating them first when enabled. A zero activateTime activates them at once in
 * OnEnable. Afterwards done stops the countdown, and by default the component disables itself.
 * Each enable restarts the timer.
 */
using UnityEngine;

public class TimedActivate : MonoBehaviour {
    public bool deactivateAllOnEnable = true;

    public float activateTime;
    public GameObject[] objectsToActivate;
    public bool deEnableOnComplete = true;
    bool done;
    float timeCounter;

    void OnEnable()
    {
        done = false;
        timeCounter = 0;

        if (deactivateAllOnEnable)
            for (int i = 0; i < objectsToActivate.Length; i++)
                if (objectsToActivate[i] != null)
                    objectsToActivate[i].SetActive(false);

        if(activateTime == 0)
            for (int i = 0; i < objectsToActivate.Length; i++)
            {
                if (objectsToActivate[i] != null)
                    objectsToActivate[i].SetActive(true);

                done = true;
                // Disabling inside the loop does not end it, so the remaining entries still get
                // activated.
                if (deEnableOnComplete)
                    this.enabled = false;
            }
    }

	// Update is called once per frame
	void Update () {
        if (!done)
        {
            timeCounter += Time.deltaTime;

            if (timeCounter >= activateTime)
                for (int i = 0; i < objectsToActivate.Length; i++)
                {
                    if (objectsToActivate[i] != null)
                        objectsToActivate[i].SetActive(true);

                    // With deEnableOnComplete off, done alone keeps the component idle until its
                    // next enable.
                    done = true;
                    if (deEnableOnComplete)
                        this.enabled = false;
                }
        }
	}

    void OnDisable()
    {
        done = true;
    }
}
