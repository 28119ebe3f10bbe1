using UnityEngine;

/// <summary>
/// Easing curves for timed movements, fades and scales. Every curve gives 0 at t = 0 and 1 at t = 1;
/// t is not clamped, so a t past 1 carries the curve on past 1.
/// </summary>
public static class Easing
{
    /// <summary>
    /// Back curves overshoot by this much (about 10%) before settling.
    /// </summary>
    const float backOvershoot = 1.70158f;

    public static float Ease(float t, EaseTransition transition)
    {
        switch (transition)
        {
            case EaseTransition.QuadraticEaseIn:
                return t * t;

            case EaseTransition.CubicEaseIn:
                return t * t * t;

            case EaseTransition.CubicEaseOut:
                {
                    float f = t - 1f;
                    return f * f * f + 1f;
                }

            case EaseTransition.SineEaseIn:
                return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);

            case EaseTransition.BackEaseInOut:
                {
                    // Pulls back below 0 in the first half and overshoots past 1 in the second.
                    float s = backOvershoot * 1.525f;
                    float f = t * 2f;
                    if (f < 1f)
                    {
                        return 0.5f * (f * f * ((s + 1f) * f - s));
                    }
                    f -= 2f;
                    return 0.5f * (f * f * ((s + 1f) * f + s) + 2f);
                }

            default:
                return t;
        }
    }
}
