/*
 * Counts Update and FixedUpdate calls and, about once per second of scaled time, shows the counts
 * as frame and physics rates.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShowFPS : MonoBehaviour
{
    public Text txt_FPS = null;
    public Text txt_fixedFPS = null;
    private float frameCount = 0f;
    private float fixedFrameCount = 0f;
    private float averageFPS = 0f;
    private float averageFixedFPS = 0f;
    private float timeCounter = 0f;

    private void FixedUpdate()
    {
        fixedFrameCount++;
    }

    private void Update()
    {
        frameCount++;
    }

    private void LateUpdate()
    {
        timeCounter += Time.deltaTime;
        // The window is measured with scaled deltaTime and leftover time is dropped on reset, so
        // the counts are approximate; at a timeScale of 0 the display never updates.
        if (timeCounter >= 1.0f)
        {
            timeCounter = 0f;
            averageFPS = frameCount;
            averageFixedFPS = fixedFrameCount;
            frameCount = 0;
            fixedFrameCount = 0;
            if (txt_FPS != null)
            {
                txt_FPS.text = "FPS: " + averageFPS.ToString("N2");
            }
            if (txt_fixedFPS != null)
            {
                txt_fixedFPS.text = "Phys FPS: " + averageFixedFPS.ToString("N2");
            }
        }
    }
}
