/*
 * Swaps two groups of objects back and forth on a fixed-step count, so that while one group is on
 * the other is off. It has no pause check, so it keeps cycling through pauses.
 */
using UnityEngine;

public class ContinuousEnableDisableInBetween : MonoBehaviour
{
    public int framesToEnable;
    public int framesToDisable;
    public GameObject[] objectsOnEnabled;
    public GameObject[] objectsOnDisabled;

    /// <summary>
    /// Starts false, so after framesToEnable steps objectsOnEnabled turn on and objectsOnDisabled
    /// turn off; after framesToDisable more steps this reverses.
    /// </summary>
    bool onOff;
    int frameCounter;

    void FixedUpdate()
    {
        frameCounter++;
        if (onOff)
        {
            if (frameCounter >= framesToDisable)
            {
                for (int i = 0; i < objectsOnEnabled.Length; i++)
                {
                    objectsOnEnabled[i].SetActive(false);
                }
                for (int i = 0; i < objectsOnDisabled.Length; i++)
                {
                    objectsOnDisabled[i].SetActive(true);
                }
                onOff = !onOff;
                // Resetting to 0 makes each phase count from the toggle, so a value of 0 or 1
                // toggles on every fixed step.
                frameCounter = 0;
            }
        }
        else
        {
            if (frameCounter >= framesToEnable)
            {
                for (int i = 0; i < objectsOnEnabled.Length; i++)
                {
                    objectsOnEnabled[i].SetActive(true);
                }
                for (int i = 0; i < objectsOnDisabled.Length; i++)
                {
                    objectsOnDisabled[i].SetActive(false);
                }
                onOff = !onOff;
                frameCounter = 0;
            }
        }
    }
}
