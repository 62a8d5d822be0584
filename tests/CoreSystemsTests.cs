/*
 * xUnit tests for the core UI layer: fading and closing of CoreUIObject, layout reset, the scene
 * navigator, screen, scene, resource and rect helpers, the Transition curve, TimeSupplier and the
 * event system. Each test starts from TestScene.Reset and advances time with RunFrame, so fade
 * assertions depend on frame counts, and a UI object has settled after 16 frames. Nav loads a
 * scene before building the navigator so its first frame reads that scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static CoreEventSystem;
using static CoreUIObject;
using static RectTransformSupplier;
using static ResourceSupplier;
using static UnityEngine.Host;

public class CoreSystemsTests
{
    /// <summary>
    /// The article id the Book title links to, checked by the navigator click and by
    /// CoreLanguageTextInfo.
    /// </summary>
    const string Article = "b27f4e19-6c3d-4a58-8e71-0f9d2c3b4a65";

    public CoreSystemsTests() { TestScene.Reset(); }

    class Counting : CoreUIObject
    {
        public int refreshes;
        /// <summary>
        /// Counts calls so LayoutReset can check that every layout refreshed exactly once.
        /// </summary>
        public override void RefreshLayout() { refreshes++; }
    }

    /// <summary>
    /// Id set by hand so GetObjectById can find the object.
    /// </summary>
    static CoreUIObject Ui(string id) { CoreUIObject o = TestScene.Add<CoreUIObject>(id); o.id = id; return o; }

    static CoreUINavigator Nav(string scene)
    {
        SceneManager.LoadScene(scene);
        CoreUINavigator n = TestScene.Add<CoreUINavigator>("nav");
        n.textSetter = TestScene.Add<CoreUITextSetter>("t", n.transform);
        n.textSetter.textField = n.textSetter.gameObject.AddComponent<Text>();
        n.textLayoutElement = n.gameObject.AddComponent<LayoutElement>();
        n.switchLeftButton = TestScene.Add<Button>("l", n.transform);
        n.switchRightButton = TestScene.Add<Button>("r", n.transform);
        // One frame lets the navigator read the loaded scene and fill its title and buttons.
        RunFrame();
        return n;
    }

    static (float, float, bool) Look(CoreUIObject o) => (o.canvasGroup.alpha, o.transform.localScale.x, o.canvasGroup.interactable);

    /// <summary>
    /// Comparing tuples reports all four values when one differs.
    /// </summary>
    static void Eq(Rect r, float x, float y, float w, float h) => Assert.Equal((x, y, w, h), (r.x, r.y, r.width, r.height));

    [Fact]
    public void UIObject_OpeningFade()
    {
        var o = Ui("a");
        RunFrame();
        var (alpha, scale, interactable) = Look(o);
        Assert.InRange(alpha, 0.01f, 0.99f);
        // Scale follows alpha as 0.9 + 0.1 × alpha, so alpha 0.5 gives 0.95; the object stays
        // non-interactable until the fade ends, after frame 14 but by frame 16.
        Assert.Equal((0.9f + 0.1f * alpha, false), (scale, interactable));
        RunFrame(13);
        Assert.False(o.canvasGroup.interactable);
        RunFrame(2);
        Assert.Equal((1f, 1f, true), Look(o));
    }

    [Fact]
    public void UIObject_HideAndUnhide()
    {
        var o = Ui("a");
        RunFrame(30);
        o.hidden = true;
        RunFrame();
        // Hiding blocks interaction and raycasts on the next frame, before the fade-out ends;
        // unhiding fades back in and enables both only at the end.
        Assert.False(o.canvasGroup.interactable || o.canvasGroup.blocksRaycasts);
        RunFrame(15);
        Assert.Equal((0f, 0.9f, false), Look(o));
        o.hidden = false;
        RunFrame();
        Assert.InRange(o.canvasGroup.alpha, 0.01f, 0.99f);
        Assert.False(o.canvasGroup.interactable);
        RunFrame(15);
        Assert.Equal((1f, 1f, true), Look(o));
        Assert.True(o.canvasGroup.blocksRaycasts);
    }

    [Fact]
    public void UIObject_CloseAndGetObjectById()
    {
        var o = Ui("a");
        RunFrame(16);
        Assert.Same(o, GetObjectById("a"));
        Assert.Null(GetObjectById("b"));
        o.Close();
        RunFrame();
        // Closing fades and shrinks over the next frames, then destroys the object, which Unity's
        // == null reports and the id lookup no longer finds.
        Assert.True(o != null && o.canvasGroup.alpha < 1 && o.transform.localScale.x < 1);
        RunFrame(15);
        Assert.True(o == null);
        Assert.Null(GetObjectById("a"));
    }

    [Fact]
    public void UIObject_ObjectsUnderPointer()
    {
        CoreUIObject a = Ui("a"), b = Ui("b");
        var rb = b.rectTransform;
        // b is pinned to the screen's bottom-left corner as a 100 by 100 square, so (99, 1) hits b
        // alone, while (1000, 580) lies outside b and over a.
        rb.anchorMin = rb.anchorMax = rb.offsetMin = Vector2.zero;
        rb.offsetMax = new Vector2(100, 100);
        RunFrame(16);
        Input.mousePosition = new Vector3(99, 1);
        Assert.Equal(new[] { b }, GetObjectsUnderPointer());
        Input.mousePosition = new Vector3(1000, 580);
        Assert.Equal(new[] { a }, GetObjectsUnderPointer());
        a.hidden = true;
        // Hidden objects are left out unless false is passed.
        Assert.Empty(GetObjectsUnderPointer());
        Assert.Equal(new[] { a }, GetObjectsUnderPointer(false));
    }

    [Fact]
    public void LayoutReset_RefreshesAllLayouts()
    {
        Counting a = TestScene.Add<Counting>("a"), b = TestScene.Add<Counting>("b");
        RunFrame();
        CoreUILayout.openingDuration = 3;
        CoreUILayout.Reset();
        // Reset puts openingDuration back to 0.25 and refreshes every layout once.
        Assert.Equal((0.25f, 1, 1), (CoreUILayout.openingDuration, a.refreshes, b.refreshes));
    }

    [Fact]
    public void Navigator_TitleAndLanguage()
    {
        var t = Nav("Book").textSetter.textField;
        Assert.Equal("The book", t.text);
        BookLanguageSystem.SetLanguage("de");
        CoreUITextSetter.ReloadAllLocalizedTexts();
        Assert.Equal("Das Buch", t.text);
    }

    [Fact]
    public void Navigator_ButtonsAndSwitching()
    {
        CoreUINavigator n = Nav("Introduction");
        Button l = n.switchLeftButton, r = n.switchRightButton;
        Func<object> state = () => (SceneSupplier.currentScene, n.textSetter.textField.text, l.interactable, r.interactable);
        // Introduction is first, so the left button is disabled; two steps right reach AtomModel,
        // where the right one is disabled, and both stay active while disabled.
        Assert.Equal(("Introduction", "Introduction", false, true), state());
        Assert.True(l.gameObject.activeSelf && r.gameObject.activeSelf);
        n.SwitchRight();
        Assert.Equal(("Book", "The book", true, true), state());
        n.SwitchRight();
        Assert.Equal(("AtomModel", "Atom model", true, false), state());
        // An unknown scene gets an empty title and both buttons hidden.
        n = Nav("Elsewhere");
        Assert.Equal("", n.textSetter.textField.text);
        Assert.False(n.switchLeftButton.gameObject.activeSelf || n.switchRightButton.gameObject.activeSelf);
    }

    [Fact]
    public void Navigator_TextClick()
    {
        var n = Nav("Book");
        CoreUIMainInfoboxContent.currentArticle = null;
        n.NavigatorTextClick();
        Assert.Equal(Article, CoreUIMainInfoboxContent.currentArticle);
    }

    [Fact]
    public void ChapterPage_FollowsResolution()
    {
        var s = TestScene.Add<UISprite>("page");
        s.gameObject.AddComponent<ChapterPage>();
        TestScene.Add<CoreBase>("core");
        RunFrame();
        // The sprite takes the screen size in pixels and follows a change one frame later.
        Assert.Equal((1920, 1080), (s.width, s.height));
        Screen.width = 800;
        Screen.height = 600;
        RunFrame();
        Assert.Equal((800, 600), (s.width, s.height));
    }

    [Fact]
    public void ScreenSupplier_ChangesAndOrientation()
    {
        var s = new ScreenSupplier();
        // sizeChanged is true once, then false until the screen size changes; the two reads in a
        // tuple run left to right, giving true then false.
        Assert.Equal((true, false), (s.sizeChanged, s.sizeChanged));
        Screen.height = 1081;
        Assert.Equal((true, false), (s.sizeChanged, s.sizeChanged));
        Func<object> o = () => (ScreenSupplier.isHorizontal, ScreenSupplier.isVertical);
        // With the default width of 1920, 1920 × 1081 is horizontal, 600 × 1081 vertical, and a
        // square 600 × 600 counts as both.
        Assert.Equal((true, false), o());
        Screen.width = 600;
        Assert.Equal((false, true), o());
        Screen.height = 600;
        Assert.Equal((true, true), o());
    }

    [Fact]
    public void SceneSupplier_CurrentScene()
    {
        SceneManager.LoadScene("AtomModel");
        Assert.Equal("AtomModel", SceneSupplier.currentScene);
    }

    [Fact]
    public void ResourceSupplier_ResourcePartOfFullPath()
    {
        // The path after the resources folder, matched case-insensitively, with backslashes turned
        // to slashes and the extension dropped.
        Assert.Equal("Ui/icon", GetResourcePartOfFullPath("Assets/Resources/Ui/icon.png"));
        Assert.Equal("Ui/icon", GetResourcePartOfFullPath("Assets\\resources\\Ui\\icon.png"));
        string p = null, output = TestScene.Output(() => p = GetResourcePartOfFullPath("Assets/Ui/icon.png"));
        Assert.Equal("Assets/Ui/icon.png", p);
        // Without a resources folder the input comes back unchanged and an error is printed.
        Assert.Contains("Error: [FAIL|MEDIUM] 'resources' not found", output);
    }

    [Fact]
    public void ResourceSupplier_Loading()
    {
        Assert.StartsWith("en;English", LoadText("core_static/languages"));
        Assert.Equal("de", LoadSprite("core_static/flags/de").name);
        Assert.NotNull(LoadGameObject("CoreUINewsInfobox"));
        // Missing resources return null; Output captures anything they print.
        TestScene.Output(() => Assert.True(LoadText("x") == null && LoadSprite("x") == null && LoadGameObject("x") == null));
    }

    [Fact]
    public void RectTransformSupplier_RectsAndPositions()
    {
        var rt = new GameObject("r").AddComponent<RectTransform>();
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = new Vector2(0.5f, 0.5f);
        rt.offsetMin = new Vector2(100, 50);
        rt.offsetMax = new Vector2(-60, -40);
        rt.pivot = new Vector2(0.25f, 0.5f);
        // The parent is the 1920 by 1080 screen: width 1920 × 0.5 - 60 - 100 = 800, height 1080 ×
        // 0.5 - 40 - 50 = 450, starting at (100, 50).
        Eq(GetScreenSpaceRect(rt), 100, 50, 800, 450);
        Eq(GetScreenSpaceRectAlternative(rt), 100, 50, 800, 450);
        var p = new Vector2(500, 275);
        var a = GetScreenPositionInRectTransform(rt, p);
        var b = GetScreenPositionInRectTransform(rt, p, null, false);
        var c = GetRelativeScreenPositionInRectTransform(rt, p);
        // (500, 275) is (400, 225) from the rect's bottom-left, (200, 0) from the pivot at (300,
        // 275) when the last argument is false, and (0.5, 0.5) as a fraction of the size.
        Assert.Equal((400f, 225f, 200f, 0f, 0.5f, 0.5f), (a.x, a.y, b.x, b.y, c.x, c.y));
        rt.localScale = Vector3.one * 2;
        // Scaled by 2 around the pivot, the corner moves to 300 - 2 × 200 = -100 and 275 - 2 × 225
        // = -175; the first method keeps the unscaled size, the alternative doubles it.
        Eq(GetScreenSpaceRect(rt), -100, -175, 800, 450);
        Eq(GetScreenSpaceRectAlternative(rt), -100, -175, 1600, 900);
    }

    [Fact]
    public void Transition_Calc()
    {
        for (int c = 1; c <= 5; c++)
            Assert.Equal((0f, 1f), (Transition.Calc(c, 0, 0f), MathF.Round(Transition.Calc(0, c, 1f), 5)));
        Assert.Equal(0.330078125f, Transition.Calc(1, 2, 0.5f), 5);
        // Swapping the two curve arguments mirrors the midpoint value: 0.330078125 and 0.669921875
        // add up to 1.
        Assert.Equal(0.669921875f, Transition.Calc(2, 1, 0.5f), 5);
        Assert.Equal(0.6f, Transition.Calc(0, 0, 0.5f, 0.2f), 5);
    }

    [Fact]
    public void TimeSupplier_Percent()
    {
        var t = new TimeSupplier(0.5f);
        Assert.Equal(0f, t.percent);
        RunFrame(15);
        // Fifteen frames cover half the duration, so three more frames add 0.1 and 0.8 becomes
        // 0.9; the value stops at 1, and a duration of 0 or less gives 1 at once.
        Assert.Equal(0.5f, t.percent, 3);
        t.percent = 0.8f;
        RunFrame(3);
        Assert.Equal(0.9f, t.percent, 3);
        RunFrame(30);
        Assert.Equal(1f, t.percent);
        t.Reset();
        Assert.Equal((0f, 1f, 1f), (t.percent, new TimeSupplier(0).percent, new TimeSupplier(-1).percent));
    }

    [Fact]
    public void EventSystem_OrderAndRemoval()
    {
        string t = "CoreSystemsTests";
        var log = new List<string>();
        Action<CoreEvent> a = e => log.Add("a" + ((UIScreenEvent)e).uiScreenWidth);
        Action b = () => log.Add("b"), self = null;
        self = () => { log.Add("s"); RemoveEventListener(t, self, false); };
        Func<string> fire = () => { log.Clear(); DispatchEvent(new UIScreenEvent(t, 7, 8)); return string.Join(" ", log); };
        AddEventListener(t, self);
        AddEventListener(t, a);
        AddEventListener(t, b);
        AddEventListener(t, a);
        // Listeners run in the order added, and a duplicate runs once per addition; the
        // self-removing one runs once without disturbing the rest of that dispatch.
        Assert.Equal("s a7 b a7", fire());
        Assert.Equal("a7 b a7", fire());
        // false removes one occurrence, here the first a, leaving "b a7"; true removes every a,
        // and the later false removes one of the two b listeners.
        RemoveEventListener(t, a, false);
        Assert.Equal("b a7", fire());
        AddEventListener(t, a);
        RemoveEventListener(t, a, true);
        AddEventListener(t, b);
        RemoveEventListener(t, b, false);
        Assert.Equal("b", fire());
    }

    [Fact]
    public void LanguageTextInfo_NormalAndLocalized()
    {
        Func<string, object> info = s => { var i = new CoreLanguageTextInfo(s); return (i.type, i.text, i.linkedArticle); };
        // Plain text is NORMAL and kept as it is; an id string is LOCALIZED into its text, with a
        // linked article or null.
        Assert.Equal((CoreLanguageTextType.NORMAL, "Plain", (string)null), info("Plain"));
        Assert.Equal((CoreLanguageTextType.LOCALIZED, "The book", Article), info("3e9d2c41-7a6b-4f08-b5c3-2d1e0f9a8b76"));
        Assert.Equal((CoreLanguageTextType.LOCALIZED, "Introduction", (string)null), info("8c1b7e0a-3f52-4d6e-9a47-1e2f5b6c7d80"));
    }

    [Fact]
    public void SceneManager_NeighboursAndUnknownScene()
    {
        SceneManager.LoadScene("Book");
        var s = CoreSceneManager.currentScene;
        Assert.Equal(("Book", "Introduction", "AtomModel"), (s.sceneName, s.leftNeighbour.sceneName, s.rightNeighbour.sceneName));
        // The chain Introduction, Book, AtomModel ends in null on both sides; any other scene maps
        // to unknownScene.
        Assert.True(s.leftNeighbour.leftNeighbour == null && s.rightNeighbour.rightNeighbour == null);
        SceneManager.LoadScene("Elsewhere");
        Assert.Same(CoreSceneManager.unknownScene, CoreSceneManager.currentScene);
    }

    [Fact]
    public void NGUISupplier_ConvertRectTransformRect()
    {
        var rt = new GameObject("r").AddComponent<RectTransform>();
        rt.offsetMax = new Vector2(150, 50);
        var root = TestScene.Add<UIRoot>("root");
        root.pixelSizeAdjustment = 2;
        // With offsetMax set to (150, 50) the rect is 200 by 100, and a pixel size adjustment of 2
        // doubles it to 400 by 200.
        Eq(NGUISupplier.ConvertRectTransformRect(rt, root), -100, -100, 400, 200);
    }
}
