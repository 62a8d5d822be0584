/*
 * Describes one language by id, name and native name, with its flag sprite loaded during
 * construction.
 */
using UnityEngine;

public class CoreLanguageInfo
{
    public string id;
    public string name;
    public string nativeName;
    public Sprite flag;

    /// <summary>
    /// The flag is the sprite core_static/flags/&lt;id&gt;.
    /// </summary>
    public CoreLanguageInfo(string id, string name, string nativeName)
    {
        this.id = id;
        this.name = name;
        this.nativeName = nativeName;
        flag = ResourceSupplier.LoadSprite("core_static/flags/" + id);
    }

    /// <summary>
    /// Returns the flag stored at construction; passing a null info throws.
    /// </summary>
    public static Sprite GetFlag(CoreLanguageInfo info)
    {
        return info.flag;
    }
}
