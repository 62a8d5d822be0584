/*
 * Tests for the book's touch handling: click and drag routing, pinch-to-fullscreen, animated
 * backgrounds, element removal, jitter counting, blocking rects, media files and depth and size
 * helpers. Elements are built as UIWidget objects of a set size with the element component added
 * to the same object. Touches are driven by setting the current touch id before each press, and
 * frames are advanced to let animations finish. The recorder subclass logs which notification each
 * target receives.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class InteractionTests
{
    /// <summary>
    /// Logs C, D or E for each click, drag or drag end forwarded to it, so tests can compare
    /// routing by sequence.
    /// </summary>
    class Rec : BookInteractionElement
    {
        public List<string> log = new List<string>();
        public override void Click() { log.Add("C"); }
        public override void Drag(Vector2 d) { log.Add("D"); }
        public override void DragEnd(Vector2 d) { log.Add("E"); }
    }

    /// <summary>
    /// Exposes the first jitter watcher of the content element so the test can read its count.
    /// </summary>
    class Content : BookContent
    {
        public NGUIJitterWatcher Watcher { get { return jitterWatchers[0]; } }
    }

    public InteractionTests()
    {
        TestScene.Reset();
        TestScene.Add<BookMenuSystem>("menus");
        // The reset scene leaves the media file registry untouched, so it is emptied here so that
        // counts start at zero.
        BookMediaFile.allMediaFiles.Clear();
    }

    /// <summary>
    /// The default 400x300 size is what the fullscreen tests expect to come back to.
    /// </summary>
    static T Make<T>(string name, Transform parent = null, int w = 400, int h = 300) where T : BookInteractionElement
    {
        UIWidget widget = TestScene.Add<UIWidget>(name, parent);
        widget.SetDimensions(w, h);
        return widget.gameObject.AddComponent<T>();
    }

    /// <summary>
    /// The element reads the current touch id when it handles the press, so the id must be set
    /// before OnPress.
    /// </summary>
    static void Press(BookInteractionElement e, int id, bool down)
    {
        UICamera.currentTouchID = id;
        e.OnPress(down);
    }

    static float Width(BookInteractionElement e) { return BookInteractionElement.GetDimensions(e.GetUIRect()).x; }

    /// <summary>
    /// The touches start 200 apart about x 960, and each spread then sets the distance. The width
    /// scales by spread/200, so from 400 a spread of 230 gives 460, and 300 gives 600.
    /// </summary>
    static List<float> Pinch(BookContent c, params float[] spreads)
    {
        List<float> widths = new List<float>();
        Input.SetTouches(new Vector2(860, 540), new Vector2(1060, 540));
        Press(c, 0, true);
        Press(c, 1, true);
        foreach (float s in spreads)
        {
            Input.SetTouches(new Vector2(960 - s / 2, 540), new Vector2(960 + s / 2, 540));
            Host.RunFrame(2);
            widths.Add(Width(c));
        }
        return widths;
    }

    [Fact]
    public void PressAndReleaseWithoutDragClicks()
    {
        Rec rec = Make<Rec>("rec");
        Rec e = Make<Rec>("e");
        e.clickNotify = rec;
        // Touch ids 0 and -1 are each expected to produce one click.
        foreach (int id in new[] { 0, -1 })
        {
            Press(e, id, true);
            Press(e, id, false);
        }
        Assert.Equal(new[] { "C", "C" }, rec.log);
    }

    [Fact]
    public void DragLocksAxisOnFirstMoveAndEndsOnThatAxisOnly()
    {
        Rec h = Make<Rec>("h"), v = Make<Rec>("v"), e = Make<Rec>("e");
        e.horizontalDragNotify = h;
        e.verticalDragNotify = v;
        e.clickNotify = h;
        Press(e, 0, true);
        // The first move has equal x and y, and it locks the horizontal axis. Later vertical
        // movement and the drag end still go only to the horizontal target.
        e.OnDrag(new Vector2(5, -5));
        e.OnDrag(new Vector2(0, 20));
        Press(e, 0, false);
        Assert.Equal(new[] { "D", "D", "E" }, h.log);
        Assert.Empty(v.log);
        Press(e, 0, true);
        // In the second drag the vertical part is larger, so the lock is vertical. The later
        // purely horizontal move still goes to the vertical target, and the horizontal log stays
        // at three entries.
        e.OnDrag(new Vector2(4, 5));
        e.OnDrag(new Vector2(30, 0));
        Press(e, 0, false);
        Assert.Equal(new[] { "D", "D", "E" }, v.log);
        Assert.Equal(3, h.log.Count);
    }

    [Fact]
    public void PinchReleasedPastThresholdGoesFullscreenElseBack()
    {
        // A spread of 230 (width 460) falls back when released, while growing to 300 (width 600)
        // goes fullscreen. The change of view and of the active hierarchy follows the same
        // outcome.
        foreach (var (spreads, widths, full) in new[] { (new float[] { 230 }, new float[] { 460 }, false), (new float[] { 240, 280, 300 }, new float[] { 480, 560, 600 }, true) })
        {
            BookContent c = Make<BookContent>("c");
            c.zoomPossible = true;
            Assert.Equal(widths, Pinch(c, spreads));
            Press(c, 0, false);
            // Only touch 0 is lifted. The 31 frames let the snap animation finish before the
            // result is checked.
            Host.RunFrame(31);
            Assert.Equal(full, c.IsFullscreen());
            Assert.Equal(full ? new Vector2(1920, 1080) : new Vector2(400, 300), BookInteractionElement.GetDimensions(c.GetUIRect()));
            Assert.Equal(full ? BookView.Inner_Content : BookView.ChapterView, BookControl.currentView);
            Assert.Equal(full ? new[] { c } : new BookContent[0], BookInteractionElement.activeElementHierarchy);
        }
    }

    [Fact]
    public void ReleaseThresholdFromFullscreenBothWays()
    {
        // Starting from fullscreen, the pinch starts again at spread 200. Closing to 40 leaves
        // fullscreen at width 400, while 80 keeps it at width 1920.
        foreach (float spread in new[] { 40f, 80f })
        {
            BookContent c = Make<BookContent>("c");
            c.zoomPossible = true;
            c.GoFullscreen(true);
            Pinch(c, spread);
            Press(c, 1, false);
            Host.RunFrame(31);
            Assert.Equal(spread > 60, c.IsFullscreen());
            Assert.Equal(spread > 60 ? 1920 : 400, Width(c));
        }
    }

    [Fact]
    public void FullscreenWithoutAnimationIsImmediate()
    {
        BookContent c = Make<BookContent>("c");
        c.transform.position = new Vector3(100, 50, 0);
        // Passing true skips the animation, so the state, size, position and view all change at
        // once. Unfullscreen then restores the earlier position (100, 50).
        c.GoFullscreen(true);
        Assert.True(c.IsFullscreen());
        Assert.Equal(new Vector2(1920, 1080), BookInteractionElement.GetDimensions(c.GetUIRect()));
        Assert.Equal(Vector3.zero, c.transform.position);
        Assert.Equal(BookView.Inner_Content, BookControl.currentView);
        Assert.Same(c, BookInteractionElement.activeElementHierarchy[0]);
        c.GoUnFullscreen(true);
        Assert.False(c.IsFullscreen());
        Assert.Equal(new Vector2(400, 300), BookInteractionElement.GetDimensions(c.GetUIRect()));
        Assert.Equal(new Vector3(100, 50, 0), c.transform.position);
    }

    [Fact]
    public void AnimatedFullscreenShowsColouredBackgroundUntilUnFullscreen()
    {
        foreach (var type in new[] { BookInteractionElement.BackgroundType.BLACK, BookInteractionElement.BackgroundType.WHITE })
        {
            // The element is parented to a page so the background panel can be found under that
            // page.
            Transform page = new GameObject("page").transform;
            BookContent c = Make<BookContent>("c", page);
            c.backgroundType = type;
            c.GoFullscreen();
            Host.RunFrame(1);
            // After one frame the animation is still running and the element is not fullscreen
            // yet, although the background panel already exists.
            Assert.False(c.IsFullscreen());
            UIPanel bg = page.GetComponentInChildren<UIPanel>();
            Host.RunFrame(30);
            Assert.True(c.IsFullscreen());
            Assert.Equal(1920, Width(c));
            float rgb = type == BookInteractionElement.BackgroundType.WHITE ? 1 : 0;
            Assert.Equal(new Color(rgb, rgb, rgb, 1), bg.GetComponentInChildren<UISprite>().color);
            c.GoUnFullscreen();
            Host.RunFrame(1);
            // Unity's overloaded equality reports a destroyed object as null. So the != and ==
            // checks show the background surviving the first frame of unfullscreen and being gone
            // after the animation.
            Assert.True(bg != null);
            Host.RunFrame(30);
            Assert.False(c.IsFullscreen());
            Assert.Equal(400, Width(c));
            Assert.True(bg == null);
        }
    }

    [Fact]
    public void KillRemovesElementAndChildren()
    {
        Rec parent = Make<Rec>("p"), other = Make<Rec>("o");
        Make<Rec>("child", parent.transform);
        // The child registers as an element too. Killing the parent removes both and leaves only
        // the unrelated element in the registry.
        BookInteractionElement.Kill(parent);
        Assert.Equal(new BookInteractionElement[] { other }, BookInteractionElement.bookInteractionElements);
    }

    [Fact]
    public void InteractionIgnoredWhilePreventedOrImpossible()
    {
        Rec rec = Make<Rec>("rec"), e = Make<Rec>("e");
        e.clickNotify = rec;
        e.horizontalDragNotify = rec;
        for (int i = 0; i < 2; i++)
        {
            // The first pass blocks input with a registered preventor, and the second removes it
            // but clears interactionPossible instead. Either way no click or drag may reach the
            // recorder.
            if (i == 0) BookControl.AddInteractablePreventor(this);
            else { BookControl.RemoveInteractablePreventor(this); BookInteractionElement.interactionPossible = false; }
            Press(e, 0, true);
            e.OnDrag(new Vector2(5, 0));
            Press(e, 0, false);
            Assert.Empty(rec.log);
        }
    }

    [Fact]
    public void JitterCountsOnlyChangesWithinASecond()
    {
        Content c = Make<Content>("c");
        UIWidget w = c.GetComponent<UIWidget>();
        // Seventy frames first let any earlier size changes age out. The next resize is then not
        // counted, while a second one a frame later is.
        Host.RunFrame(70);
        int n = c.Watcher.jitterTimes;
        w.SetDimensions(500, 300);
        Host.RunFrame(1);
        Assert.Equal(n, c.Watcher.jitterTimes);
        w.SetDimensions(600, 300);
        Host.RunFrame(1);
        Assert.Equal(n + 1, c.Watcher.jitterTimes);
    }

    [Fact]
    public void BlockingRectClonesPrefabAndFollowsRectTransform()
    {
        UIRoot root = TestScene.Add<UIRoot>("root");
        // Anchors are the RectTransform offsets times pixelSizeAdjustment 2. The default 100x100
        // rect gives offsets of ±50 and anchors of ±100, and offsetMin (10, -40) with offsetMax
        // (110, 20) gives 20, 220, -80, 40.
        root.pixelSizeAdjustment = 2;
        GameObject prefab = new GameObject("blocker");
        prefab.transform.SetParent(root.transform);
        prefab.SetActive(false);
        BookNGUIBlockingRect template = prefab.AddComponent<BookNGUIBlockingRect>();
        template.widget = prefab.AddComponent<UIWidget>();
        template.root = root;
        TestScene.Add<BookNGUIBlockingRectContainer>("container").prefab = prefab;
        RectTransform rt = new GameObject("rt").AddComponent<RectTransform>();

        BookNGUIBlockingRect b = BookNGUIBlockingRectContainer.CreateBlockingRect(rt);
        // The clone's widget field must refer to the clone's own UIWidget, not the template's. The
        // inactive prefab stays inactive, and the clone sits under the root.
        Assert.Same(b.GetComponent<UIWidget>(), b.widget);
        Assert.False(prefab.activeSelf);
        Assert.Same(root.transform, b.transform.parent);
        Host.RunFrame(1);
        Assert.Equal(new[] { -100, 100, -100, 100 }, Anchors(b.widget));
        rt.offsetMin = new Vector2(10, -40);
        rt.offsetMax = new Vector2(110, 20);
        Host.RunFrame(1);
        Assert.Equal(new[] { 20, 220, -80, 40 }, Anchors(b.widget));
    }

    /// <summary>
    /// Order is left, right, bottom, top, matching the expected arrays.
    /// </summary>
    static int[] Anchors(UIWidget w)
    {
        return new[] { w.leftAnchor.absolute, w.rightAnchor.absolute, w.bottomAnchor.absolute, w.topAnchor.absolute };
    }

    [Fact]
    public void MediaFileFoundOrCreatedAndLoaded()
    {
        BookMediaFile f = BookMediaFile.GetMediaFile(BookMediaFileType.IMAGE, "electron_shells.png");
        // Asking again for the same type and name returns the registered instance. An unknown name
        // still creates and registers an entry, which gives a count of 2.
        Assert.Same(f, BookMediaFile.GetMediaFile(BookMediaFileType.IMAGE, "electron_shells.png"));
        BookMediaFile missing = BookMediaFile.GetMediaFile(BookMediaFileType.IMAGE, "missing.png");
        Assert.Equal("missing.png", missing.fileName);
        Assert.Equal(2, BookMediaFile.allMediaFiles.Count);
        int calls = 0;
        f.mediaLoadedCallbackFunctions.Add(() => calls++);
        missing.mediaLoadedCallbackFunctions.Add(() => calls += 10);
        // The pictures are shrunk to 1x1 first, so the sizes checked afterwards must come from the
        // update pass.
        f.picture.Resize(1, 1);
        missing.picture.Resize(1, 1);
        // The result of 11 shows each file's callback ran exactly once. The found file gets its
        // real size and file length, and the missing one gets 64x64 and the not-found flag.
        TestScene.Output(BookMediaFile.UpdateAllFiles);
        Assert.Equal(11, calls);
        Assert.Equal(new[] { 320, 240 }, new[] { f.picture.width, f.picture.height });
        Assert.Equal(new FileInfo(Path.Combine(Application.streamingAssetsPath, "electron_shells.png")).Length, f.fileSize);
        Assert.False(f.fileNotFound);
        Assert.Equal(new[] { 64, 64 }, new[] { missing.picture.width, missing.picture.height });
        Assert.True(missing.fileNotFound);
    }

    [Fact]
    public void SetBaseDepthReturnsAndSetsInputPlusOne()
    {
        UIPanel panel = TestScene.Add<UIPanel>("p");
        Rec e = panel.gameObject.AddComponent<Rec>();
        // The element's base depth is the given depth plus one, and it is written to the panel and
        // returned.
        Assert.Equal(1001, e.SetBaseDepth(1000));
        Assert.Equal(1001, panel.depth);
        Assert.Equal(1001, e.GetBaseDepth());
    }

    [Fact]
    public void DimensionsAndCenterOfScaledMovedWidget()
    {
        UIWidget w = TestScene.Add<UIWidget>("w", new GameObject("p").transform);
        w.SetDimensions(200, 100);
        // The parent's scale of 3 and the moved local position change neither the reported size
        // nor the zero center. A panel instead reports its clip offset as its center and a
        // 1920x1080 size.
        w.transform.parent.localScale = new Vector3(3, 3, 1);
        w.transform.localPosition = new Vector3(30, 20, 0);
        Assert.Equal(new Vector2(200, 100), BookInteractionElement.GetDimensions(w));
        Assert.Equal(Vector2.zero, BookInteractionElement.GetCenter(w));
        UIPanel p = TestScene.Add<UIPanel>("panel");
        p.clipOffset = new Vector2(10, -5);
        Assert.Equal(new Vector2(10, -5), BookInteractionElement.GetCenter(p));
        Assert.Equal(new Vector2(1920, 1080), BookInteractionElement.GetDimensions(p));
    }
}
