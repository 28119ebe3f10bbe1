/*
 * After activateTime seconds of scaled time, deactivates every non-null object in
 * objectsToDeactivate. On the following Update it can destroy or deactivate its own GameObject. A
 * zero activateTime deactivates the targets in OnEnable, and each enable restarts the countdown.
 */
using UnityEngine;

public class TimedDeactivate : MonoBehaviour {

    public bool DestroyOnComplete = true;

    public float activateTime;
    public GameObject[] objectsToDeactivate;
    public bool disableOnComplete;
    bool done;
    float timeCounter;

    void OnEnable()
    {
        done = false;
        timeCounter = 0;

        if (activateTime == 0)
            for (int i = 0; i < objectsToDeactivate.Length; i++)
            {
                if (objectsToDeactivate[i] != null)
                    objectsToDeactivate[i].SetActive(false);
                done = true;
            }
    }

    // Update is called once per frame
    void Update()
    {
        if (!done)
        {
            timeCounter += Time.deltaTime;

            if (timeCounter >= activateTime)
            {
                for (int i = 0; i < objectsToDeactivate.Length; i++)
                {
                    if (objectsToDeactivate[i] != null)
                        objectsToDeactivate[i].SetActive(false);
                    done = true;
                }
                // Returning here puts the self-cleanup one frame after the targets are switched
                // off.
                return;
            }
        }
        else
        {
            // Destroy takes effect at the end of the frame, so SetActive below still runs when
            // both flags are on.
            if (DestroyOnComplete)
                Destroy(this.gameObject);

            if (disableOnComplete)
                this.gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        done = true;
    }
}
