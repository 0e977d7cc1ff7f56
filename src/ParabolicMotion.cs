using UnityEngine;

/// <summary>
/// Curved paths from start to end for t from 0 to 1. Both give start at t = 0 and end at t = 1,
/// and add a height offset on y to the straight line between them.
/// </summary>
public static class ParabolicMotion
{
    /// <summary>
    /// One full sine wave: up by height at t = 0.25, down by height at t = 0.75.
    /// </summary>
    public static Vector3 Sin(Vector3 start, Vector3 end, float height, float t)
    {
        Vector3 position = start + (end - start) * t;
        position.y += height * Mathf.Sin(t * 2f * Mathf.PI);
        return position;
    }

    /// <summary>
    /// An arc that peaks height above the line at t = 0.5.
    /// </summary>
    public static Vector3 Parabola(Vector3 start, Vector3 end, float height, float t)
    {
        Vector3 position = start + (end - start) * t;
        position.y += 4f * height * t * (1f - t);
        return position;
    }
}
