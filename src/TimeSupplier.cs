using UnityEngine;

/// <summary>
/// Measures how much of a duration has gone since it was started, in unscaled time.
/// </summary>
public class TimeSupplier
{
    float duration;
    float startTime;

    public TimeSupplier(float duration)
    {
        this.duration = duration;
        Reset();
    }

    /// <summary>
    /// 0 at the start, 1 once the duration has gone; always 1 for a duration of 0 or less. Setting
    /// it moves the start so the timer goes on from there.
    /// </summary>
    public float percent
    {
        get
        {
            if (duration <= 0f) return 1f;
            return Mathf.Clamp01((Time.unscaledTime - startTime) / duration);
        }
        set
        {
            startTime = Time.unscaledTime - value * duration;
        }
    }

    public void Reset()
    {
        startTime = Time.unscaledTime;
    }
}
