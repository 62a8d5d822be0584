/*
 * xUnit tests for the book's burger menu, main-menu button, language switcher, marking colours,
 * layout fonts and the static bookkeeping in BookControl. Each test gets a fresh scene from
 * TestScene.Reset in the constructor, creates components through the Add helpers and drives time
 * with Host.RunFrame, so many assertions depend on exactly how many frames have run. Build wires a
 * complete burger menu with two pages and a marking menu, and Look, Click and Escape turn button
 * state and input into short strings and single calls. Dispose puts back the static values that
 * some tests change.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Xunit.Assert;
using State = BookBurgerMenu.ShowingState;
using Bg = BookInteractionElement.BackgroundType;

public class BookTests : IDisposable
{
	/// <summary>
	/// Read once when the class is first used, so Dispose can restore the path that
	/// ShareClosesAllAndSharesAScreenshot extends with a unique folder.
	/// </summary>
	static readonly string dataPath = Application.persistentDataPath;
	BookBurgerMenu menu;
	BookMarkingMenu marking;
	BookPageView page0, page1;

	public BookTests() { TestScene.Reset(); }

	/// <summary>
	/// xUnit calls this after every test; both values are static and would otherwise carry into the
	/// next test.
	/// </summary>
	public void Dispose() { BookMainMenuButton.interactable = false; Application.persistentDataPath = dataPath; }

	/// <summary>
	/// Names the new object after its type and puts it under the parent's transform, or at the root
	/// when no parent is given.
	/// </summary>
	static T Add<T>(Component parent = null) where T : Component
		=> TestScene.Add<T>(typeof(T).Name, parent == null ? null : parent.transform);

	static RectTransform Rt(Component parent)
	{
		// Anchors span 0 to 1 on both axes, so the rect stretches with its parent instead of
		// keeping a fixed size.
		RectTransform r = Add<RectTransform>(parent);
		r.anchorMin = Vector2.zero; r.anchorMax = Vector2.one;
		return r;
	}

	static BookBurgerMenuButton Btn(Component parent)
	{
		// Gives the button every component the tests read through it: canvas group and Image for
		// Look, Button for its colour tint, CoreUIButton for Click.
		var b = Add<BookBurgerMenuButton>(parent);
		GameObject g = b.gameObject;
		b.canvasGroup = g.AddComponent<CanvasGroup>(); b.image = g.AddComponent<Image>();
		b.button = g.AddComponent<Button>(); b.coreUIButton = g.AddComponent<CoreUIButton>();
		return b;
	}

	static BookTextData Text(string text)
	{
		var data = Add<BookTextData>(); data.text = text;
		data.label = data.gameObject.AddComponent<UILabel>();
		return data;
	}

	void MarkingMenu()
	{
		marking = Add<BookMarkingMenu>();
		marking.canvasGroup = marking.gameObject.AddComponent<CanvasGroup>();
		marking.colorImage = Add<Image>(marking);
	}

	void Build()
	{
		page0 = Add<BookPageView>();
		// page1 gets page 1 so the language tests can see the active page move back to page0.
		page1 = Add<BookPageView>(); page1.page = 1;
		MarkingMenu();
		Add<BookMenuSystem>().menus = new BookTopSubMenu[] { marking };
		menu = Add<BookBurgerMenu>();
		RectTransform main = menu.mainRectTransform = Rt(menu);
		menu.mainCanvasGroup = menu.gameObject.AddComponent<CanvasGroup>();
		menu.outsideBackground = Add<Image>(menu);
		menu.mainContent = Rt(main); menu.languageContent = Rt(main);
		menu.preferencesContent = Rt(main); menu.infoContent = Rt(main);
		menu.contentScrollRect = Add<ScrollRect>(menu);
		// Fills every public field of type BookBurgerMenuButton by reflection, so each view button
		// gets its own fully built button without listing them here.
		foreach (FieldInfo f in typeof(BookBurgerMenu).GetFields())
			if (f.FieldType == typeof(BookBurgerMenuButton)) f.SetValue(menu, Btn(menu));
		menu.backButtons = new[] { Btn(menu) };
		// Three frames let start-up code run before a test begins.
		Host.RunFrame(3);
	}

	/// <summary>
	/// BurgerMenuSlidesAndHoldsTheBook reaches Open after 21 frames, so 25 leaves a margin.
	/// </summary>
	void OpenFully() { BookBurgerMenu.Open(); Host.RunFrame(25); }

	/// <summary>
	/// The key is down for exactly one frame, giving a single press.
	/// </summary>
	static void Escape() { Input.SetKey(KeyCode.Escape, true); Host.RunFrame(1); Input.SetKey(KeyCode.Escape, false); }

	/// <summary>
	/// Calls the handler directly, so no pointer input or raycast is involved.
	/// </summary>
	static void Click(BookBurgerMenuButton b) { b.coreUIButton.OnClick(); }

	[Fact]
	public void BurgerMenuSlidesAndHoldsTheBook()
	{
		Build();
		False(menu.gameObject.activeSelf);
		// After 10 frames the panel is mid-slide with offsetMin.x strictly between 1 and the width
		// minus 1, and after 21 it is open at 0; on closing the book stays blocked one more frame
		// and the panel is gone 20 frames later.
		BookBurgerMenu.Open(); Host.RunFrame(10);
		float x = menu.mainRectTransform.offsetMin.x;
		Equal(State.Opening, menu.showingState);
		True(x > 1f && x < menu.mainRectTransform.rect.width - 1f);
		False(BookControl.interactable);
		Host.RunFrame(11);
		Equal(State.Open, menu.showingState);
		Equal(0f, menu.mainRectTransform.offsetMin.x);
		BookBurgerMenu.Close(); Host.RunFrame(1);
		False(BookControl.interactable);
		Host.RunFrame(1);
		True(BookControl.interactable);
		Equal(State.Closing, menu.showingState);
		True(menu.mainRectTransform.offsetMin.x > 0f);
		Host.RunFrame(20);
		Equal(State.Closed, menu.showingState);
		False(menu.gameObject.activeSelf);
	}

	static string Look(BookBurgerMenuButton b)
	{
		// A tint alpha of 0.5 means highlighted and 0 means not; anything else fails. Alpha must
		// be 1 when interactable or highlighted, else 0.5. Letters: b both, h highlight only, i
		// interactable only, - neither; a highlighted but disabled button gives h with alpha 1.
		float tint = b.button.colors.normalColor.a;
		bool h = tint == 0.5f, i = b.canvasGroup.interactable;
		True(h || tint == 0f);
		Equal(i || h ? 1f : 0.5f, b.canvasGroup.alpha);
		return h ? (i ? "b" : "h") : (i ? "i" : "-");
	}

	[Fact]
	public void EachViewSetsItsButtons()
	{
		Build();
		// Each expected string follows the loop's button order: chapter, page, content, sketch,
		// marking, language; in PageView a chapter-opener page turns the sketch button from i to
		// -.
		foreach (var (view, opener, expected) in new[] { (BookView.ChapterView, false, "h----i"),
			(BookView.PageView, false, "ih-iii"), (BookView.PageView, true, "ih-i-i"),
			(BookView.Sketch, false, "ii-hi-"), (BookView.Marking, false, "ii-ih-"), (BookView.Inner_Content, false, "iih---") })
		{
			page0.pageData.isChapterOpener = opener;
			BookControl.currentView = view;
			BookBurgerMenu.Open();
			string shown = view.ToString();
			foreach (var b in new[] { menu.chapterButton, menu.pageButton, menu.contentButton, menu.sketchButton, menu.markingButton, menu.languageButton })
				shown += Look(b);
			Equal(view + expected, shown);
			BookBurgerMenu.Close(true);
		}
	}

	[Fact]
	public void ViewButtonsChangeTheViewAndClose()
	{
		Build();
		// The menu is opened once; after the first click it is already closing, so the later
		// clicks check that view buttons still respond while it closes.
		BookControl.currentView = BookView.PageView;
		OpenFully();
		foreach (var (b, view) in new[] { (menu.sketchButton, BookView.Sketch), (menu.markingButton, BookView.Marking),
			(menu.pageButton, BookView.PageView), (menu.chapterButton, BookView.ChapterView) })
		{
			Click(b);
			Equal(view, BookControl.currentView);
			Equal(State.Closing, menu.showingState);
		}
	}

	[Fact]
	public void LanguageButtonCyclesTwoLanguages()
	{
		Build();
		BookBurgerMenu.Open();
		// With the two default languages each click switches directly, to de and then back to en,
		// and both times moves the active page from page1 to page0.
		foreach (string id in new[] { "de", "en" })
		{
			BookPageView.activePage = page1;
			Click(menu.languageButton);
			Equal(id, menu.languageButton.image.sprite.name);
			Same(page0, BookPageView.activePage);
		}
	}

	[Fact]
	public void LanguageButtonSlidesToListWithMore()
	{
		// Three languages make the button open a list instead of switching, so the current
		// language stays en.
		CoreLanguageSystem.supportedLanguages = new CoreLanguageInfo[] { new("en", "E", "E"), new("de", "G", "D"), new("fr", "F", "F") };
		Build();
		OpenFully();
		GameObject list = menu.languageContent.gameObject, main = menu.mainContent.gameObject;
		// Turned off first so the assertion below proves the click activates it.
		list.SetActive(false);
		Click(menu.languageButton);
		Equal("en", CoreLanguageSystem.currentLanguage.id);
		// The list starts to the right with a positive offset while main stays visible during the
		// slide; after 25 frames main is hidden and the list sits at zero, and the back button
		// reverses this.
		True(list.activeSelf && main.activeSelf && menu.languageContent.offsetMin.x > 0f);
		Host.RunFrame(25);
		False(main.activeSelf);
		Equal(Vector2.zero, menu.languageContent.offsetMin);
		Click(menu.backButtons[0]); Host.RunFrame(25);
		True(main.activeSelf && !list.activeSelf);
		Equal(Vector2.zero, menu.mainContent.offsetMin);
	}

	[Fact]
	public void CopyButtonsCopyTheMarking()
	{
		Build();
		// The marking text lies inside the full text, so the detail copy is the marking, a newline
		// and the whole text.
		BookTextData.currentMarking = new() { textData = Text("A long text."), text = "long" };
		BookControl.currentView = BookView.Marking;
		BookBurgerMenu.Open();
		Click(menu.copyMarkingButton);
		Equal("long", GUIUtility.systemCopyBuffer);
		Click(menu.copyMarkingDetailButton);
		Equal("long\nA long text.", GUIUtility.systemCopyBuffer);
	}

	[Fact]
	public void ShareClosesAllAndSharesAScreenshot()
	{
		// A unique folder, deleted at the end, so the screenshot file is new and cannot come from
		// an earlier run.
		Application.persistentDataPath += "/" + Guid.NewGuid();
		Build();
		BookControl.currentView = BookView.Marking;
		marking.Open();
		OpenFully();
		string output = TestScene.Output(menu.shareButton.coreUIButton.OnClick);
		Equal(0f, marking.canvasGroup.alpha);
		Equal(BookView.PageView, BookControl.currentView);
		string file = output.Split("OpenURL(file://")[1].Split(')')[0];
		True(file.StartsWith(Application.persistentDataPath) && File.Exists(file));
		Directory.Delete(Application.persistentDataPath, true);
		// One frame after sharing the burger menu is already closed, without the frames a slide
		// would take.
		Host.RunFrame(1);
		Equal(State.Closed, menu.showingState);
	}

	[Fact]
	public void QuitButtonQuitsAndEscapeCloses()
	{
		Add<BookControl>();
		Build();
		OpenFully();
		// Quitting appears in the captured output, and the menu is still there for Escape to close
		// afterwards.
		Contains("Application.Quit()", TestScene.Output(menu.quitButton.coreUIButton.OnClick));
		Escape();
		Equal(State.Closing, menu.showingState);
	}

	static BookMainMenuButton MainButton()
	{
		var b = Add<BookMainMenuButton>();
		b.image = b.gameObject.AddComponent<Image>();
		b.coreUIButton = b.gameObject.AddComponent<CoreUIButton>();
		// Opposite black and white sets make every colour assertion show which set the button
		// chose.
		b.darkSet = Color.black; b.lightSet = Color.white;
		return b;
	}

	[Fact]
	public void MainMenuButtonColourFollowsTheView()
	{
		BookMainMenuButton.interactable = true;
		var b = MainButton();
		var page = Add<BookPageView>();
		Add<BookMenuSystem>();
		var content = Add<UIWidget>().gameObject.AddComponent<BookContent>();
		Color Shown(BookView view) { BookControl.currentView = view; Host.RunFrame(20); return b.image.color; }
		// Chapter view and chapter-opener pages give the light set, a normal page the dark set;
		// with fullscreen content the set follows its background, white on black and black on
		// white.
		Equal(Color.white, Shown(BookView.ChapterView));
		Equal(Color.black, Shown(BookView.PageView));
		page.pageData.isChapterOpener = true;
		Equal(Color.white, Shown(BookView.PageView));
		content.backgroundType = Bg.BLACK;
		content.GoFullscreen(true);
		Equal(Color.white, Shown(BookControl.currentView));
		content.backgroundType = Bg.WHITE;
		Equal(Color.black, Shown(BookControl.currentView));
	}

	[Fact]
	public void PageButtonTakesTheContentOutOfFullscreen()
	{
		Build();
		var content = Add<UIWidget>(page0).gameObject.AddComponent<BookContent>();
		content.GoFullscreen(true);
		OpenFully();
		// Fullscreen content highlights the content button and leaves chapter and page buttons
		// interactable.
		Equal("iih", Look(menu.chapterButton) + Look(menu.pageButton) + Look(menu.contentButton));
		content.backgroundType = Bg.BLACK;
		Click(menu.pageButton);
		Host.RunFrame(10);
		// Ten frames after the click the black background is still current; after 31 frames in all
		// the content is out of fullscreen, the view is PageView and no interaction element is
		// active.
		Equal(Bg.BLACK, BookInteractionElement.GetCurrentBackgroundType());
		Host.RunFrame(21);
		False(content.IsFullscreen());
		Equal(BookView.PageView, BookControl.currentView);
		Empty(BookInteractionElement.activeElementHierarchy);
	}

	[Fact]
	public void MainMenuButtonFadesAndClicksWhenShown()
	{
		var b = MainButton();
		int clicks = 0;
		b.coreUIButton.callbackFunction = () => clicks++; Host.RunFrame(2);
		// Before interactable is set the button shows alpha 0.25 at scale 0.9.
		Equal(0.25f, b.image.color.a);
		Equal(0.9f, b.transform.localScale.x, 4);
		BookMainMenuButton.interactable = true; Host.RunFrame(12);
		// Twelve frames into the fade-in a click is ignored; ten frames later it counts and the
		// scale has reached 1.
		b.coreUIButton.OnClick();
		Equal(0, clicks);
		Host.RunFrame(10);
		b.coreUIButton.OnClick();
		Equal(1, clicks);
		Equal(1f, b.transform.localScale.x);
	}

	static BookLanguageSwitcher Switcher()
	{
		var s = Add<BookLanguageSwitcher>();
		s.flagImage = s.gameObject.AddComponent<Image>(); Host.RunFrame(1);
		return s;
	}

	[Fact]
	public void LanguageSwitcherShowsFlagAndSwitches()
	{
		BookPageView p0 = Add<BookPageView>(), p1 = Add<BookPageView>(); p1.page = 1;
		var s = Switcher();
		True(s.gameObject.activeSelf);
		Equal("en", s.flagImage.sprite.name);
		// The normal round runs first and switches en to de, so the edit-mode round starts from
		// de; both rounds must reset the active page to p0.
		foreach (bool edit in new[] { false, true })
		{
			BookControl.editMode = edit;
			BookPageView.activePage = p1;
			s.SwitchLanguage();
			Equal(edit ? "en" : "de", s.flagImage.sprite.name);
			Same(p0, BookPageView.activePage);
		}
	}

	[Fact]
	public void LanguageSwitcherHidesWithOneLanguage()
	{
		CoreLanguageSystem.supportedLanguages = new[] { new CoreLanguageInfo("en", "E", "E") };
		False(Switcher().gameObject.activeSelf);
	}

	[Fact]
	public void ColourMenuBuildsButtonsAndColoursMarking()
	{
		MarkingMenu();
		BookTextData data = Text("a b c");
		BookTextData.currentMarking = new() { textData = data, text = "b" };
		Transform list = new GameObject("list").transform;
		GameObject prefab = Add<CoreUIButton>(list).gameObject;
		prefab.AddComponent<Image>(); prefab.SetActive(false);
		// Kept inactive while fields are assigned; Unity defers Awake and OnEnable of components
		// on an inactive object until it is activated, so they see the fields set.
		var g = new GameObject("colours"); g.SetActive(false);
		var m = g.AddComponent<BookMarkingColorSelectionMenu>();
		m.colorButtonPrefab = prefab;
		m.closeButton = Add<CoreUIButton>();
		m.canvasGroup = g.AddComponent<CanvasGroup>();
		g.SetActive(true);
		m.Open();
		// GetComponentsInChildren skips inactive objects by default, so the inactive prefab is not
		// counted and the six are clones for colour indices 0 to 5.
		CoreUIButton[] first = list.GetComponentsInChildren<CoreUIButton>();
		Equal(6, first.Length);
		for (int i = 0; i < 6; i++)
			Equal(BookLayout.GetMarkingColor(i, false), first[i].GetComponent<Image>().color);
		False(prefab.activeSelf);
		// Index 4 becomes the last used colour, wraps the marked word in its colour tag and tints
		// the marking menu's image.
		first[4].OnClick();
		Equal(4, BookContentTextMarkingData.lastUsedColor);
		Equal("a [FF99FF]b[-] c", data.label.text);
		Equal(BookLayout.GetMarkingColor(4, false), marking.colorImage.color);
		m.closeButton.OnClick(); Host.RunFrame(1);
		False(m.canvasGroup.interactable);
		m.Open(); Host.RunFrame(1);
		Equal(6, list.GetComponentsInChildren<CoreUIButton>().Length);
		// Reopening rebuilds the list: still six buttons, and the old ones are destroyed, which
		// Unity's == null reports.
		True(first[0] == null);
	}

	static string Font(UILabel label, BookFontType type)
	{
		BookLayout.SetUILabelFont(label, type);
		return label.trueTypeFont.name + " " + label.fontSize;
	}

	[Fact]
	public void LayoutFontsDensityAndColourFallbacks()
	{
		var label = Add<UILabel>();
		BookLayout.Init();
		Equal("Verdana Bold 25", Font(label, BookFontType.HEADLINE));
		Equal("Verdana Bold 65", Font(label, BookFontType.CHAPTER_HEAD_TITLE));
		// A mobile device at 540 dpi shrinks sizes: main text 21, chapter titles 40 instead of 65.
		Application.isMobilePlatform = true; Screen.dpi = 540f;
		try
		{
			BookLayout.Init();
			Equal("Verdana 21", Font(label, BookFontType.MAIN_TEXT));
			Equal("Verdana Bold 40", Font(label, BookFontType.CHAPTER_HEAD_TITLE));
		}
		finally
		{
			Application.isMobilePlatform = false; Screen.dpi = 96f;
			BookLayout.Init();
			// Resets a private static field by reflection so the value reached in the mobile run
			// does not carry into later tests.
			typeof(BookLayout).GetField("maxPhysicalFontSize", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1f);
		}
		// Index 6 is one past the six indices the colour menu uses and gives a fallback colour;
		// sketch colours give a grey fallback at the same index.
		Equal(new Color(1f, 1f, 0.3f, 1f), BookLayout.GetMarkingColor(6, false));
		Equal(new Color(0.6f, 0.6f, 0.6f), BookLayout.GetSketchColor(6));
	}

	[Fact]
	public void PreventorsCountOnceEach()
	{
		object a = new object();
		// Adding the same object twice counts once, so one removal clears a, while this still
		// blocks until it is removed too.
		BookControl.AddInteractablePreventor(a); BookControl.AddInteractablePreventor(a);
		BookControl.AddInteractablePreventor(this);
		BookControl.RemoveInteractablePreventor(a);
		False(BookControl.interactable);
		BookControl.RemoveInteractablePreventor(this);
		True(BookControl.interactable);
	}

	[Fact]
	public void OneBreakListenerPerId()
	{
		Add<BookControl>();
		string calls = "";
		Action other = () => calls += "3";
		// A second listener under id x replaces the first, and removal by delegate drops y's
		// listener, so Escape calls only the one appending 2.
		BookControl.AddBreakCommandListener("x", () => calls += "1");
		BookControl.AddBreakCommandListener("x", () => calls += "2");
		BookControl.AddBreakCommandListener("y", other);
		BookControl.RemoveBreakCommandListener(other);
		Escape();
		Equal("2", calls);
	}

	[Fact]
	public void SetViewWithAPageMakesItActive()
	{
		var p = Add<BookPageView>();
		p.chapter = 1; p.page = 2;
		Add<BookPageView>().page = 2; Add<BookPageView>().chapter = 1;
		// Only p matches both chapter 1 and page 2; the other two pages match one value each.
		BookControl.SetView(BookView.PageView, 1, 2);
		Same(p, BookPageView.activePage);
		BookControl.SetView(BookView.Sketch);
		Same(p, BookPageView.activePage);
	}

	[Fact]
	public void TopSubMenuFadesAndCloseAllCuts()
	{
		var m = Add<BookTopSubMenu>();
		CanvasGroup group = m.canvasGroup = m.gameObject.AddComponent<CanvasGroup>(); group.alpha = 0f;
		var system = Add<BookMenuSystem>(); system.menus = new[] { m };
		// Opening makes the group interactable at once; three frames in, the fade has reached
		// alpha 0.2.
		m.Open(); Host.RunFrame(3);
		Equal(0.2f, group.alpha, 3);
		True(group.interactable);
		Host.RunFrame(14);
		// After 17 frames the fade-in is done; a normal close fades out, reaching 0.8 after three
		// frames, blocks interaction at once and keeps the object active.
		system.CloseAllMenus(); Host.RunFrame(3);
		Equal(0.8f, group.alpha, 3);
		False(group.interactable);
		True(m.gameObject.activeSelf);
		m.Open();
		// Passing true cuts alpha to 0 without waiting for a frame.
		system.CloseAllMenus(true);
		Equal(0f, group.alpha);
	}

	[Fact]
	public void ApplyChangesRetagsFromThePlainText()
	{
		BookTextData data = Text("one two");
		var mark = new BookContentTextMarkingData { textData = data, text = "one", color = 5 };
		// Colour 5 gives tag CCCCCC and colour 4 FF99FF; when the marking text no longer occurs,
		// the label falls back to the plain text without tags.
		mark.ApplyChanges();
		Equal("[CCCCCC]one[-] two", data.label.text);
		mark.color = 4; mark.ApplyChanges();
		Equal("[FF99FF]one[-] two", data.label.text);
		mark.text = "three"; mark.ApplyChanges();
		Equal("one two", data.label.text);
	}
}
