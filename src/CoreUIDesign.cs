using UnityEngine;

public class CoreUIDesign
{
    /// <summary>
    /// The sprite core_static/icons/&lt;type in lower case&gt;.
    /// </summary>
    public static Sprite GetSprite(CoreUISpriteType type)
    {
        return ResourceSupplier.LoadSprite("core_static/icons/" + type.ToString().ToLower());
    }
}
