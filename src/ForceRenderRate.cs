/*
 * Paces frames to Rate per second from an object kept across scenes: after each frame ends, a
 * coroutine moves a target time forward by 1/Rate, sleeps until 10 ms before it, then spins for
 * the rest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Threading;

public class ForceRenderRate : MonoBehaviour
{
    public float Rate = 60;
    private float currentFrameTime;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        QualitySettings.vSyncCount = 1;
        Application.targetFrameRate = 9999;
        currentFrameTime = Time.realtimeSinceStartup;
        StartCoroutine("WaitForNextFrame");
    }

    IEnumerator WaitForNextFrame()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            currentFrameTime += 1.0f / Rate;
            var t = Time.realtimeSinceStartup;
            // Sleep stops 0.01 s short because Thread.Sleep can overshoot; the spin loop below
            // covers what remains.
            var sleepTime = currentFrameTime - t - 0.01f;
            if (sleepTime > 0)
                Thread.Sleep((int)(sleepTime * 1000));
            while (t < currentFrameTime)
                t = Time.realtimeSinceStartup;
        }
    }


}
