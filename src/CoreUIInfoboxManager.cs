/*
 * Three public factories each pass a fixed prefab name to one helper, which instantiates the
 * loaded prefab and returns its CoreUIObject component.
 */
using UnityEngine;

/// <summary>
/// Opens the infoboxes from their prefabs.
/// </summary>
public class CoreUIInfoboxManager
{
    public static CoreUIObject CreateLayoutInfobox()
    {
        return CreateInfobox("CoreUILayoutInfobox");
    }

    public static CoreUIObject CreateNewsInfobox()
    {
        return CreateInfobox("CoreUINewsInfobox");
    }

    public static CoreUIObject CreateMailInfobox()
    {
        return CreateInfobox("CoreUIMailInfobox");
    }

    static CoreUIObject CreateInfobox(string prefab)
    {
        GameObject infobox = Object.Instantiate(ResourceSupplier.LoadGameObject(prefab));
        // Gives null if the copied prefab root carries no CoreUIObject.
        return infobox.GetComponent<CoreUIObject>();
    }
}
