/*
 * Each time the object is enabled, clears its TrailRenderer and holds emission off through five
 * end-of-frame waits, then clears again and resumes emitting. No trail points are therefore kept
 * from before or during those first frames.
 */
using System.Collections;
using UnityEngine;

public class TrailRendererResetOnDisable : MonoBehaviour
{
    private TrailRenderer trailRenderer;

    private void Awake()
    {
        trailRenderer = GetComponent<TrailRenderer>();
    }

    private void OnEnable()
    {
        if(trailRenderer != null)
        {
            trailRenderer.Clear();
            trailRenderer.emitting = false;

            StartCoroutine(ReReset());
        }
    }

    /// <summary>
    /// Coroutines stop when the GameObject is deactivated. Emission then stays off until the next
    /// OnEnable starts this routine again.
    /// </summary>
    private IEnumerator ReReset()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        if (trailRenderer != null)
        {
            trailRenderer.Clear();
            trailRenderer.emitting = true;
        }
    }
}
