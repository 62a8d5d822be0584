/*
 * Describes one entry of the options menu tree and adds it to CoreUIOptionsMenu.optionEntries as
 * it is constructed. Its parent is whatever CoreUIOptionsMenu.GetOptionsEntry returns for parentID
 * at that moment.
 */
using UnityEngine;

/// <summary>
/// One entry of the options tree; it adds itself to CoreUIOptionsMenu.optionEntries.
/// </summary>
public class CoreUIOptionsMenuEntry
{
    public string uniqueID;
    public CoreUIOptionsMenuEntry parent;
    public string localizedTextGuid;
    public string text;
    public Sprite icon;
    public System.Func<Sprite> getIconFunction;
    public System.Action<object> callFunction;
    public object dataObject;
    public string extraContentResourcePath;

    public CoreUIOptionsMenuEntry(string uniqueID, string parentID = null)
    {
        this.uniqueID = uniqueID;
        parent = CoreUIOptionsMenu.GetOptionsEntry(parentID);
        CoreUIOptionsMenu.optionEntries.Add(this);
    }
}
