using UnityEngine;

public class MathSupplier
{
    /// <summary>
    /// Like Vector3.Lerp, but t is not clamped, so values past 0..1 overshoot.
    /// </summary>
    public static Vector3 LerpWithOverflow(Vector3 a, Vector3 b, float t)
    {
        return a + (b - a) * t;
    }
}
