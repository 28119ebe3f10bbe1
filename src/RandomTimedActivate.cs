/*
 * On enable, this hides the listed objects and draws a random delay between timeToActivate.x and
 * .y seconds, then shows them all when the delay runs out. With loop it draws a new delay and
 * repeats. Without loop it disables itself until enabled again.
 */
using UnityEngine;

public class RandomTimedActivate : MonoBehaviour
{
    public GameObject[] objectsToActivate;
    public Vector2 timeToActivate;
    public bool loop;

    float timeCounter;

    private void OnEnable()
    {
        timeCounter = Random.Range(timeToActivate.x, timeToActivate.y);

        for(int i=0; i< objectsToActivate.Length;i++)
        {
            // Hiding the objects here makes them appear only when the timer fires.
            objectsToActivate[i].SetActive(false);
        }
    }

    void Update()
    {
        timeCounter -= Time.deltaTime;

        if(timeCounter <= 0f)
        {
            ActivateStuff();

            if(loop)
            {
                // When looping, the objects are already active, so later activations only matter
                // if something else hid them in between.
                timeCounter = Random.Range(timeToActivate.x, timeToActivate.y);
            }
            else
            {
                // Disabling stops Update. The next enable hides the objects again and restarts the
                // timer.
                enabled = false;
            }
        }
    }

    void ActivateStuff()
    {
        for (int i = 0; i < objectsToActivate.Length; i++)
        {
            objectsToActivate[i].SetActive(true);
        }
    }
}
