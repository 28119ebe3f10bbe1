/*
 * Every framesToCalc frames, this jumps the object to a random X/Y offset around a centre point,
 * with Z unchanged. The offset's size is magnitude times effectMultiplier. In parented mode, the
 * centre follows the parent, and the shaking stops when the parent is gone.
 */
using UnityEngine;

public class RandomPositionShake : MonoBehaviour
{
	public float magnitude = 1f;
	public float returnMagnitude = 1f;
    /// <summary>
    /// Must be at least 1, because the countdown below fires only when it reaches exactly 0.
    /// </summary>
    public int framesToCalc = 1;
	public float effectMultiplier;

	public bool parented = false;

	Vector3 originalPos;
    int frameCounts = 0;

	void Start()
	{
		// The centre is captured once. Outside parented mode it never moves.
		originalPos = new Vector3(transform.position.x,
		                          transform.position.y,
		                          transform.position.z);

        frameCounts = framesToCalc;

	}

	void Update()
	{
        frameCounts--;
        if(frameCounts == 0)
        {
            frameCounts = framesToCalc;
            ShakeEffect();

            if (parented && transform.parent != null)
            {
                // The centre updates after this frame's shake, so the parent's new position takes
                // effect at the next shake.
                originalPos = transform.parent.transform.position;
            }
            if (parented && transform.parent == null)
            {
                // Once detached, the object stays at its last shaken position.
                enabled = false;
            }
        }
	}

    void ShakeEffect()
    {
        float damper = 1.0f - Mathf.Clamp(0, 0.0f, 1.0f);

        // Each value lies between -1 and 1. With magnitude 1 and effectMultiplier 0.5, offsets
        // stay within ±0.5, and an effectMultiplier of 0 gives no movement.
        float shakeX = Random.value * 2 - 1;
        float shakeY = Random.value * 2 - 1;

        shakeX *= magnitude * damper * effectMultiplier;
        shakeY *= magnitude * damper * effectMultiplier;

        transform.position = new Vector3(originalPos.x + shakeX, originalPos.y + shakeY, originalPos.z);
    }
}
