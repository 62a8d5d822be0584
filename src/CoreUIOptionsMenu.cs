/*
 * Builds a static tree of options menu entries and holds which entry is currently shown. Init
 * clears the list and rebuilds the tree from root. Some branches depend on app flags: sound
 * appears only when the app has sound, language choices only when more than one language is
 * supported, and update only in standalone builds. Entries point to the static handlers in the
 * entry functions region through callFunction or getIconFunction. GetOptionsEntry and
 * RemoveOptionsEntry look entries up by uniqueID.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class CoreUIOptionsMenu
{
    public static CoreUIOptionsMenuEntry root;
    public static List<CoreUIOptionsMenuEntry> optionEntries = new List<CoreUIOptionsMenuEntry>();

    static CoreUIOptionsMenuEntry _currentOptionsEntry = null;
    public static CoreUIOptionsMenuEntry currentOptionsEntry
    {
        get { return _currentOptionsEntry; }
        set
        {
            _currentOptionsEntry = value;
        }
    }

    public static void Init()
    {
        // Clearing first lets Init be called again and start from an empty optionEntries list.
        optionEntries.Clear();

        // One variable is reused for every entry; each entry is set up right after it is created
        // and is not touched again.
        CoreUIOptionsMenuEntry specialInfoboxEntry;

        root = new CoreUIOptionsMenuEntry("root");
        // Navigation is reset to the top level whenever the tree is rebuilt.
        currentOptionsEntry = root;

        // Sound options
        if (CoreBase.appHasSound)
        {
            specialInfoboxEntry = new CoreUIOptionsMenuEntry("sound", "root");
            specialInfoboxEntry.localizedTextGuid = "d0d8de6e-c2fc-4fa8-9e3c-142ac039ef21";
            specialInfoboxEntry.callFunction = SoundCallFunction;
            // The icon comes from a function rather than a fixed sprite, so it reflects the
            // current mute state each time it is requested.
            specialInfoboxEntry.getIconFunction = GetSoundIcon;
        }

        // Layout options
        specialInfoboxEntry = new CoreUIOptionsMenuEntry("layout", "root");
        specialInfoboxEntry.localizedTextGuid = "0e65672c-f6ee-46a0-aa89-bc2e308d16c0";
        specialInfoboxEntry.callFunction = LayoutCallFunction;
        specialInfoboxEntry.icon = CoreUIDesign.GetSprite(CoreUISpriteType.ICON_LAYOUT);

        // Language options
        if(CoreLanguageSystem.supportedLanguages.Length > 1)
        {
            specialInfoboxEntry = new CoreUIOptionsMenuEntry("language", "root");
            specialInfoboxEntry.localizedTextGuid = "f45ca52a-e86f-4aed-8a1b-8fbefe8748f2";
            specialInfoboxEntry.getIconFunction = GetLanguageIcon;

            // Language
            foreach (CoreLanguageInfo language in CoreLanguageSystem.supportedLanguages)
            {
                // Each language gets a child of the language entry. The child stores its
                // CoreLanguageInfo in dataObject, the type that LanguageCallFunction casts its
                // argument to.
                specialInfoboxEntry = new CoreUIOptionsMenuEntry("language_" + language.name, "language");
                specialInfoboxEntry.text = language.nativeName;
                specialInfoboxEntry.icon = CoreLanguageInfo.GetFlag(language);
                specialInfoboxEntry.dataObject = language;
                specialInfoboxEntry.callFunction = LanguageCallFunction;
            }
        }

        // News
        specialInfoboxEntry = new CoreUIOptionsMenuEntry("news", "root");
        specialInfoboxEntry.localizedTextGuid = "405c4470-60ab-4d51-b192-40142cff04a0";
        specialInfoboxEntry.callFunction = NewsCallFunction;
        specialInfoboxEntry.icon = CoreUIDesign.GetSprite(CoreUISpriteType.ICON_NEWS);

        // Update
        if(CoreBase.isStandalone)
        {
            specialInfoboxEntry = new CoreUIOptionsMenuEntry("update", "root");
            specialInfoboxEntry.localizedTextGuid = "305677ca-71c3-4b43-a79b-0acffc959487";
            specialInfoboxEntry.callFunction = UpdateCallFunction;
            specialInfoboxEntry.icon = CoreUIDesign.GetSprite(CoreUISpriteType.ICON_INFO);
        }

		// System
		specialInfoboxEntry = new CoreUIOptionsMenuEntry("system", "root");
		specialInfoboxEntry.localizedTextGuid = "b96d25d0-a427-4b3e-a2f5-d16d635a3412";
		specialInfoboxEntry.icon = CoreUIDesign.GetSprite(CoreUISpriteType.ICON_SETTINGS);

        // About
        specialInfoboxEntry = new CoreUIOptionsMenuEntry("about", "root");
        specialInfoboxEntry.localizedTextGuid = "62e22570-7a29-4c3b-a79f-c95c28c3e15e";
        specialInfoboxEntry.extraContentResourcePath = "CoreUIAboutInfoboxContent";
        specialInfoboxEntry.icon = CoreUIDesign.GetSprite(CoreUISpriteType.ICON_INFO);

        // Settings
        specialInfoboxEntry = new CoreUIOptionsMenuEntry("settings", "system");
        specialInfoboxEntry.localizedTextGuid = "7f2e458f-b306-4e7d-93be-ee15417a24d8";
        specialInfoboxEntry.icon = CoreUIDesign.GetSprite(CoreUISpriteType.ICON_SETTINGS);

        // Versions info
        specialInfoboxEntry = new CoreUIOptionsMenuEntry("version_info", "system");
        specialInfoboxEntry.localizedTextGuid = "52932908-7147-4333-841d-dd67489cc3b9";
        specialInfoboxEntry.extraContentResourcePath = "CoreUIVersionsInfoboxContent";
        specialInfoboxEntry.icon = CoreUIDesign.GetSprite(CoreUISpriteType.ICON_INFO);

        // Reset settings
        specialInfoboxEntry = new CoreUIOptionsMenuEntry("reset", "settings");
        specialInfoboxEntry.localizedTextGuid = "6947923b-1d33-4cd0-9274-0bbb44f8e7b7";
        specialInfoboxEntry.callFunction = ResetSettingsCallFunction;
        specialInfoboxEntry.icon = CoreUIDesign.GetSprite(CoreUISpriteType.ICON_RESET);

    }

    public static CoreUIOptionsMenuEntry GetOptionsEntry(string uniqueID)
    {
        // Returns the first entry whose uniqueID matches by StringSupplier.CheckStringsEqual, or
        // null when nothing matches or the list is null.
        if(optionEntries != null)
            foreach (CoreUIOptionsMenuEntry entry in optionEntries)
            {
                if (StringSupplier.CheckStringsEqual(uniqueID, entry.uniqueID)) return entry;
            }
        return null;
    }

    public static void RemoveOptionsEntry(string uniqueID)
    {
        foreach (CoreUIOptionsMenuEntry entry in optionEntries)
        {
            if (StringSupplier.CheckStringsEqual(uniqueID, entry.uniqueID)) {
                optionEntries.Remove(entry);
                // The loop must exit right after Remove, because continuing a foreach over a List
                // that changed during iteration throws InvalidOperationException. Only the first
                // match is removed.
                break;
            }
        }
    }


    static Sprite GetSoundIcon()
    {
        return CoreBasePrefs.soundMuted ? CoreUIDesign.GetSprite(CoreUISpriteType.ICON_SOUND_OFF) : CoreUIDesign.GetSprite(CoreUISpriteType.ICON_SOUND_ON);
    }

    static Sprite GetLanguageIcon()
    {
        return CoreLanguageInfo.GetFlag(CoreLanguageSystem.currentLanguage);
    }


    #region entry functions

    static void SoundCallFunction(object o)
    {
        CoreBasePrefs.soundMuted = !CoreBasePrefs.soundMuted;
    }

    static void LayoutCallFunction(object o)
    {
        // If the main infobox exists, it is first switched back to its article content, and then
        // the layout infobox is created.
        if (CoreUIMainInfoboxContent.instance != null)
        {
            CoreUIMainInfoboxContent.instance.ShowArticleContent();
        }
        CoreUIInfoboxManager.CreateLayoutInfobox();
    }

    static void TutorialCallFunction(object o)
    {
    }

    static void NewsCallFunction(object o)
    {
        // Unlike the layout handler, this switches the main infobox back only when a news infobox
        // also exists.
        if (CoreUINewsInfoboxContent.instance != null && CoreUIMainInfoboxContent.instance != null)
        {
            CoreUIMainInfoboxContent.instance.ShowArticleContent();
        }
        CoreUIInfoboxManager.CreateNewsInfobox();
    }
    static void UpdateCallFunction(object o)
    {
        if (CoreUINewsInfoboxContent.instance != null && CoreUIMainInfoboxContent.instance != null)
        {
            CoreUIMainInfoboxContent.instance.ShowArticleContent();
        }
        CoreUpdateManager.CheckForUpdates(true);
    }

    static void MailCallFunction(object o)
    {
        if (CoreUIMainInfoboxContent.instance != null)
        {
            CoreUIMainInfoboxContent.instance.ShowArticleContent();
        }
        // Open Mail infobox
        CoreUIInfoboxManager.CreateMailInfobox();
    }

    static void ResetSettingsCallFunction(object o)
    {
        // This deletes every PlayerPrefs key, not only those used by this menu, and then resets
        // CoreUILayout.
        PlayerPrefs.DeleteAll();
        CoreUILayout.Reset();
        // Moves the current entry up to its parent after the reset.
        currentOptionsEntry = currentOptionsEntry.parent;
    }

    static void LanguageCallFunction(object o)
    {
        // An argument that is not a CoreLanguageInfo becomes null through the as cast.
        CoreLanguageSystem.currentLanguage = o as CoreLanguageInfo;
        if (CoreUIMainInfoboxContent.instance != null)
        {
            CoreUIMainInfoboxContent.instance.ShowArticleContent();
        }
        // Localized texts are reloaded before language_changed is dispatched, so listeners already
        // find texts in the new language.
        CoreUITextSetter.ReloadAllLocalizedTexts();
        CoreEventSystem.DispatchEvent("language_changed");
    }

    #endregion
}
