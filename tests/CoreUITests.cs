/*
 * Tests for the core UI scripts: the atom play/pause and speed controls, the options menu tree and
 * what each entry's callback does, the update check, button clicks and atom rotation. Every test
 * starts from the reset scene the constructor builds. Menu entries are looked up by id and run
 * through their own callback, the same path a menu click takes. Update checks are pointed at a
 * temporary file, and their printed output is captured so the tests can assert on it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoreUITests
{
    public CoreUITests() { TestScene.Reset(); }

    static CoreUIOptionsMenuEntry Entry(string id) { return CoreUIOptionsMenu.GetOptionsEntry(id); }

    /// <summary>
    /// Passes the entry's own dataObject to its callbackFunction. An unregistered id makes Entry
    /// return null, as the removal test shows, so this then throws.
    /// </summary>
    static void Call(string id) { Entry(id).callFunction(Entry(id).dataObject); }

    /// <summary>
    /// Lists every entry in tree order as "id:parentId". The root prints an empty parent because
    /// the null-conditional yields null there, so a tree reads like "root:,sound:root,...".
    /// </summary>
    static string Tree()
    {
        return string.Join(",", CoreUIOptionsMenu.optionEntries.Select(e => e.uniqueID + ":" + e.parent?.uniqueID));
    }

    /// <summary>
    /// Points the update manager at a temporary file holding content and returns whatever the
    /// action printed. The finally block restores the old URL and removes the file even when an
    /// assertion inside the action throws.
    /// </summary>
    static string WithVersionFile(string content, Action action)
    {
        string old = CoreUpdateManager.versionUrl, path = Path.GetTempFileName();
        try
        {
            // Null content deletes the fresh temp file, so the URL names a file that does not
            // exist and the check has to fail.
            if (content == null) File.Delete(path); else File.WriteAllText(path, content);
            CoreUpdateManager.versionUrl = "file://" + path;
            return TestScene.Output(action);
        }
        finally { CoreUpdateManager.versionUrl = old; File.Delete(path); }
    }

    [Fact]
    public void AtomControlPausesResumesAndAdvancesTheSharedAnimationBySliderValue()
    {
        // globalAnimPercent is static and shared by every animator, so it is saved here and put
        // back in the finally block.
        float old = HeartAnimatorBase.globalAnimPercent;
        try
        {
            var atom = TestScene.Add<AtomControlBase>("atom");
            atom.playPauseButton = TestScene.Add<CoreUIEventButton>("button");
            atom.speedSlider = TestScene.Add<CoreUISpeedSlider>("slider");
            atom.speedSlider.slider = atom.speedSlider.gameObject.AddComponent<Slider>();
            atom.speedController = TestScene.Add<ControlAtomSpeed>("atomModel");
            atom.speedController.speed = 0.5f;
            HeartAnimatorBase.globalAnimPercent = 0f;
            // The slider has only just been created, so after one frame the test expects the
            // slider maximum to be 3 and the shared value to stay at 0.
            Host.RunFrame(1);
            Assert.Equal(3f, atom.speedSlider.slider.maxValue);
            Assert.Equal(0f, HeartAnimatorBase.globalAnimPercent);

            atom.speedSlider.value = 2f;
            // Starting near the top of the range shows the wrap: three frames at slider value 2
            // move 0.95 forward by 0.1, and the test expects 0.05, not 1.05.
            HeartAnimatorBase.globalAnimPercent = 0.95f;
            Host.RunFrame(3);
            Assert.Equal(0.05f, HeartAnimatorBase.globalAnimPercent, 4);

            // The first click deactivates the button and sets the model speed to 0, and the shared
            // value then stays frozen through three more frames.
            atom.playPauseButton.OnClick();
            Assert.False(atom.playPauseButton.isActive);
            Assert.Equal(0f, atom.speedController.speed);
            Host.RunFrame(3);
            Assert.Equal(0.05f, HeartAnimatorBase.globalAnimPercent, 4);

            atom.playPauseButton.OnClick();
            Assert.True(atom.playPauseButton.isActive);
            Assert.Equal(0.5f, atom.speedController.speed);
            // The second click restores speed 0.5. With the slider hidden, six frames advance only
            // 0.1 (0.05 to 0.15), half the per-frame step seen at slider value 2.
            atom.speedSlider.hidden = true;
            Host.RunFrame(6);
            Assert.Equal(0.15f, HeartAnimatorBase.globalAnimPercent, 4);
        }
        finally { HeartAnimatorBase.globalAnimPercent = old; }
    }

    [Fact]
    public void InitBuildsTheTreeWithOptionalEntriesOnlyWhenTheyApply()
    {
        // Three languages give one child entry per language. Each child's id is built from the
        // English name, while its text shows the native name, as the Français check confirms.
        CoreLanguageSystem.supportedLanguages = new[] { new CoreLanguageInfo("en", "English", "English"), new CoreLanguageInfo("de", "German", "Deutsch"), new CoreLanguageInfo("fr", "French", "Français") };
        CoreUIOptionsMenu.Init();
        Assert.Equal("root:,sound:root,layout:root,language:root,language_English:language,language_German:language,language_French:language,news:root,update:root,"
            + "system:root,about:root,settings:system,version_info:system,reset:settings", Tree());
        Assert.Equal("Français", Entry("language_French").text);

        // With no sound, a mobile platform and a single language all set together, Init drops the
        // sound, language and update entries. It also rebuilds from scratch rather than adding to
        // the previous tree.
        CoreBase.appHasSound = false;
        Application.isMobilePlatform = true;
        CoreLanguageSystem.supportedLanguages = new[] { new CoreLanguageInfo("en", "English", "English") };
        CoreUIOptionsMenu.Init();
        Assert.Equal("root:,layout:root,news:root,system:root,about:root,settings:system,version_info:system,reset:settings", Tree());
        Assert.Same(CoreUIOptionsMenu.root, CoreUIOptionsMenu.currentOptionsEntry);

        // Removal drops the entry from both the lookup and the tree listing, leaving the other
        // entries in their order.
        CoreUIOptionsMenu.RemoveOptionsEntry("news");
        Assert.Null(Entry("news"));
        Assert.Equal("root:,layout:root,system:root,about:root,settings:system,version_info:system,reset:settings", Tree());
    }

    [Fact]
    public void SoundEntryTogglesMutingAndItsIconFollows()
    {
        CoreUIOptionsMenu.Init();
        Assert.Equal("icon_sound_on", Entry("sound").getIconFunction().name);
        // Each call flips the muted pref, and the icon function reads the pref again every time,
        // so the icon name follows each toggle.
        Call("sound");
        Assert.True(CoreBasePrefs.soundMuted);
        Assert.Equal("icon_sound_off", Entry("sound").getIconFunction().name);
        Call("sound");
        Assert.False(CoreBasePrefs.soundMuted);
        Assert.Equal("icon_sound_on", Entry("sound").getIconFunction().name);
    }

    [Fact]
    public void LayoutAndNewsEntriesOpenTheirInfoboxes()
    {
        CoreUIOptionsMenu.Init();
        Call("layout");
        // The layout entry's infobox is only there after a frame, found under a null id.
        Host.RunFrame(1);
        Assert.NotNull(CoreUIObject.GetObjectById(null));
        Assert.Null(CoreUINewsInfoboxContent.instance);
        Call("news");
        var first = CoreUINewsInfoboxContent.instance;
        Assert.NotNull(first.GetComponent<CoreUIObject>());
        // Opening news a second time replaces the static instance with a new one.
        Call("news");
        Assert.NotSame(first, CoreUINewsInfoboxContent.instance);
    }

    [Fact]
    public void UpdateEntryReportsAnAvailableUpdateAfterNewsWasOpened()
    {
        CoreUIOptionsMenu.Init();
        // News is opened first, and the update entry must then report the version read from the
        // file.
        Call("news");
        Assert.Contains("Update available: 2.0.0", WithVersionFile("2.0.0", () => Call("update")));
    }

    [Fact]
    public void ResetEntryClearsPrefsAndLayoutAndGoesUpOneLevel()
    {
        CoreUIOptionsMenu.Init();
        CoreBasePrefs.soundMuted = true;
        CoreUILayout.openingDuration = 1f;
        // Reset is invoked while it is the current entry, so going up one level lands on its
        // parent, settings.
        CoreUIOptionsMenu.currentOptionsEntry = Entry("reset");
        Call("reset");
        Assert.False(CoreBasePrefs.soundMuted);
        Assert.Equal(0.25f, CoreUILayout.openingDuration);
        Assert.Same(Entry("settings"), CoreUIOptionsMenu.currentOptionsEntry);
    }

    [Fact]
    public void LanguageEntrySwitchesLanguageAndReloadsTextsBeforeTheEvent()
    {
        var setter = TestScene.Add<CoreUITextSetter>("text");
        setter.textField = setter.gameObject.AddComponent<Text>();
        setter.SetLocalizedText(new CoreLanguageTextInfo("d0d8de6e-c2fc-4fa8-9e3c-142ac039ef21"));
        Assert.Equal("Sound", setter.textField.text);
        CoreUIOptionsMenu.Init();
        string seen = null;
        // The listener copies the text at the moment the event fires, so "Ton" proves the texts
        // were reloaded before the event was raised, not after.
        Action listener = () => seen = setter.textField.text;
        CoreEventSystem.AddEventListener("language_changed", listener);
        try { Call("language_German"); }
        finally { CoreEventSystem.RemoveEventListener("language_changed", listener, true); }
        Assert.Equal("de", CoreLanguageSystem.currentLanguage.id);
        Assert.Equal("Ton", seen);
    }

    [Fact]
    public void CheckForUpdatesReportsByVersionAndManualFlag()
    {
        Assert.Contains("Update available: 1.2.0", WithVersionFile("1.2.0\n", () => CoreUpdateManager.CheckForUpdates(false)));
        // Without the version file, a manual check reports that no update is available, while an
        // automatic one prints nothing. Likewise a failed automatic check stays silent, and only a
        // manual one reports the failure.
        Assert.Contains("No update available", TestScene.Output(() => CoreUpdateManager.CheckForUpdates(true)));
        Assert.Equal("", TestScene.Output(() => CoreUpdateManager.CheckForUpdates(false)));
        Assert.Contains("Update check failed", WithVersionFile(null, () => CoreUpdateManager.CheckForUpdates(true)));
        Assert.Equal("", WithVersionFile(null, () => CoreUpdateManager.CheckForUpdates(false)));
    }

    [Fact]
    public void ButtonClickRunsBothCallbacksWithTheValueOnlyWhileInteractable()
    {
        var button = TestScene.Add<CoreUIButton>("button");
        string calls = "";
        button.callbackFunction = () => calls += "plain;";
        button.advancedCallbackFunction = v => calls += "advanced " + v + ";";
        button.advancedCallbackFunctionValue = 7;
        // The plain callback runs first, then the advanced one with the stored value 7. A
        // non-interactable button runs neither.
        button.OnClick();
        Assert.Equal("plain;advanced 7;", calls);
        button.interactable = false;
        button.OnClick();
        Assert.Equal("plain;advanced 7;", calls);
    }

    [Fact]
    public void AtomSpeedTurnsItsTransformAboutZInTurnsPerSecond()
    {
        var atom = TestScene.Add<ControlAtomSpeed>("atom");
        atom.speed = 0.25f;
        // A quarter turn is 90 degrees about Z only, so this holds if the sixty frames add up to
        // one second of turning.
        Host.RunFrame(60);
        Assert.Equal(90f, atom.transform.localEulerAngles.z, 2);
        Assert.Equal(0f, atom.transform.localEulerAngles.x);
    }
}
