using UnityEngine;

public class NGUISupplier
{
    /// <summary>
    /// The RectTransform's screen rect in NGUI units: measured from the screen centre and scaled by
    /// the root's pixel size adjustment.
    /// </summary>
    public static Rect ConvertRectTransformRect(RectTransform rectTransform, UIRoot root)
    {
        Rect rect = RectTransformSupplier.GetScreenSpaceRectAlternative(rectTransform);
        float scale = root.pixelSizeAdjustment;
        return new Rect((rect.x - Screen.width * 0.5f) * scale, (rect.y - Screen.height * 0.5f) * scale, rect.width * scale, rect.height * scale);
    }
}
