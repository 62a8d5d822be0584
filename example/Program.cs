/*
 * Builds a single scene entirely in code, fills the inspector fields of each component, then
 * drives the scene like a user and prints one tagged line per observation. Main wires the objects
 * together and keeps the references that the step methods receive. The steps run in a fixed order,
 * and each starts from the state the previous one left, such as the current language, the current
 * view and the open menus. Host.RunFrame advances frames between actions so that per-frame logic
 * and animations can move. The helpers at the end create child objects, stretch rects and format
 * the printed values.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unity's part: builds one scene in code as the editor would (GameObjects, components and the
/// fields the inspector sets), then runs frames and acts as a user, printing what each part did.
/// </summary>
static class Program
{
    static void Main()
    {
        // The scene is loaded by name before any object is built, and the navigator's first print
        // later reports SceneSupplier.currentScene.
        SceneManager.LoadScene("Introduction");

        // The scene. Objects whose Awake reads inspector fields are built inactive, as a scene
        // file sets the fields before Awake.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("Core").AddComponent<CoreBase>();
        new GameObject("Book").AddComponent<BookControl>();
        // Stretch gives the canvas a RectTransform anchored to fill its parent with no offsets,
        // and every UI child below hangs off it.
        RectTransform canvas = Stretch(new GameObject("Canvas"));

        // Child creates a named GameObject under the given parent and returns its component of
        // type T, so fields can be assigned right away; the navigator's title text, title row and
        // both switch buttons are its own children.
        CoreUINavigator navigator = Child<CoreUINavigator>("Navigator", canvas);
        navigator.sceneName = Child<RectTransform>("SceneName", navigator.transform);
        navigator.textSetter = TextSetter("Title", navigator.transform);
        navigator.textLayoutElement = Child<LayoutElement>("TitleRow", navigator.transform);
        navigator.switchLeftButton = Child<Button>("Left", navigator.transform);
        navigator.switchRightButton = Child<Button>("Right", navigator.transform);

        // The main infobox gets a text setter child, and the Core step reads that child's Text
        // after ShowArticleContent.
        CoreUIMainInfoboxContent mainInfobox = Child<CoreUIMainInfoboxContent>("MainInfobox", canvas);
        mainInfobox.textSetter = TextSetter("Article", mainInfobox.transform);

        BookMenuSystem menuSystem = Child<BookMenuSystem>("Menus", canvas);
        // The marking menu's CanvasGroup sits on its own object while its colour Image is a child;
        // the Book step reads that image's colour after a colour is picked.
        BookMarkingMenu markingMenu = Child<BookMarkingMenu>("MarkingMenu", menuSystem.transform);
        markingMenu.canvasGroup = markingMenu.gameObject.AddComponent<CanvasGroup>();
        markingMenu.colorImage = Child<Image>("Colour", markingMenu.transform);
        // The colour menu object is created inactive and only activated by the SetActive(true)
        // below, after its canvas group, close button and button template are in place.
        GameObject colorMenuObject = Inactive("ColorMenu", menuSystem.transform);
        BookMarkingColorSelectionMenu colorMenu = colorMenuObject.AddComponent<BookMarkingColorSelectionMenu>();
        colorMenu.canvasGroup = colorMenuObject.AddComponent<CanvasGroup>();
        colorMenu.closeButton = Child<CoreUIButton>("Close", colorMenu.transform);
        // The colour button template stays inactive under a Colours child, so it is never shown
        // itself; it carries the Image and CoreUIButton added next.
        colorMenu.colorButtonPrefab = Inactive("ColorButton", Child<RectTransform>("Colours", colorMenu.transform));
        colorMenu.colorButtonPrefab.AddComponent<Image>();
        colorMenu.colorButtonPrefab.AddComponent<CoreUIButton>();
        colorMenuObject.SetActive(true);
        // The menu system receives both sub-menus in this order: the marking menu first, then the
        // colour menu.
        menuSystem.menus = new BookTopSubMenu[] { markingMenu, colorMenu };

        GameObject uiRoot = new GameObject("UIRoot");
        UIRoot root = uiRoot.AddComponent<UIRoot>();
        // Two pages sit under the UI root. The first keeps its default page value and the second
        // is set to 1, and the figure and text below belong to the first.
        BookPageView page = Child<BookPageView>("Page 0", uiRoot.transform);
        Child<BookPageView>("Page 1", uiRoot.transform).page = 1;
        GameObject figure = new GameObject("Figure");
        figure.transform.SetParent(page.transform);
        // The figure widget is given 400x300, and the jitter step later sets it to 402x300, two
        // units wider.
        figure.AddComponent<UIWidget>().SetDimensions(400, 300);
        BookContent content = figure.AddComponent<BookContent>();
        content.zoomPossible = true;
        content.backgroundType = BookInteractionElement.BackgroundType.BLACK;
        // The content sends its own clicks and horizontal drags to itself, so the Interaction
        // prints name the figure as the receiver.
        content.clickNotify = content;
        content.horizontalDragNotify = content;
        // The label shows the same sentence as the data text; the marking made in the Book step
        // uses the phrase "around the nucleus", which occurs in this sentence.
        BookTextData textData = Child<BookTextData>("Text", page.transform);
        textData.label = textData.gameObject.AddComponent<UILabel>();
        textData.text = "Electrons move around the nucleus in shells.";
        textData.label.text = textData.text;
        // The chapter background sprite carries a ChapterPage component, and the Core step prints
        // its width and height before and after a screen size change.
        UISprite chapterBackground = Child<UISprite>("ChapterBackground", uiRoot.transform);
        chapterBackground.gameObject.AddComponent<ChapterPage>();

        // BurgerMenu builds the whole menu tree, including every button the steps click.
        BookBurgerMenu burger = BurgerMenu(canvas);
        BookMainMenuButton mainMenuButton = Child<BookMainMenuButton>("MainMenuButton", canvas);
        mainMenuButton.image = mainMenuButton.gameObject.AddComponent<Image>();
        mainMenuButton.coreUIButton = mainMenuButton.gameObject.AddComponent<CoreUIButton>();
        // Clicking the main menu button calls BookBurgerMenu.Open, which is how the Book step
        // opens the menu through a click.
        mainMenuButton.coreUIButton.callbackFunction = BookBurgerMenu.Open;
        // There are two colour sets, white and a dark grey at 0.2 per channel, and the prints show
        // which one the button carries in each view.
        mainMenuButton.lightSet = Color.white;
        mainMenuButton.darkSet = new Color(0.2f, 0.2f, 0.2f, 1f);
        // The static interactable flag is set before the first frame, and the Book step later
        // switches it off and back on.
        BookMainMenuButton.interactable = true;
        BookLanguageSwitcher switcher = Child<BookLanguageSwitcher>("LanguageSwitcher", canvas);
        switcher.flagImage = switcher.gameObject.AddComponent<Image>();

        // The atom controls have a play/pause button and a speed slider whose Slider has a maximum
        // of 3 and starts at 1. A separate Atom object carries a ControlAtomSpeed that starts at
        // speed 0.5.
        AtomControlBase atom = Child<AtomControlBase>("AtomControls", canvas);
        atom.playPauseButton = Child<CoreUIEventButton>("PlayPause", atom.transform);
        atom.speedSlider = Child<CoreUISpeedSlider>("Speed", atom.transform);
        atom.speedSlider.slider = atom.speedSlider.gameObject.AddComponent<Slider>();
        atom.speedSlider.slider.maxValue = 3f;
        atom.speedSlider.value = 1f;
        atom.speedController = new GameObject("Atom").AddComponent<ControlAtomSpeed>();
        atom.speedController.speed = 0.5f;

        // The blocker is an inactive template under the UI root, with its widget and UIRoot filled
        // in. The container on the UI root takes it as its prefab, and CreateBlockingRect in the
        // Interaction step goes through that container.
        GameObject blockerTemplate = Inactive("Blocker", uiRoot.transform);
        BookNGUIBlockingRect blocker = blockerTemplate.AddComponent<BookNGUIBlockingRect>();
        blocker.widget = blockerTemplate.AddComponent<UIWidget>();
        blocker.root = root;
        uiRoot.AddComponent<BookNGUIBlockingRectContainer>().prefab = blockerTemplate;

        // One frame runs after the whole scene exists and before any step reads its state.
        Host.RunFrame();
        // The steps share state and must run in this order; for example, Core returns the language
        // to English at its end, and Book leaves the view and the menus that Interaction starts
        // from.
        Core(navigator, mainInfobox, chapterBackground);
        Atom(atom);
        Options();
        Book(burger, mainMenuButton, switcher, colorMenu, markingMenu, textData, content);
        Interaction(content, canvas, burger, mainMenuButton);
        Statics(canvas);
    }

    /// <summary>
    /// Exercises the navigator, a language change, a screen resize and a layout infobox's cycle of
    /// opening, hiding, showing and closing, printing the state after each.
    /// </summary>
    static void Core(CoreUINavigator navigator, CoreUIMainInfoboxContent mainInfobox, UISprite chapterBackground)
    {
        Print("navigator", "scene " + SceneSupplier.currentScene + ", title \"" + navigator.textSetter.textField.text + "\", left " + navigator.switchLeftButton.interactable + ", right " + navigator.switchRightButton.interactable);
        // Runs the German language entry's callFunction on its own dataObject, the same way the
        // Call helper does; the next print shows the title after the change.
        CoreUIOptionsMenu.GetOptionsEntry("language_German").callFunction(CoreUIOptionsMenu.GetOptionsEntry("language_German").dataObject);
        Print("navigator", "after the language change to " + CoreLanguageSystem.currentLanguage.id + ": title \"" + navigator.textSetter.textField.text + "\"");
        // SwitchRight and then SwitchLeft move away and back. After the first move the print also
        // shows CoreUIMainInfoboxContent.currentArticle, and ShowArticleContent then displays that
        // article.
        navigator.SwitchRight();
        Print("navigator", "SwitchRight: scene " + SceneSupplier.currentScene + ", title \"" + navigator.textSetter.textField.text + "\", linked article " + CoreUIMainInfoboxContent.currentArticle);
        mainInfobox.ShowArticleContent();
        Print("infobox", "main infobox shows \"" + mainInfobox.textSetter.textField.text + "\"");
        navigator.SwitchLeft();
        Print("navigator", "SwitchLeft: scene " + SceneSupplier.currentScene + ", title \"" + navigator.textSetter.textField.text + "\"");
        // The language is set back to English and every localized text is reloaded, so the steps
        // that follow start in English.
        BookLanguageSystem.SetLanguage("en");
        CoreUITextSetter.ReloadAllLocalizedTexts();

        Print("chapter page", "background " + chapterBackground.width + "x" + chapterBackground.height);
        // The screen is shrunk to 1280x720 and a frame runs before the print. It is then set back
        // to 1920x1080 with another frame, because later pointer and touch positions such as (960,
        // 540) are the centre of 1920x1080.
        Screen.width = 1280;
        Screen.height = 720;
        Host.RunFrame();
        Print("chapter page", "Screen is now 1280x720, background " + chapterBackground.width + "x" + chapterBackground.height);
        Screen.width = 1920;
        Screen.height = 1080;
        Host.RunFrame();

        // The id set here is what GetObjectById("layout") looks up below, both while the infobox
        // is alive and after it is destroyed.
        CoreUIObject infobox = CoreUIInfoboxManager.CreateLayoutInfobox();
        infobox.id = "layout";
        Host.RunFrame();
        // Three samples taken 8 frames apart, at 0, 8 and 16 frames after the first frame, show
        // how alpha, scale and interactable change while the infobox opens.
        for (int i = 0; i < 3; i++)
        {
            Print("core ui object", "opening: alpha " + infobox.canvasGroup.alpha.ToString("F2") + ", scale " + infobox.rectTransform.localScale.x.ToString("F2") + ", interactable " + infobox.canvasGroup.interactable);
            Host.RunFrame(8);
        }
        // The pointer is placed at the screen centre before the objects under it are counted.
        Input.mousePosition = new Vector3(960f, 540f, 0f);
        Print("core ui object", "GetObjectById(\"layout\") found: " + (CoreUIObject.GetObjectById("layout") == infobox) + ", under the pointer: " + CoreUIObject.GetObjectsUnderPointer().Length);
        // Hiding and showing each get 16 frames before their print. The hidden print counts the
        // objects under the pointer again, to compare with the count above.
        infobox.hidden = true;
        Host.RunFrame(16);
        Print("core ui object", "hidden: alpha " + infobox.canvasGroup.alpha.ToString("F2") + ", hidingPercent " + infobox.hidingPercent.ToString("F2") + ", under the pointer (hidden skipped): " + CoreUIObject.GetObjectsUnderPointer().Length);
        infobox.hidden = false;
        Host.RunFrame(16);
        Print("core ui object", "shown again: alpha " + infobox.canvasGroup.alpha.ToString("F2"));
        // After Close, one print at 8 frames catches the closing alpha. A second print, 18 frames
        // after Close, checks the kept reference against null and repeats the id lookup.
        infobox.Close();
        Host.RunFrame(8);
        Print("core ui object", "closing: alpha " + infobox.canvasGroup.alpha.ToString("F2"));
        Host.RunFrame(10);
        Print("core ui object", "closed and destroyed: " + (infobox == null) + ", GetObjectById(\"layout\") " + (CoreUIObject.GetObjectById("layout") == null ? "null" : "found"));
    }

    /// <summary>
    /// Reads the Atom object's z rotation before and after 30 frames, which the print labels as 0.5
    /// s, and then pauses and resumes through the play/pause button.
    /// </summary>
    static void Atom(AtomControlBase atom)
    {
        float before = atom.speedController.transform.localEulerAngles.z;
        Host.RunFrame(30);
        Print("atom", "turning at " + atom.speedController.speed + " turns/s: " + before.ToString("F0") + " -> " + atom.speedController.transform.localEulerAngles.z.ToString("F0") + " degrees in 0.5 s; slider max " + atom.speedSlider.maxValue);
        // The first click pauses, and HeartAnimatorBase.globalAnimPercent is read right after it,
        // so the print can show whether the value stays put across 30 frames.
        atom.playPauseButton.OnClick();
        float paused = HeartAnimatorBase.globalAnimPercent;
        Host.RunFrame(30);
        Print("atom", "pause: playing " + atom.isPlaying + ", speed " + atom.speedController.speed + ", animation stays at " + paused.ToString("F3") + " -> " + HeartAnimatorBase.globalAnimPercent.ToString("F3"));
        // The second click resumes, and the slider is set to 2 before the start value is read, so
        // the 9 frames that follow are measured at the new setting.
        atom.playPauseButton.OnClick();
        atom.speedSlider.value = 2f;
        float resumed = HeartAnimatorBase.globalAnimPercent;
        Host.RunFrame(9);
        Print("atom", "resume: playing " + atom.isPlaying + ", speed " + atom.speedController.speed + "; slider 2 advances the animation " + resumed.ToString("F3") + " -> " + HeartAnimatorBase.globalAnimPercent.ToString("F3") + " in 0.15 s (it loops at 1)");
    }

    /// <summary>
    /// Prints the options tree, then runs entries by id and prints their effects.
    /// </summary>
    static void Options()
    {
        string tree = string.Empty;
        foreach (CoreUIOptionsMenuEntry entry in CoreUIOptionsMenu.optionEntries)
        {
            // Each entry is printed as its uniqueID plus "<" and its parent's id when it has a
            // parent; for example, id x with parent y gives "x<y".
            tree += entry.uniqueID + (entry.parent != null ? "<" + entry.parent.uniqueID : string.Empty) + " ";
        }
        Print("options", "tree: " + tree.Trim());
        // The sound entry runs twice, so the prints show the muted flag and the icon name after
        // each toggle.
        CoreUIOptionsMenuEntry sound = CoreUIOptionsMenu.GetOptionsEntry("sound");
        sound.callFunction(sound.dataObject);
        Print("options", "sound: muted " + CoreBasePrefs.soundMuted + ", icon " + sound.getIconFunction().name);
        sound.callFunction(sound.dataObject);
        Print("options", "sound: muted " + CoreBasePrefs.soundMuted + ", icon " + sound.getIconFunction().name);
        Call("layout");
        Print("options", "layout: layout infobox open " + Exists<CoreUIObject>("CoreUILayoutInfobox(Clone)"));
        Call("news");
        Print("options", "news: news infobox open " + (CoreUINewsInfoboxContent.instance != null));
        Print("options", "update:");
        Call("update");
        // Before reset, the current entry is set to reset itself, sound is muted and the opening
        // duration is set to 1, so the print can show which of these reset changes.
        CoreUIOptionsMenu.currentOptionsEntry = CoreUIOptionsMenu.GetOptionsEntry("reset");
        CoreBasePrefs.soundMuted = true;
        CoreUILayout.openingDuration = 1f;
        Call("reset");
        Print("options", "reset: muted " + CoreBasePrefs.soundMuted + ", opening duration " + CoreUILayout.openingDuration + ", menu back at " + CoreUIOptionsMenu.currentOptionsEntry.uniqueID);
        // The listener is registered only around the two language calls, so LanguageChanged prints
        // for each language_changed dispatch they cause.
        CoreEventSystem.AddEventListener("language_changed", LanguageChanged);
        Call("language_German");
        Call("language_English");
        CoreEventSystem.RemoveEventListener("language_changed", LanguageChanged, true);
        // After the removal, GetOptionsEntry("about") is printed as either null or an entry.
        CoreUIOptionsMenu.RemoveOptionsEntry("about");
        Print("options", "RemoveOptionsEntry(\"about\"): GetOptionsEntry gives " + (CoreUIOptionsMenu.GetOptionsEntry("about") == null ? "null" : "an entry"));
    }

    /// <summary>
    /// Event callback that prints the native name of the current language each time
    /// language_changed is dispatched.
    /// </summary>
    static void LanguageChanged()
    {
        Print("options", "language entry: current language " + CoreLanguageSystem.currentLanguage.nativeName + ", \"language_changed\" dispatched");
    }

    /// <summary>
    /// Walks through the book UI: the main menu button's colours and fade, burger menu navigation,
    /// a text marking with colour and copy, language switching, layout fonts, and finally share and
    /// quit.
    /// </summary>
    static void Book(BookBurgerMenu burger, BookMainMenuButton mainMenuButton, BookLanguageSwitcher switcher, BookMarkingColorSelectionMenu colorMenu, BookMarkingMenu markingMenu, BookTextData textData, BookContent content)
    {
        // 20 frames let the main menu button settle in the chapter view before its colour and
        // clickability are read.
        Host.RunFrame(20);
        Print("main menu button", "chapter view: colour " + mainMenuButton.image.color + ", clickable " + mainMenuButton.coreUIButton.interactable);
        // SetView switches to the page view with both numeric arguments at zero, and one frame
        // runs before the colour is read.
        BookControl.SetView(BookView.PageView, 0, 0);
        Host.RunFrame();
        Print("main menu button", "page view: colour " + mainMenuButton.image.color);
        // The static flag stays off for 20 frames, the print reads alpha, scale and clickability,
        // and then the flag is on again for another 20 frames.
        BookMainMenuButton.interactable = false;
        Host.RunFrame(20);
        Print("main menu button", "faded: alpha " + mainMenuButton.image.color.a.ToString("F2") + ", scale " + mainMenuButton.transform.localScale.x.ToString("F2") + ", clickable " + mainMenuButton.coreUIButton.interactable);
        BookMainMenuButton.interactable = true;
        Host.RunFrame(20);

        // The click goes through callbackFunction, which Main set to BookBurgerMenu.Open. The
        // state is printed at once and again after 25 frames of sliding.
        mainMenuButton.coreUIButton.OnClick();
        Print("burger menu", "main menu button clicked: " + burger.showingState + ", book interactable " + BookControl.interactable);
        Host.RunFrame(25);
        Print("burger menu", "after the slide: " + burger.showingState + "; page view buttons: chapter " + Buttons(burger.chapterButton) + ", page " + Buttons(burger.pageButton) + ", sketch " + Buttons(burger.sketchButton));
        // Each menu button click is followed by frames so the menu can finish moving before the
        // view is read, and Open is called directly to bring the menu back.
        burger.sketchButton.coreUIButton.OnClick();
        Host.RunFrame(25);
        Print("burger menu", "sketch button: view " + BookControl.currentView + ", menu " + burger.showingState + ", active " + burger.gameObject.activeSelf + ", book interactable " + BookControl.interactable);
        BookBurgerMenu.Open();
        Host.RunFrame(25);
        burger.markingButton.coreUIButton.OnClick();
        Host.RunFrame(25);
        Print("burger menu", "marking button: view " + BookControl.currentView);

        // A marking on the page's text is made current before the colour menu opens, so the picked
        // colour has a marking to apply to.
        BookContentTextMarkingData marking = new BookContentTextMarkingData();
        marking.textData = textData;
        marking.text = "around the nucleus";
        BookTextData.SetCurrentMarking(marking);
        colorMenu.Open();
        Print("marking", "colour menu opened with " + colorMenu.colorButtons.Length + " colour buttons");
        // Index 3 needs at least four colour buttons, and the print above shows how many exist.
        colorMenu.colorButtons[3].OnClick();
        Print("marking", "colour 3 clicked: last used " + BookContentTextMarkingData.lastUsedColor + ", label \"" + textData.label.text + "\", marking menu colour " + markingMenu.colorImage.color);
        // The colour menu is closed and the burger menu reopened before each copy button. The
        // detail copy's newlines are printed escaped, so each output entry stays on one line.
        colorMenu.closeButton.OnClick();
        BookBurgerMenu.Open();
        Host.RunFrame(25);
        burger.copyMarkingButton.coreUIButton.OnClick();
        Print("burger menu", "copy: clipboard \"" + GUIUtility.systemCopyBuffer + "\"");
        BookBurgerMenu.Open();
        Host.RunFrame(25);
        burger.copyMarkingDetailButton.coreUIButton.OnClick();
        Print("burger menu", "copy detail: clipboard \"" + GUIUtility.systemCopyBuffer.Replace("\n", "\\n") + "\"");
        Host.RunFrame(25);

        // SetView with only the view argument returns to the page view before the language button
        // is tried.
        BookControl.SetView(BookView.PageView);
        BookBurgerMenu.Open();
        Host.RunFrame(25);
        burger.languageButton.coreUIButton.OnClick();
        Print("burger menu", "language button: language " + CoreLanguageSystem.currentLanguage.id + ", button flag " + burger.languageButton.image.sprite.name);
        // Escape is held for exactly one frame and then released, and 25 frames pass before the
        // menu state is printed.
        Input.SetKey(KeyCode.Escape, true);
        Host.RunFrame();
        Input.SetKey(KeyCode.Escape, false);
        Host.RunFrame(25);
        Print("burger menu", "Escape: " + burger.showingState);

        // SwitchLanguage runs once normally and once with BookControl.editMode set only around
        // that call, so the two prints can be compared.
        switcher.SwitchLanguage();
        Print("language switcher", "switched: language " + CoreLanguageSystem.currentLanguage.id + ", flag " + switcher.flagImage.sprite.name);
        BookControl.editMode = true;
        switcher.SwitchLanguage();
        BookControl.editMode = false;
        Print("language switcher", "switched in edit mode: language " + CoreLanguageSystem.currentLanguage.id + ", flag " + switcher.flagImage.sprite.name);

        // A second UILabel on the text object receives the chapter head title font from
        // BookLayout, and the same print reads two layout colours by index.
        UILabel headline = textData.gameObject.AddComponent<UILabel>();
        BookLayout.SetUILabelFont(headline, BookFontType.CHAPTER_HEAD_TITLE);
        Print("layout", "chapter head title font " + headline.trueTypeFont.name + " size " + headline.fontSize + "; marking colour 2 " + BookLayout.GetMarkingColor(2, false) + ", sketch colour 3 " + BookLayout.GetSketchColor(3));

        // Share and quit each open the menu first. After quit, Close(true) is called directly and
        // 5 frames run.
        BookBurgerMenu.Open();
        Host.RunFrame(25);
        Print("burger menu", "share:");
        burger.shareButton.coreUIButton.OnClick();
        Print("burger menu", "shared: menu " + burger.showingState + ", view " + BookControl.currentView);
        Host.RunFrame(5);
        BookBurgerMenu.Open();
        Host.RunFrame(25);
        Print("burger menu", "quit:");
        burger.quitButton.coreUIButton.OnClick();
        BookBurgerMenu.Close(true);
        Host.RunFrame(5);
    }

    /// <summary>
    /// Drives BookContent through a press, a drag and a two-finger gesture, into fullscreen and
    /// back, then checks jitter counting, blocking rects, media files and removal.
    /// </summary>
    static void Interaction(BookContent content, RectTransform canvas, BookBurgerMenu burger, BookMainMenuButton mainMenuButton)
    {
        // With touch id -1 and no touches set, a press and release without a drag is printed as a
        // Click sent to the clickNotify target.
        UICamera.currentTouchID = -1;
        content.OnPress(true);
        content.OnPress(false);
        Print("interaction", "press and release without a drag: Click sent to " + content.clickNotify.name + " (touch id " + BookInteractionElement.lastPressedId + ")");
        // One finger at the centre with touch id 0: the print shows the element waiting for a
        // second finger. A drag of (12, 3) then goes to horizontalDragNotify, and the print checks
        // whether touch1Element is null afterwards.
        Input.SetTouches(new Vector2(960f, 540f));
        UICamera.currentTouchID = 0;
        content.OnPress(true);
        Print("interaction", "finger down: waiting for a second finger on " + BookInteractionElement.touch1Element.name);
        content.OnDrag(new Vector2(12f, 3f));
        Print("interaction", "drag (12, 3): sent to " + content.horizontalDragNotify.name + ", the pending pinch is dropped: " + (BookInteractionElement.touch1Element == null));
        content.OnPress(false);

        // Two fingers start 120 apart, at x 900 and 1020. The mouse is moved onto each finger
        // before its press; the first press still uses touch id 0 from above and the second uses
        // id 1.
        Vector2 left = new Vector2(900f, 540f);
        Vector2 right = new Vector2(1020f, 540f);
        Input.SetTouches(left, right);
        Input.mousePosition = left;
        content.OnPress(true);
        Input.mousePosition = right;
        UICamera.currentTouchID = 1;
        content.OnPress(true);
        // Each step moves both fingers 20·i out from their start and runs a frame, so at i = 4
        // they sit at 820 and 1100, which is 280 apart and 160 more than at the start.
        for (int i = 1; i <= 4; i++)
        {
            Input.SetTouches(left - new Vector2(20f * i, 0f), right + new Vector2(20f * i, 0f));
            Host.RunFrame();
        }
        // One extra frame runs before the size is read.
        Host.RunFrame();
        Print("two fingers", "fingers spread by 160: size " + BookInteractionElement.GetDimensions(content.GetUIRect()));
        // Each finger is released under its own touch id. 10 frames later the print checks for the
        // fullscreen background while the animation runs, and 30 more frames let it finish.
        UICamera.currentTouchID = 0;
        content.OnPress(false);
        UICamera.currentTouchID = 1;
        content.OnPress(false);
        Host.RunFrame(10);
        Print("two fingers", "released past the threshold: animating, background " + (Exists<UIPanel>("FullscreenBackground(Clone)") ? "shown" : "none"));
        Host.RunFrame(30);
        // The last entry of activeElementHierarchy is printed as the innermost element, which
        // requires the list to be non-empty.
        Print("two fingers", "fullscreen " + content.IsFullscreen() + ", size " + BookInteractionElement.GetDimensions(content.GetUIRect()) + ", view " + BookControl.currentView + ", innermost element " + BookInteractionElement.activeElementHierarchy[BookInteractionElement.activeElementHierarchy.Count - 1].name + ", main menu button over the BLACK background " + mainMenuButton.image.color);
        // With the content enlarged, the burger menu buttons are printed again. The page button is
        // then clicked, and the state is read after 10 frames and again after 30 more.
        BookBurgerMenu.Open();
        Host.RunFrame(25);
        Print("burger menu", "content view buttons: chapter " + Buttons(burger.chapterButton) + ", page " + Buttons(burger.pageButton) + ", content " + Buttons(burger.contentButton) + ", sketch " + Buttons(burger.sketchButton));
        burger.pageButton.coreUIButton.OnClick();
        Host.RunFrame(10);
        Print("two fingers", "page button, zooming back: view " + BookControl.currentView + ", main menu button over the " + BookInteractionElement.GetCurrentBackgroundType() + " background " + mainMenuButton.image.color);
        Host.RunFrame(30);
        Print("two fingers", "page button: view " + BookControl.currentView + ", elements in the hierarchy " + BookInteractionElement.activeElementHierarchy.Count + ", fullscreen " + content.IsFullscreen() + ", size " + BookInteractionElement.GetDimensions(content.GetUIRect()) + ", background " + (Exists<UIPanel>("FullscreenBackground(Clone)") ? "shown" : "gone"));
        // GoFullscreen and GoUnFullscreen are called with true and no frames in between, and each
        // result is printed at once.
        content.GoFullscreen(true);
        Print("two fingers", "GoFullscreen(noAnimation): fullscreen " + content.IsFullscreen() + ", view " + BookControl.currentView);
        content.GoUnFullscreen(true);
        Print("two fingers", "GoUnFullscreen(noAnimation): fullscreen " + content.IsFullscreen() + ", view " + BookControl.currentView);
        // The watcher starts from the current rect. It runs one check, then the content is resized
        // to 402x300 and checked again, with no frames in between, and jitterTimes is printed.
        NGUIJitterWatcher watcher = new NGUIJitterWatcher(content, content.GetUIRect());
        watcher.CheckForJitter();
        content.SetDimenstions(new Vector2(402f, 300f));
        watcher.CheckForJitter();
        Print("jitter watcher", "two size changes within a second: jitter counted " + watcher.jitterTimes);

        // The toolbar spans the full width along the top edge: anchors run from (0,1) to (1,1),
        // the bottom offset is -100 and the top is 0, so it is 100 high. Setting offsetMin to -200
        // makes it 200 high, and a frame runs before each anchor print.
        RectTransform toolbar = Child<RectTransform>("Toolbar", canvas);
        toolbar.anchorMin = new Vector2(0f, 1f);
        toolbar.anchorMax = Vector2.one;
        toolbar.offsetMin = new Vector2(0f, -100f);
        toolbar.offsetMax = Vector2.zero;
        BookNGUIBlockingRect blocker = BookNGUIBlockingRectContainer.CreateBlockingRect(toolbar);
        Host.RunFrame();
        Print("blocking rect", "toolbar blocked: " + Anchors(blocker.widget));
        toolbar.offsetMin = new Vector2(0f, -200f);
        Host.RunFrame();
        Print("blocking rect", "toolbar grown to 200: " + Anchors(blocker.widget));

        // Images are fetched by type and name. A missing name is printed with its fileNotFound
        // flag and the size of the picture it carries.
        BookMediaFile picture = BookMediaFile.GetMediaFile(BookMediaFileType.IMAGE, "electron_shells.png");
        Print("media", "electron_shells.png: " + picture.picture.width + "x" + picture.picture.height + ", " + picture.fileSize + " bytes, not found " + picture.fileNotFound);
        BookMediaFile missing = BookMediaFile.GetMediaFile(BookMediaFileType.IMAGE, "missing.png");
        Print("media", "missing.png: not found " + missing.fileNotFound + ", shows the not-found icon " + missing.picture.width + "x" + missing.picture.height);
        // The callback is added before UpdateAllFiles, so its print shows whether that update
        // reloads missing.png.
        missing.mediaLoadedCallbackFunctions.Add(() => Print("media", "reloaded missing.png"));
        BookMediaFile.UpdateAllFiles();
        // Fetching the same type and name again is compared by reference with the first result.
        Print("media", "GetMediaFile finds the registered file again: " + (BookMediaFile.GetMediaFile(BookMediaFileType.IMAGE, "electron_shells.png") == picture));
        // After Kill, the print checks whether bookInteractionElements still contains the figure.
        BookInteractionElement.Kill(content);
        Print("interaction", "Kill: the figure is registered " + BookInteractionElement.bookInteractionElements.Contains(content));
    }

    /// <summary>
    /// Prints the results of the static helpers for resources, rect transforms, the screen and the
    /// scene.
    /// </summary>
    static void Statics(RectTransform canvas)
    {
        // Only the first line of the scenes list is printed.
        Print("resources", "GetResourcePartOfFullPath(\"Assets/Resources/core_static/flags/de.png\") = " + ResourceSupplier.GetResourcePartOfFullPath("Assets/Resources/core_static/flags/de.png") + ", scenes list: " + ResourceSupplier.LoadText("core_static/scenes").Split('\n')[0]);
        // The box is a new child with default RectTransform values, and (985, 565) lies 25 right
        // of and 25 above the 1920x1080 centre.
        RectTransform box = Child<RectTransform>("Box", canvas);
        Print("rect transform", "default box: screen rect " + RectTransformSupplier.GetScreenSpaceRect(box) + ", alternative " + RectTransformSupplier.GetScreenSpaceRectAlternative(box) + ", click at (985, 565) is at " + RectTransformSupplier.GetRelativeScreenPositionInRectTransform(box, new Vector2(985f, 565f)) + " of it");
        ScreenSupplier screen = new ScreenSupplier();
        // sizeChanged is read twice in a row, with the first result kept in first, so the print
        // shows both the first and the second read.
        bool first = screen.sizeChanged;
        Print("screen", "sizeChanged first " + first + ", then " + screen.sizeChanged + "; horizontal " + ScreenSupplier.isHorizontal + ", vertical " + ScreenSupplier.isVertical);
        Print("scene", "SceneSupplier.currentScene " + SceneSupplier.currentScene);
    }

    /// <summary>
    /// Returns true if any object of type T returned by FindObjectsOfType has exactly the given
    /// name, such as a clone's name ending in "(Clone)".
    /// </summary>
    static bool Exists<T>(string name) where T : Component
    {
        return Array.Exists(UnityEngine.Object.FindObjectsOfType<T>(), c => c.name == name);
    }

    /// <summary>
    /// Runs an options entry by id; an id with no entry gives a null entry, and the call on it then
    /// throws.
    /// </summary>
    static void Call(string id)
    {
        CoreUIOptionsMenuEntry entry = CoreUIOptionsMenu.GetOptionsEntry(id);
        entry.callFunction(entry.dataObject);
    }

    /// <summary>
    /// Formats a burger button as "on" or "off" by its CanvasGroup's interactable, appending
    /// "+highlight" when highlight is set, for example "on+highlight".
    /// </summary>
    static string Buttons(BookBurgerMenuButton button)
    {
        return (button.canvasGroup.interactable ? "on" : "off") + (button.highlight ? "+highlight" : string.Empty);
    }

    /// <summary>
    /// Lists the absolute values of the widget's four anchors for the blocking rect prints.
    /// </summary>
    static string Anchors(UIWidget widget)
    {
        return "left " + widget.leftAnchor.absolute + ", right " + widget.rightAnchor.absolute + ", bottom " + widget.bottomAnchor.absolute + ", top " + widget.topAnchor.absolute;
    }

    /// <summary>
    /// Every output line has the form "[part] text".
    /// </summary>
    static void Print(string part, string what)
    {
        Console.WriteLine("[" + part + "] " + what);
    }

    /// <summary>
    /// Creates the burger menu under the canvas with every region stretched to fill its parent. The
    /// Main rect carries the canvas group and scroll rect, its four content areas hold the buttons,
    /// and the marking and social blocks group the copy and share buttons by GameObject. The only
    /// back button sits in the language content.
    /// </summary>
    static BookBurgerMenu BurgerMenu(RectTransform canvas)
    {
        RectTransform menu = Child<RectTransform>("BurgerMenu", canvas);
        StretchRect(menu);
        BookBurgerMenu burger = menu.gameObject.AddComponent<BookBurgerMenu>();
        burger.mainRectTransform = StretchRect(Child<RectTransform>("Main", menu));
        burger.mainCanvasGroup = burger.mainRectTransform.gameObject.AddComponent<CanvasGroup>();
        burger.contentScrollRect = burger.mainRectTransform.gameObject.AddComponent<ScrollRect>();
        burger.outsideBackground = Child<Image>("Outside", menu);
        StretchRect(burger.outsideBackground.rectTransform);
        burger.mainContent = StretchRect(Child<RectTransform>("MainContent", burger.mainRectTransform));
        burger.languageContent = StretchRect(Child<RectTransform>("LanguageContent", burger.mainRectTransform));
        burger.preferencesContent = StretchRect(Child<RectTransform>("PreferencesContent", burger.mainRectTransform));
        burger.infoContent = StretchRect(Child<RectTransform>("InfoContent", burger.mainRectTransform));
        Transform buttons = burger.mainContent;
        burger.copyMarkingButton = MenuButton("CopyMarking", buttons);
        burger.copyMarkingDetailButton = MenuButton("CopyMarkingDetail", buttons);
        burger.markingBlock = new GameObject[] { burger.copyMarkingButton.gameObject, burger.copyMarkingDetailButton.gameObject };
        burger.chapterButton = MenuButton("Chapter", buttons);
        burger.pageButton = MenuButton("Page", buttons);
        burger.contentButton = MenuButton("Content", buttons);
        burger.tableOfContentsButton = MenuButton("TableOfContents", buttons);
        burger.sketchButton = MenuButton("Sketch", buttons);
        burger.markingButton = MenuButton("Marking", buttons);
        burger.languageButton = MenuButton("Language", buttons);
        burger.shareButton = MenuButton("Share", buttons);
        burger.socialBlock = new GameObject[] { burger.shareButton.gameObject };
        burger.quitButton = MenuButton("Quit", buttons);
        burger.backButtons = new BookBurgerMenuButton[] { MenuButton("Back", burger.languageContent) };
        return burger;
    }

    /// <summary>
    /// Each menu button gets a CanvasGroup, an Image, a Button and a CoreUIButton on one object;
    /// Buttons reads the canvas group, and clicks go through the CoreUIButton.
    /// </summary>
    static BookBurgerMenuButton MenuButton(string name, Transform parent)
    {
        BookBurgerMenuButton button = Child<BookBurgerMenuButton>(name, parent);
        button.canvasGroup = button.gameObject.AddComponent<CanvasGroup>();
        button.image = button.gameObject.AddComponent<Image>();
        button.button = button.gameObject.AddComponent<Button>();
        button.coreUIButton = button.gameObject.AddComponent<CoreUIButton>();
        return button;
    }

    /// <summary>
    /// Creates a named child with a CoreUITextSetter whose textField is a Text on the same object.
    /// </summary>
    static CoreUITextSetter TextSetter(string name, Transform parent)
    {
        CoreUITextSetter setter = Child<CoreUITextSetter>(name, parent);
        setter.textField = setter.gameObject.AddComponent<Text>();
        return setter;
    }

    /// <summary>
    /// If the new object already returns a component of type T from GetComponent, that component is
    /// reused instead of a second one being added.
    /// </summary>
    static T Child<T>(string name, Transform parent) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>
    /// The object is deactivated before it is parented, so it is inactive from the start; callers
    /// fill it and either activate it later or keep it as a template.
    /// </summary>
    static GameObject Inactive(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>
    /// Adds a RectTransform to the object and stretches it.
    /// </summary>
    static RectTransform Stretch(GameObject go)
    {
        return StretchRect(go.AddComponent<RectTransform>());
    }

    /// <summary>
    /// Anchors from (0,0) to (1,1) with zero offsets make the rect cover its parent exactly, and
    /// the same rect is returned so calls can be chained.
    /// </summary>
    static RectTransform StretchRect(RectTransform rect)
    {
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.offsetMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;
        return rect;
    }
}
