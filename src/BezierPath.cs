using UnityEngine;

/// <summary>
/// A cubic Bézier curve from p0 to p3, pulled toward p1 and p2.
/// </summary>
public class BezierPath
{
    Vector3 p0;
    Vector3 p1;
    Vector3 p2;
    Vector3 p3;

    public BezierPath(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        this.p0 = p0;
        this.p1 = p1;
        this.p2 = p2;
        this.p3 = p3;
    }

    /// <summary>
    /// The point at t, where t = 0 gives p0 and t = 1 gives p3.
    /// </summary>
    public Vector3 GetPointAtTime(float t)
    {
        float u = 1f - t;
        return (u * u * u) * p0 + (3f * u * u * t) * p1 + (3f * u * t * t) * p2 + (t * t * t) * p3;
    }
}
