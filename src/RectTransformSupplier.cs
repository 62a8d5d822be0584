/*
 * Static helpers that work out where a RectTransform sits in world or screen coordinates, and map
 * a screen point into a rectangle's local space as absolute or 0-to-1 coordinates. The constructor
 * is empty, and none of the methods use instance state.
 */
using System;
using UnityEngine;

[Serializable]
public class RectTransformSupplier
{
    public RectTransformSupplier() {
        
    }

    /// <summary>
    /// Returns the rectangle's own width and height, moved so that x and y are its bottom-left
    /// corner after TransformPoint. For example, a 200x100 rect with pivot (0.5, 0.5) transforms
    /// the local point (-100, -50).
    /// </summary>
    public static Rect GetScreenSpaceRect(RectTransform rectTransform) {
        Rect rect = rectTransform.rect;
        Vector3 position = rectTransform.TransformPoint(new Vector2(rectTransform.pivot.x * (-rect.width), rectTransform.pivot.y * (-rect.height)));

        rect.x = position.x;
        rect.y = position.y;
        return rect;
    }

    /// <summary>
    /// Width and height come from the difference between opposite corners, so they include scaling.
    /// A null camera makes WorldToScreenPoint use the world x and y directly as screen coordinates.
    /// </summary>
    public static Rect GetScreenSpaceRectAlternative(RectTransform rectTransform) {
        Vector3[] worldCorners = new Vector3[4];

        rectTransform.GetWorldCorners(worldCorners);

        // GetWorldCorners gibt die Welt-Ecken zurück in der Reihenfolge (unten-links, oben-links, oben-rechts, unten-rechts).
        Vector2 bottomLeft = RectTransformUtility.WorldToScreenPoint(null, worldCorners[0]); // Unten-links in Screen Space
        Vector2 topRight = RectTransformUtility.WorldToScreenPoint(null, worldCorners[2]);   // Oben-rechts in Screen Space

        // Erstelle das Rect in Screen Space mit den berechneten Werten
        return new Rect(bottomLeft.x, bottomLeft.y, topRight.x - bottomLeft.x, topRight.y - bottomLeft.y);
    }

    /// <summary>
    /// The camera stays null for overlay canvases. ScreenPointToLocalPointInRectangle measures from
    /// the pivot.
    /// </summary>
    public static Vector2 GetScreenPositionInRectTransform(RectTransform rectTransform, Vector2 screenPosition, Camera cameraIfScreenSpaceCameraCanvas = null, bool ignorePivot = true) {
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            rectTransform,
            screenPosition,
            cameraIfScreenSpaceCameraCanvas,
            out localPoint
        );

        // Adding pivot times size moves the origin to the bottom-left corner. With pivot (0.5,
        // 0.5) on a 200x100 rect, a click at the center becomes (100, 50) instead of (0, 0).
        if(ignorePivot) {
            localPoint.x += rectTransform.pivot.x * rectTransform.rect.width;
            localPoint.y += rectTransform.pivot.y * rectTransform.rect.height;
        }

        return localPoint;
    }

    public static Vector2 GetRelativeScreenPositionInRectTransform(RectTransform rectTransform, Vector2 screenPosition, Camera cameraIfScreenSpaceCameraCanvas = null, bool ignorePivot = true) {
        Vector2 localPoint = GetScreenPositionInRectTransform(rectTransform, screenPosition, cameraIfScreenSpaceCameraCanvas, ignorePivot);

        // Dividing by the size gives (0.5, 0.5) for the center example, and values between 0 and 1
        // inside the rect when the pivot is ignored. A zero width or height gives infinity or NaN.
        return new Vector2((localPoint.x / rectTransform.rect.width), (localPoint.y / rectTransform.rect.height));
    }
}
