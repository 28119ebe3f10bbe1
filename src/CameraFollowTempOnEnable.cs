/*
 * After being enabled, waits delayFrames physics steps once a CameraFollow exists, then makes the
 * camera follow this object for framesToFollow Update frames.
 */
using UnityEngine;

public class CameraFollowTempOnEnable : MonoBehaviour
{
    public int delayFrames;
    public int framesToFollow;
    private int delayFramesCounter;

    void OnEnable()
    {
        delayFramesCounter = delayFrames;
    }

    void FixedUpdate()
    {
        if (CameraFollow.instance != null)
        {
            if (delayFramesCounter > 0)
            {
                delayFramesCounter--;
            }
            else
            {
                CameraFollow.instance.TemporaryFollow(gameObject, framesToFollow, false);
                // Disabling stops FixedUpdate, so the call happens once per enable; re-enabling
                // resets the delay in OnEnable.
                enabled = false;
            }
        }
    }
}
