using UnityEngine;

/// <summary>
/// Durations of the Core UI animations and shared layout resources.
/// </summary>
public class CoreUILayout
{
    const float defaultDuration = 0.25f;

    public static float openingDuration = defaultDuration;
    public static float hidingDuration = defaultDuration;
    public static float closingDuration = defaultDuration;

    static Texture2D _iconNotFoundTexture;

    /// <summary>
    /// Loaded from Resources on first use.
    /// </summary>
    public static Texture2D iconNotFoundTexture
    {
        get
        {
            if (_iconNotFoundTexture == null)
            {
                _iconNotFoundTexture = ResourceSupplier.LoadTexture2D("core_static/icon_not_found");
            }
            return _iconNotFoundTexture;
        }
    }

    /// <summary>
    /// Puts the layout back to its defaults and lets every Core UI object lay itself out again.
    /// </summary>
    public static void Reset()
    {
        openingDuration = defaultDuration;
        hidingDuration = defaultDuration;
        closingDuration = defaultDuration;
        CoreUIObject.RefreshAllLayouts();
    }
}
