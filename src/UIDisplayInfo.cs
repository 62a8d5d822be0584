using UnityEngine;

/// <summary>
/// The UI screen of a pixel-perfect root: one UI unit is one screen pixel, with the origin at the
/// screen centre.
/// </summary>
public static class UIDisplayInfo
{
    public static int screenWidth
    {
        get { return Screen.width; }
    }

    public static int screenHeight
    {
        get { return Screen.height; }
    }

    public static Vector2 ConvertScreenToUIPoint(Vector2 screenPoint)
    {
        return new Vector2(screenPoint.x - screenWidth * 0.5f, screenPoint.y - screenHeight * 0.5f);
    }
}
