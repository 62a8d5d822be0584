using UnityEngine;

/// <summary>
/// Easing curves, picked by their CoreTransition number.
/// </summary>
public class Transition
{
    /// <summary>
    /// Eases t by the first curve, then that result by the second, and maps it from "from" to 1.
    /// overshoot is how far Out_Back swings past the end.
    /// </summary>
    public static float Calc(int first, int second, float t, float from = 0f, float overshoot = 1.70158f)
    {
        float result = Ease((CoreTransition)second, Ease((CoreTransition)first, t, overshoot), overshoot);
        return from + (1f - from) * result;
    }

    static float Ease(CoreTransition type, float t, float overshoot)
    {
        switch (type)
        {
            case CoreTransition.In_Cubic:
                return EaseInCubic(t);
            case CoreTransition.Out_Cubic:
                return EaseOutCubic(t);
            case CoreTransition.InOut_Cubic:
                return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) * 0.5f;
            case CoreTransition.Out_Expo:
                return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case CoreTransition.Out_Back:
                return 1f + (overshoot + 1f) * Mathf.Pow(t - 1f, 3f) + overshoot * Mathf.Pow(t - 1f, 2f);
            default:
                return t;
        }
    }

    public static float EaseOutCubic(float t)
    {
        return 1f - Mathf.Pow(1f - t, 3f);
    }

    public static float EaseInCubic(float t)
    {
        return t * t * t;
    }
}
