/*
 * Logs the stack trace captured inside OnDestroy each time this object is destroyed.
 */
using UnityEngine;

public class TrackDestroyed : MonoBehaviour {
    void OnDestroy()
    {
        Debug.Log(StackTraceUtility.ExtractStackTrace());
    }
}
