/*
 * Checks that TimedScale, scaling x from zero to one over one second with a chosen ease, reaches
 * the ease curve's value at half time, then lands on the end scale and deactivates.
 */
using UnityEngine;
using Xunit;

public class EasingTests : EngineTest
{
    /// <summary>
    /// The x scale runs from 0 to 1, so localScale.x reads directly as the curve's output at the
    /// elapsed fraction of the second.
    /// </summary>
    static TimedScale Scaling(EaseTransition ease) => Scenes.Make<TimedScale>("Scaling", s =>
    {
        s.timeTaken = 1f;
        s.initialScale = Vector3.zero;
        s.finalScale = Vector3.one;
        s.ease = ease;
    });

    /// <summary>
    /// The expected midpoints are each curve at t = 0.5: 0.5² = 0.25, 0.5³ = 0.125, 1 − 0.5³ =
    /// 0.875, 1 − cos(π/4) ≈ 0.2929, and 0.5 for the symmetric in-out curve.
    /// </summary>
    [Theory]
    [InlineData(EaseTransition.QuadraticEaseIn, 0.25f)]
    [InlineData(EaseTransition.CubicEaseIn, 0.125f)]
    [InlineData(EaseTransition.CubicEaseOut, 0.875f)]
    [InlineData(EaseTransition.SineEaseIn, 0.2929f)]
    [InlineData(EaseTransition.BackEaseInOut, 0.5f)]
    public void AnEasedScaleStartsAtItsStartPassesTheCurvesMidpointAndEndsOnItsEnd(EaseTransition ease, float midpoint)
    {
        TimedScale scaling = Scaling(ease);
        Assert.Equal(0f, scaling.transform.localScale.x);

        Engine.Run(30); // half of the one second
        Assert.Equal(midpoint, scaling.transform.localScale.x, 3);

        // After 30 + 31 = 61 frames, the 60 frames of the second are over, so the scale must sit
        // on its end and the component must be inactive.
        Engine.Run(31);
        Assert.Equal(1f, scaling.transform.localScale.x, 5);
        Assert.False(scaling.active);
    }
}
