/*
 * Counts physics steps and, once delayFrames is reached, asks the nearest parent ShieldCarrier to
 * draw its shield. It does this once and retries each step until a carrier is found.
 */
using UnityEngine;

public class ShieldDraw : MonoBehaviour
{
    public int delayFrames;
    private int frameCount;

    private bool shieldDrawn;

    private void FixedUpdate()
    {
        frameCount++;
        if (frameCount >= delayFrames && !shieldDrawn)
        {
            ShieldCarrier carrier = GetComponentInParent<ShieldCarrier>();
            if (carrier != null)
            {
                carrier.PullOutShield();
                shieldDrawn = true;
            }
        }
    }
}
