// Stand-in for the NGUI asset (global namespace), which cannot be had here. Written from what the
// book scripts call: widgets and panels with a rect around their transform, anchors that hold an
// absolute value, a root with a pixel size adjustment and the current touch id.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    /// <summary>Only the absolute offset is held; this stand-in does no anchoring of its own.</summary>
    public struct AnchorPoint
    {
        public int absolute;
    }

    public AnchorPoint leftAnchor;
    public AnchorPoint rightAnchor;
    public AnchorPoint bottomAnchor;
    public AnchorPoint topAnchor;

    /// <summary>The local rect: centre and size around the transform.</summary>
    protected abstract Vector4 localRegion { get; }

    public abstract void SetRect(float x, float y, float width, float height);

    /// <summary>The midpoints of the left, top, right and bottom sides, in relativeTo's space.</summary>
    public Vector3[] GetSides(Transform relativeTo)
    {
        Vector4 r = localRegion;
        Vector3[] sides =
        {
            new Vector3(r.x - r.z * 0.5f, r.y),
            new Vector3(r.x, r.y + r.w * 0.5f),
            new Vector3(r.x + r.z * 0.5f, r.y),
            new Vector3(r.x, r.y - r.w * 0.5f),
        };
        for (int i = 0; i < sides.Length; i++)
        {
            Vector3 world = transform.TransformPoint(sides[i]);
            if (relativeTo != null)
            {
                Vector3 origin = relativeTo.position;
                Vector3 scale = relativeTo.lossyScale;
                world = new Vector3((world.x - origin.x) / scale.x, (world.y - origin.y) / scale.y, world.z - origin.z);
            }
            sides[i] = world;
        }
        return sides;
    }
}

/// <summary>A widget is centred on its transform.</summary>
public class UIWidget : UIRect
{
    [SerializeField] int _width = 100;
    [SerializeField] int _height = 100;
    public int depth;
    public Color color = Color.white;

    public int width { get { return _width; } set { _width = value; } }
    public int height { get { return _height; } set { _height = value; } }

    protected override Vector4 localRegion { get { return new Vector4(0f, 0f, _width, _height); } }

    public void SetDimensions(int w, int h)
    {
        _width = w;
        _height = h;
    }

    /// <summary>x and y are the bottom-left corner in the parent's space.</summary>
    public override void SetRect(float x, float y, float width, float height)
    {
        Vector3 local = transform.localPosition;
        transform.localPosition = new Vector3(x + width * 0.5f, y + height * 0.5f, local.z);
        SetDimensions(Mathf.RoundToInt(width), Mathf.RoundToInt(height));
    }
}

public class UISprite : UIWidget
{
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
    public Font trueTypeFont;
    public int fontSize = 16;
    public int spacingX;
    public int spacingY;
}

/// <summary>A panel's rect is its clip region, centred at x and y of SetRect and moved by
/// clipOffset; without a region it covers the screen.</summary>
public class UIPanel : UIRect
{
    public int depth;
    public Vector2 clipOffset;
    [SerializeField] Vector4 baseClipRegion;

    public Vector4 finalClipRegion
    {
        get
        {
            Vector2 size = baseClipRegion.z > 0f ? new Vector2(baseClipRegion.z, baseClipRegion.w) : new Vector2(Screen.width, Screen.height);
            return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, size.x, size.y);
        }
    }

    protected override Vector4 localRegion { get { return finalClipRegion; } }

    public override void SetRect(float x, float y, float width, float height)
    {
        baseClipRegion = new Vector4(x, y, width, height);
    }
}

public class UIRoot : MonoBehaviour
{
    public float pixelSizeAdjustment = 1f;
}

public class UICamera : MonoBehaviour
{
    /// <summary>0 and 1 are fingers, -1 the left mouse button.</summary>
    public static int currentTouchID = -1;
}
