using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts a plain or a localized text into its text field; localized ones follow language changes.
/// </summary>
public class CoreUITextSetter : MonoBehaviour
{
    static List<CoreUITextSetter> allSetters = new List<CoreUITextSetter>();

    public Text textField;

    CoreLanguageTextInfo localizedText;

    void Awake()
    {
        allSetters.Add(this);
    }

    void OnDestroy()
    {
        allSetters.Remove(this);
    }

    public void SetNormalText(string text)
    {
        localizedText = null;
        textField.text = text;
    }

    public void SetLocalizedText(CoreLanguageTextInfo info)
    {
        localizedText = info;
        textField.text = info.text;
    }

    /// <summary>
    /// Every enabled setter holding a localized text sets it again, in the current language.
    /// </summary>
    public static void ReloadAllLocalizedTexts()
    {
        foreach (CoreUITextSetter setter in allSetters.ToArray())
        {
            if (setter.enabled && setter.localizedText != null)
            {
                setter.SetLocalizedText(setter.localizedText);
            }
        }
    }
}
