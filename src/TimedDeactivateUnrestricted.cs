/*
 * Deactivates the targets after activateTime seconds counted with Time.unscaledDeltaTime, so the
 * countdown runs even at Time.timeScale 0. The next Update then destroys or deactivates this
 * GameObject as flagged.
 */
using UnityEngine;

public class TimedDeactivateUnrestricted : MonoBehaviour
{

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
                // Every entry is dereferenced, so no entry may be null.
                objectsToDeactivate[i].SetActive(false);
                done = true;
            }
    }

    // Update is called once per frame
    void Update()
    {
        if (!done)
        {
            timeCounter += Time.unscaledDeltaTime;

            if (timeCounter >= activateTime)
            {
                for (int i = 0; i < objectsToDeactivate.Length; i++)
                {
                    objectsToDeactivate[i].SetActive(false);
                    done = true;
                }
                // The return defers the self-cleanup to the next frame.
                return;
            }
        }
        else
        {
            if (DestroyOnComplete)
                Destroy(this.gameObject);

            if (disableOnComplete)
                this.gameObject.SetActive(false);
        }
    }
}
