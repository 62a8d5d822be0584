/*
 * Drives touch and mouse interaction for book UI elements built on NGUI. It forwards presses,
 * drags and clicks to notifier elements, turns a two-finger press into a pinch that moves, scales
 * and rotates the element, and animates it into or out of a full-screen state. Shared static state
 * connects the instances: a registry of live elements, a stack of full-screen elements whose last
 * entry is the topmost, the elements under each finger, the one element being zoomed, and a global
 * flag that blocks input while a zoom animation runs. OnPress and OnDrag decide what happens;
 * Update moves the zooming element each frame; ZoomToFullscreen and ZoomFromFullscreen finish the
 * transition and clean up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BookInteractionElement : MonoBehaviour
{
    //------------------------------------------------------------------------------
    #region Static Properties
    //------------------------------------------------------------------------------

    public static List<BookInteractionElement> bookInteractionElements = new List<BookInteractionElement>();
    /// <summary>
    /// Stack of full-screen elements: ZoomToFullscreen pushes without duplicates,
    /// ZoomFromFullscreen removes, and the last entry is read as the topmost.
    /// </summary>
    public static List<BookInteractionElement> activeElementHierarchy = new List<BookInteractionElement>();

    /// <summary>
    /// Cleared by StartZoomAni and set again when a zoom animation finishes, so presses and drags
    /// on every element are ignored during the transition.
    /// </summary>
    public static bool interactionPossible = true;

    public static bool useDebugTouch = true; //toolchain testing 
    public static bool debugTouchFirstFingerDown = false; //toolchain testing 

    /// <summary>
    /// Elements that received the first and second finger press, and the element currently driven
    /// by Update's zoom code.
    /// </summary>
    public static BookInteractionElement touch1Element;
    public static BookInteractionElement touch2Element;
    public static BookInteractionElement zoomingElement;

    /// <summary>
    /// UI-space positions where each finger went down; SnapToFingers measures the starting distance
    /// and angle from them.
    /// </summary>
    public static Vector2 touch1StartPos;
    public static Vector2 touch2StartPos;

    /// <summary>
    /// Optional targets that receive drag, press and click callbacks; if the horizontal and
    /// vertical targets are the same object it is notified once.
    /// </summary>
    public BookInteractionElement horizontalDragNotify;
    public BookInteractionElement verticalDragNotify;
    public BookInteractionElement clickNotify;

    public UIRect GetUIRect()
    {
        return uiRect;
    }

    public enum BackgroundType
    {
        NONE,
        BLACK,
        WHITE,
    }

    /// <summary>
    /// Reads the topmost full-screen element; only a BookContent reports its own background, any
    /// other element gives NONE.
    /// </summary>
    public static BackgroundType GetCurrentBackgroundType()
    {
        BackgroundType type = BackgroundType.NONE;
        BookInteractionElement element = activeElementHierarchy[activeElementHierarchy.Count - 1];
        if (element is BookContent)
        {
            type = (element as BookContent).GetBackgroundType();
        }
        return type;
    }


    #endregion Static Properties
    //------------------------------------------

    //------------------------------------------------------------------------------
    #region Plain Static Methods
    //------------------------------------------------------------------------------

    public bool IsZooming()
    {
        // True while a zoom animation is running (its time is below 1) or while fingers are
        // pinching this element.
        return currentZoomAniTime != 1f || zoomingWithFingers;
    }

    /// <summary>
    /// Width comes from the x values of side entries 2 and 0 and height from the y values of
    /// entries 1 and 3, both taken relative to the rect's own transform.
    /// </summary>
    public static Vector2 GetDimensions(UIRect uiRect)
    {
        var corners = uiRect.GetSides(uiRect.transform);
        return new Vector2(corners[2].x - corners[0].x, corners[1].y - corners[3].y);
    }

    public static Vector2 GetCenter(UIRect uiRect)
    {
        var corners = uiRect.GetSides(uiRect.transform);
        return new Vector2(
                (corners[2].x + corners[0].x) * 0.5f,
                (corners[1].y + corners[3].y) * 0.5f);
    }

    /// <summary>
    /// Angle in degrees of the line from point1 to point2, measured from the +y axis toward +x. For
    /// (0,0) to (10,10) the ratio is 1, giving 45; for (0,0) to (10,-10) the ratio is -1, giving
    /// -45 plus 180 = 135.
    /// </summary>
    private static float GetAngle(Vector2 point1, Vector2 point2)
    {
        float angle;
        float x = point2.x - point1.x;
        float y = point2.y - point1.y;

        // Both offsets are floored to whole units before the ratio is taken.
        x = Mathf.Floor(x);
        y = Mathf.Floor(y);

        float relation = (x / y);

        // A horizontal line gives 90 when pointing right and -90 otherwise, which includes two
        // identical points.
        if (y == 0)
        {
            angle = (x > 0) ? 90.0f : -90.0f;
        }
        else
        {
            angle = Mathf.Atan(relation) * (180.0f / Mathf.PI) + ((y < 0) ? 180.0f : 0.0f);
        }
        return angle;
    }



    #endregion Plain Static Methods
    //------------------------------------------

    //------------------------------------------------------------------------------
    #region Properties
    //------------------------------------------------------------------------------

    public bool IsFullscreen()
    {
        return isFullScreen;
    }


    #endregion Properties
    //------------------------------------------

    //------------------------------------------------------------------------------
    #region Variables: working data
    //------------------------------------------------------------------------------

    protected Transform zoomContainer;
    protected Transform origParent;
    protected UIPanel uiPanel;
    protected UIWidget uiWidget;
    protected bool dragBeforeButtonUp;
    protected UIRect uiRect;
    protected Vector2 origDimension;
    protected Vector2 origPosition;
    protected Vector2 origPanelCenter;
    /// <summary>
    /// Allows a finger press on this element to start a pinch; when false, presses only act as
    /// clicks and drags.
    /// </summary>
    public bool zoomPossible;
    protected Vector2 zoomBaseDimension;
    protected Vector2 zoomBasePosition;
    private Vector2 zoomAniStartDimension;
    private Vector2 zoomAniStartPosition;
    private Vector2 zoomAniStartPanelCenter;
    private float zoomAniStartRotation;
    protected bool aniZoomToFullScreen;
    protected bool aniZoomBack;
    /// <summary>
    /// Set only when a to-fullscreen animation completes and cleared when the way back completes.
    /// </summary>
    protected bool isFullScreen;
    /// <summary>
    /// Animation progress from 0 to 1; the value 1 means no animation is running.
    /// </summary>
    private float currentZoomAniTime = 1f;
    /// <summary>
    /// Current width divided by the width at pinch start; ReleaseFromFingers compares it against
    /// the fullscreen switch thresholds.
    /// </summary>
    private float zoomScaleFactor;
    private bool zoomingWithFingers;
    protected Color zoomShadowColor = Color.white;
    private Transform zoomRotationAnchor;
    protected UISprite shadowSprite;
    protected UISprite backgroundSprite;
    /// <summary>
    /// Alpha of the full-screen background sprite, raised while zooming in and lowered while
    /// zooming back or pinching a full-screen element.
    /// </summary>
    private float backgroundAlpha;
    private float startAngle;
    private float startDistance;
    protected int baseDepth;
    private UIPanel backgroundPanel;

    /// <summary>
    /// Recorded before the interactionPossible check, so it holds the latest touch ID even while
    /// input is blocked.
    /// </summary>
    public static int lastPressedId;

    /// <summary>
    /// UI-space pointer positions of this frame and the previous one, updated in Update;
    /// EndDragging sends their difference as the final drag delta.
    /// </summary>
    private Vector2 touchPosition;
    private Vector2 lastTouchPosition;

    protected bool dragging;
    /// <summary>
    /// Axis locks chosen by the first drag delta and reset by EndDragging.
    /// </summary>
    private bool wasDraggedHorizontally;
    private bool wasDraggedVertically;

    /// <summary>
    /// Watchers checked once per frame at the start of Update.
    /// </summary>
    protected List<NGUIJitterWatcher> jitterWatchers = new List<NGUIJitterWatcher>();

    #endregion Variables: working data
    //------------------------------------------


    public virtual void Kill()
    {
        // Removes this element and every element component beneath it from the registry and
        // detaches their resolution listeners; the GameObjects themselves are not destroyed here.
        bookInteractionElements.Remove(this);
        CoreEventSystem.RemoveEventListener("CoreScreenEvent_resolutionChange", ResolutionChange, true);

        BookInteractionElement[] elements = GetComponentsInChildren<BookInteractionElement>();
        for (int i = 0; i < elements.Length; ++i)
        {
            bookInteractionElements.Remove(elements[i]);
            CoreEventSystem.RemoveEventListener("CoreScreenEvent_resolutionChange", elements[i].ResolutionChange, true);
        }
    }

    public static void Kill(BookInteractionElement element)
    {
        if (element != null)
        {
            element.Kill();
        }
    }

    /// <summary>
    /// Null entries are skipped by the single-element overload.
    /// </summary>
    public static void Kill(params BookInteractionElement[] elements)
    {
        for (int i = 0; i < elements.Length; ++i)
        {
            Kill(elements[i]);
        }
    }

    public virtual Vector2 GetContentDimensions()
    {
        return GetDimensions(uiRect);
    }

    /// <summary>
    /// Caches the rect (and the panel, when the rect is a panel) and records the starting size,
    /// which also sizes a box collider on panels so the hit area matches.
    /// </summary>
    public virtual void Awake()
    {
        CoreEventSystem.AddEventListener("CoreScreenEvent_resolutionChange", ResolutionChange);

        bookInteractionElements.Add(this);

        uiRect = GetComponent<UIRect>();
        if (uiRect is UIPanel)
        {
            uiPanel = uiRect as UIPanel;
        }
        uiWidget = GetComponent<UIWidget>();

        origDimension = GetDimensions(uiRect);

        if (uiRect is UIPanel && GetComponent<Collider>() != null)
        {
            (GetComponent<Collider>() as BoxCollider).size = origDimension;
        }
    }

    public virtual void ResolutionChange(CoreEvent e)
    {
    }

    public virtual void Start()
    {
        // Runs the resolution handler once with a null event so subclasses lay out before any real
        // resolution change arrives.
        ResolutionChange(null);
    }

    /// <summary>
    /// NGUI touch IDs select the branch: 0 and 1 are the first and second finger, and -1 is the
    /// left mouse button, which in developer mode can simulate two fingers.
    /// </summary>
    public void OnPress(bool pressed)
    {
        if (!BookControl.interactable)
        {
            return;
        }

        lastPressedId = UICamera.currentTouchID;

        if (interactionPossible == false)
        {
            return;
        }

        if (horizontalDragNotify != null && horizontalDragNotify == verticalDragNotify)
        {
            horizontalDragNotify.Press(pressed);
        }
        else
        {
            if (horizontalDragNotify != null)
            {
                horizontalDragNotify.Press(pressed);
            }
            if (verticalDragNotify != null)
            {
                verticalDragNotify.Press(pressed);
            }
        }

        switch (UICamera.currentTouchID)
        {
            case 0:
                // A new press clears the drag marker, so a release without an OnDrag in between
                // counts as a click.
                if (pressed)
                {
                    dragBeforeButtonUp = false;

                    if (zoomPossible)
                    {
                        touch1StartPos = UIDisplayInfo.ConvertScreenToUIPoint(Input.mousePosition);
                        touch1Element = this;
                    }
                }
                else
                {
                    touch1Element = null;

                    // Lifting either finger during a pinch ends it for both, so the other finger's
                    // element reference is cleared too.
                    if (zoomingWithFingers)
                    {
                        zoomingElement.ReleaseFromFingers();

                        touch2Element = null;
                    }
                    else if (!dragBeforeButtonUp)
                    {
                        if (clickNotify != null)
                        {
                            clickNotify.Click();
                        }
                    }
                    else
                    {
                        EndDragging();
                    }
                }
                break;
            case 1:
                if (pressed)
                {
                    dragBeforeButtonUp = false;

                    if (zoomPossible)
                    {
                        touch2StartPos = UIDisplayInfo.ConvertScreenToUIPoint(Input.mousePosition);
                        touch2Element = this;

                        if (touch1Element != null)
                        {
                            // The same element under both fingers zooms itself; otherwise the
                            // topmost full-screen element is zoomed.
                            zoomingElement = (touch1Element == touch2Element) ? this : activeElementHierarchy[activeElementHierarchy.Count - 1];
                            zoomingElement.SnapToFingers();
                        }
                    }
                }
                else
                {
                    // Releasing the second finger ends a pinch, or else ends any drag; unlike the
                    // first finger it never produces a click.
                    touch2Element = null;

                    if (zoomingWithFingers)
                    {
                        zoomingElement.ReleaseFromFingers();

                        touch1Element = null;
                    }
                    else
                    {
                        EndDragging();
                    }
                }
                break;
            case -1:
                if (BookControl.developerMode)
                {
                    // Holding Q while clicking records a simulated first finger at the mouse
                    // position; the next click without Q acts as the second finger and starts the
                    // pinch, with the mouse as the moving finger.
                    if (Input.GetKey(KeyCode.Q))
                    {
                        if (pressed)
                        {
                            if (zoomPossible)
                            {
                                touch1StartPos = UIDisplayInfo.ConvertScreenToUIPoint(Input.mousePosition);
                                touch1Element = this;

                                debugTouchFirstFingerDown = true;
                                dragBeforeButtonUp = false;
                            }
                        }
                    }
                    else if (debugTouchFirstFingerDown)
                    {
                        if (pressed)
                        {
                            touch2StartPos = UIDisplayInfo.ConvertScreenToUIPoint(Input.mousePosition);
                            touch2Element = this;
                            dragBeforeButtonUp = false;

                            if (touch1Element != null)
                            {
                                zoomingElement = (touch1Element == touch2Element) ? this : activeElementHierarchy[activeElementHierarchy.Count - 1];
                                zoomingElement.SnapToFingers();
                            }
                        }
                        else
                        {
                            touch2Element = null;

                            if (zoomingWithFingers)
                            {
                                zoomingElement.ReleaseFromFingers();

                                touch1Element = null;
                                // Returns so that releasing the simulated second finger is not
                                // also handled as a click.
                                return;
                            }
                        }
                    }
                }
                //Didn't receive a touch1 or double-finger click, try to process a normal one:

                if (!debugTouchFirstFingerDown)
                {
                    if (pressed)
                    {
                        dragBeforeButtonUp = false;
                    }
                    else
                    {
                        if (!dragBeforeButtonUp)
                        {
                            if (clickNotify != null)
                            {
                                clickNotify.Click();
                            }
                        }
                        else
                        {
                            EndDragging();
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Sends the pointer's movement over the last frame as the final delta; with split targets,
    /// each axis is only reported if the drag locked to it.
    /// </summary>
    private void EndDragging()
    {
        dragging = false;
        if (horizontalDragNotify != null && horizontalDragNotify == verticalDragNotify)
        {
            horizontalDragNotify.DragEnd(touchPosition - lastTouchPosition);
        }
        else
        {
            if (horizontalDragNotify != null && wasDraggedHorizontally)
            {
                horizontalDragNotify.DragEnd(new Vector2(touchPosition.x - lastTouchPosition.x, 0));
            }
            if (verticalDragNotify != null && wasDraggedVertically)
            {
                verticalDragNotify.DragEnd(new Vector2(0, touchPosition.y - lastTouchPosition.y));
            }
        }

        wasDraggedHorizontally = false;
        wasDraggedVertically = false;
    }

    /// <summary>
    /// Stores one above the given value and applies it to the panel; for example SetBaseDepth(2000)
    /// gives 2001, leaving 2000 free for the full-screen background panel, which Update places at
    /// baseDepth - 1.
    /// </summary>
    public virtual int SetBaseDepth(int baseDepth)
    {
        this.baseDepth = baseDepth = baseDepth+1;
        if (uiPanel != null)
        {
            uiPanel.depth = this.baseDepth;
        }

        return this.baseDepth;
    }

    public int GetBaseDepth()
    {
        return baseDepth;
    }

    /// <summary>
    /// Starts a pinch: ends markings, menus and sketch or marking views, then moves the element
    /// under a rotation anchor at the fingers' midpoint so Update can scale it and move or turn the
    /// anchor.
    /// </summary>
    public virtual void SnapToFingers()
    {
        BookTextData.SetCurrentMarking(null);
        BookMenuSystem.instance.CloseAllMenus();

        if (BookControl.currentView == BookView.Sketch || BookControl.currentView == BookView.Marking)
        {
            BookControl.SetView(BookView.PageView);
        }
        // The simulated pinch keeps the mouse positions stored by OnPress instead of reading real
        // touches.
        if (!debugTouchFirstFingerDown)
        {
            touch1StartPos = UIDisplayInfo.ConvertScreenToUIPoint(Input.GetTouch(0).position);
            touch2StartPos = UIDisplayInfo.ConvertScreenToUIPoint(Input.GetTouch(1).position);
        }
        // Already full-screen elements keep their stored layout, so ZoomFromFullscreen still
        // returns to the size and place from before full screen.
        if (!isFullScreen)
        {
            origPosition = transform.position;
            origDimension = GetDimensions(uiRect);

            if (uiPanel != null)
            {
                origPanelCenter = new Vector2(uiPanel.finalClipRegion.x, uiPanel.finalClipRegion.y);
            }
        }

        startDistance = Vector2.Distance(touch1StartPos, touch2StartPos);
        startAngle = GetAngle(touch1StartPos, touch2StartPos);

        if (zoomContainer == null)
        {
            zoomContainer = Instantiate(ResourceSupplier.LoadGameObject("book_static/ZoomContainer")).transform;
        }

        origParent = transform.parent;
        zoomContainer.parent = origParent;
        zoomContainer.localScale = Vector3.one;

        // The container panel is placed at 1000 per full-screen level, and the element and later
        // the background are depth-ordered relative to it.
        UIPanel panel = zoomContainer.gameObject.AddComponent<UIPanel>();
        panel.depth = activeElementHierarchy.Count * 1000;
        SetBaseDepth(activeElementHierarchy.Count * 1000);

        zoomRotationAnchor = new GameObject("TwoFingerZoomAnchor").transform;
        zoomRotationAnchor.parent = zoomContainer;
        zoomRotationAnchor.localScale = Vector3.one;
        // The anchor starts at the finger midpoint; the element is reparented under it only after
        // this, keeping its world position while following later anchor moves and rotation.
        zoomRotationAnchor.localPosition = Vector2.Lerp(touch1StartPos, touch2StartPos, 0.5f);

        zoomBaseDimension = GetDimensions(uiRect);
        zoomBasePosition = zoomRotationAnchor.localPosition;

        transform.parent = zoomRotationAnchor;

        GameObject shadow = Instantiate(ResourceSupplier.LoadGameObject("book_static/TwoFingerZoomShadow"));
        shadow.transform.parent = zoomContainer;
        shadow.transform.position = transform.position;
        shadow.transform.localScale = transform.localScale;
        shadowSprite = shadow.GetComponent<UISprite>();
        // Depth 0 keeps the shadow below the element inside the container panel.
        shadowSprite.depth = 0;

        zoomingWithFingers = true;
    }

    /// <summary>
    /// Hands the element back to the container and starts the animation; the direction depends on
    /// how far the pinch scaled it relative to its starting width.
    /// </summary>
    public virtual void ReleaseFromFingers()
    {
        if (zoomingWithFingers)
        {
            debugTouchFirstFingerDown = false;

            zoomingWithFingers = false;

            transform.parent = zoomRotationAnchor.parent;

            Destroy(zoomRotationAnchor.gameObject);

            StartZoomAni();

            if (isFullScreen)
            {
                // A full-screen element drops out only if shrunk below 1 minus the threshold;
                // smaller pinches snap back to full screen.
                if (zoomScaleFactor < 1f - BookLayout.zoomSwitchThresholdFromFullscreen)
                {
                    aniZoomBack = true;
                }
                else
                {
                    aniZoomToFullScreen = true;
                }
            }
            else
            {
                // A normal element goes full screen only if stretched beyond 1 plus the threshold;
                // anything less animates back to its stored layout.
                if (zoomScaleFactor > 1f + BookLayout.zoomSwitchThresholdToFullscreen)
                {
                    aniZoomToFullScreen = true;
                }
                else
                {
                    aniZoomBack = true;
                }
            }
        }
    }

    /// <summary>
    /// Saves the current layout for the return trip and makes this the zooming element so Update
    /// runs the animation; with noAnimation the final step is applied at once.
    /// </summary>
    public virtual void GoFullscreen(bool noAnimation = false)
    {
        if (isFullScreen == false)
        {
            BookMenuSystem.instance.CloseAllMenus(noAnimation);

            origPosition = transform.position;
            origDimension = GetDimensions(uiRect);

            if (uiPanel != null)
            {
                origPanelCenter = new Vector2(uiPanel.finalClipRegion.x, uiPanel.finalClipRegion.y);
            }

            SetBaseDepth(activeElementHierarchy.Count * 1000);

            zoomingElement = this;

            StartZoomAni();

            aniZoomToFullScreen = true;
            if (noAnimation)
            {
                ZoomToFullscreen(1f, 1f);
            }
        }
    }

    public virtual void GoUnFullscreen(bool noAnimation = false)
    {
        if (isFullScreen == true)
        {
            BookMenuSystem.instance.CloseAllMenus(noAnimation);

            zoomingElement = this;

            StartZoomAni();

            aniZoomBack = true;
            if (noAnimation)
            {
                ZoomFromFullscreen(1f, 1f);
            }
        }
    }

    /// <summary>
    /// Blocks all input, restarts the timer and snapshots size, position, panel centre and rotation
    /// as the start of the interpolation.
    /// </summary>
    protected virtual void StartZoomAni()
    {
        interactionPossible = false;

        currentZoomAniTime = 0f;

        zoomAniStartDimension = GetDimensions(uiRect);
        zoomAniStartPosition = transform.position;
        zoomAniStartRotation = transform.localEulerAngles.z;

        if (uiPanel != null)
        {
            zoomAniStartPanelCenter = new Vector2(uiPanel.finalClipRegion.x, uiPanel.finalClipRegion.y);
        }

        // Maps the angle into the range -180 to 180 so interpolating to 0 turns the short way; for
        // example 350 becomes -10.
        if (zoomAniStartRotation > 180f)
        {
            zoomAniStartRotation -= 360f;
        }
    }

    /// <summary>
    /// A panel gets a new size with a zero origin and a resized box collider; a widget's rect is
    /// centred on its current local position, so (100,50) with 200x100 gives a rect starting at
    /// (0,0).
    /// </summary>
    public void SetDimenstions(Vector2 newDimensions)
    {
        if (uiRect is UIPanel)
        {
            uiRect.SetRect(0, 0,
                    newDimensions.x,
                    newDimensions.y);

            if (GetComponent<Collider>() != null)
            {
                (GetComponent<Collider>() as BoxCollider).size = newDimensions;
            }
        }
        else
        {
            uiRect.SetRect(
                    uiRect.transform.localPosition.x - newDimensions.x * 0.5f,
                    uiRect.transform.localPosition.y - newDimensions.y * 0.5f,
                    newDimensions.x,
                    newDimensions.y);
        }
    }

    public virtual void Update()
    {
        foreach (var watcher in jitterWatchers)
        {
            watcher.CheckForJitter();
        }

        // The pointer is tracked every frame on every element so EndDragging always has a
        // one-frame delta.
        lastTouchPosition = touchPosition;
        touchPosition = UIDisplayInfo.ConvertScreenToUIPoint(Input.mousePosition);

        // Only the one zooming element animates; all others return after pointer tracking.
        if (zoomingElement == this)
        {
            Vector2 newDimensions = Vector2.zero;
            float backAlpha = 1f;

            if (zoomingWithFingers)
            {
                Vector2 touch1 = Vector2.zero;
                Vector2 touch2 = Vector2.zero;

                if (useDebugTouch && debugTouchFirstFingerDown)
                {
                    touch1 = touch1StartPos;
                    touch2 = UIDisplayInfo.ConvertScreenToUIPoint(Input.mousePosition);
                }
                else
                {
                    touch1 = UIDisplayInfo.ConvertScreenToUIPoint(Input.GetTouch(0).position);
                    touch2 = UIDisplayInfo.ConvertScreenToUIPoint(Input.GetTouch(1).position);
                }

                // Measured before this frame's resize, so the factor reflects the previous frame's
                // pinch.
                zoomScaleFactor = GetDimensions(uiRect).x / zoomBaseDimension.x;

                FingerZoom(zoomScaleFactor);

                // The change in finger distance is doubled and added to the width, and height
                // grows in proportion. From 400x300 with fingers moving from 100 to 150 apart, the
                // delta is 100, giving 500x375.
                float distanceDelta = (Vector2.Distance(touch1, touch2) - startDistance) * 2f;
                newDimensions = new Vector2(
                        zoomBaseDimension.x + distanceDelta,
                        zoomBaseDimension.y + (distanceDelta * zoomBaseDimension.y / zoomBaseDimension.x));

                SetDimenstions(newDimensions);

                float newAngle = GetAngle(touch1, touch2);
                // Turning the fingers turns the anchor by the difference from the starting angle,
                // and the anchor follows their midpoint.
                zoomRotationAnchor.eulerAngles = new Vector3(0f, 0f, startAngle - newAngle);

                zoomRotationAnchor.localPosition = Vector2.Lerp(touch1, touch2, 0.5f);

                if (isFullScreen)
                {
                    backgroundAlpha = Mathf.Max(0f, backgroundAlpha - (Time.deltaTime / Time.timeScale) * BookLayout.zoomSwitchSpeed * 2f);
                }
            }
            else if (currentZoomAniTime < 1f)
            {
                // Dividing by timeScale keeps the animation speed independent of the game's time
                // scale.
                currentZoomAniTime = Mathf.Min(1f, currentZoomAniTime + (Time.deltaTime / Time.timeScale) * BookLayout.zoomSwitchSpeed);

                // Two Transition.Calc curves are computed from the same progress and blended by a
                // third, and the result drives size and position.
                float overshoot = Transition.Calc((int)CoreTransition.Out_Expo, (int)CoreTransition.Out_Expo, currentZoomAniTime, 0, BookLayout.zoomSwitchOvershootSpring);
                float normal = Transition.Calc((int)CoreTransition.Out_Back, (int)CoreTransition.Linear, currentZoomAniTime, 0, BookLayout.zoomSwitchOvershootSpring);
                overshoot = Mathf.Lerp(overshoot, normal, Transition.Calc((int)CoreTransition.Linear, (int)CoreTransition.Out_Expo, currentZoomAniTime));

                if (aniZoomBack)
                {
                    ZoomFromFullscreen(currentZoomAniTime, overshoot);
                }
                else if (aniZoomToFullScreen)
                {
                    ZoomToFullscreen(currentZoomAniTime, overshoot);
                }


                // The shadow fades as the animation progresses, and stays fully opaque while
                // pinching.
                backAlpha = (1f - currentZoomAniTime);
            }

            if (shadowSprite != null)
            {
                shadowSprite.transform.position = transform.position;
                shadowSprite.transform.rotation = transform.rotation;
                shadowSprite.color = new Color(zoomShadowColor.r, zoomShadowColor.g, zoomShadowColor.b, backAlpha);
                Vector2 dim = GetContentDimensions();
                shadowSprite.SetDimensions(
                        (int)(dim.x + BookLayout.zoomShadowSize),
                        (int)(dim.y + BookLayout.zoomShadowSize));
            }

            // The background is created once, only when heading to full screen with a non-NONE
            // background type.
            if (backgroundSprite == null)
            {
                if (isFullScreen || aniZoomToFullScreen)
                {
                    if (GetBackgroundType() != BackgroundType.NONE)
                    {
                        backgroundPanel = Instantiate(ResourceSupplier.LoadGameObject("book_static/FullscreenBackground")).GetComponent<UIPanel>();
                        // Placed under the original parent while a zoom container exists, so
                        // destroying the container leaves the background in place; its depth sits
                        // just below the element.
                        backgroundPanel.transform.parent = (zoomContainer != null) ? origParent : transform.parent;
                        backgroundPanel.transform.localScale = Vector3.one;
                        backgroundPanel.depth = baseDepth - 1;
                        backgroundSprite = backgroundPanel.GetComponentInChildren<UISprite>();
                    }
                }
            }

            if (backgroundSprite != null)
            {
                backgroundSprite.SetDimensions(UIDisplayInfo.screenWidth, UIDisplayInfo.screenHeight);

                switch (GetBackgroundType())
                {
                    case BackgroundType.BLACK:
                        backgroundSprite.color = new Color(0, 0, 0, backgroundAlpha);
                        break;
                    case BackgroundType.WHITE:
                        backgroundSprite.color = new Color(1, 1, 1, backgroundAlpha);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Interpolates size from the animation start toward the screen size, and position, panel
    /// centre and rotation toward zero. For example, from a width of 400 toward 1024 at
    /// smoothPercent 0.5 the width is 712.
    /// </summary>
    public virtual void ZoomToFullscreen(float percent, float smoothPercent)
    {
        Vector2 newDimensions = zoomAniStartDimension * (1f - smoothPercent);
        newDimensions += new Vector2(UIDisplayInfo.screenWidth, UIDisplayInfo.screenHeight) * (smoothPercent);

        Vector2 newPanelCenter = zoomAniStartPanelCenter * (1f - smoothPercent);

        transform.position = zoomAniStartPosition * (1f - smoothPercent);

        backgroundAlpha = Mathf.Min(1f, backgroundAlpha + (Time.deltaTime / Time.timeScale) * BookLayout.zoomSwitchSpeed * 2f);

        // The final step marks the element full-screen, pushes it onto the hierarchy, switches to
        // the inner content view, re-enables input and removes the shadow and zoom container.
        if (percent == 1f)
        {
            currentZoomAniTime = 1f;
            aniZoomToFullScreen = false;
            isFullScreen = true;
            if (!activeElementHierarchy.Contains(this))
            {
                activeElementHierarchy.Add(this);
            }
            BookControl.SetView(BookView.Inner_Content);
            interactionPossible = true;
            zoomingElement = null;

            if (shadowSprite != null)
            {
                Destroy(shadowSprite.gameObject);
            }

            if (zoomContainer != null)
            {
                transform.parent = origParent;
                Destroy(zoomContainer.gameObject);
                zoomContainer = null;
            }
        }

        transform.localEulerAngles = new Vector3(0f, 0f, zoomAniStartRotation * (1f - smoothPercent));
        SetDimenstions(newDimensions);

        if (uiPanel != null)
        {
            uiPanel.clipOffset = new Vector2(newPanelCenter.x, newPanelCenter.y);
        }
    }

    /// <summary>
    /// Interpolates from the animation start back to the layout stored before full screen; the last
    /// step also removes the element from the hierarchy and destroys the background, shadow and
    /// container.
    /// </summary>
    public virtual void ZoomFromFullscreen(float percent, float smoothPercent)
    {
        Vector2 newDimensions = zoomAniStartDimension * (1f - smoothPercent);
        newDimensions += origDimension * (smoothPercent);

        Vector2 newPanelCenter = origPanelCenter * (smoothPercent) + zoomAniStartPanelCenter * (1f - smoothPercent);

        transform.position = zoomAniStartPosition * (1f - smoothPercent) + origPosition * (smoothPercent);

        backgroundAlpha = Mathf.Max(0f, backgroundAlpha - (Time.deltaTime / Time.timeScale) * BookLayout.zoomSwitchSpeed * 2f);

        if (percent == 1f)
        {
            if (activeElementHierarchy.Contains(this))
            {
                activeElementHierarchy.Remove(this);
            }
            currentZoomAniTime = 1f;
            aniZoomBack = false;
            isFullScreen = false;
            interactionPossible = true;
            zoomingElement = null;

            if (backgroundPanel != null)
            {
                Destroy(backgroundPanel.gameObject);
            }
            if (shadowSprite != null)
            {
                Destroy(shadowSprite.gameObject);
            }
            if (backgroundSprite != null)
            {
                Destroy(backgroundSprite.gameObject);
            }
            if (zoomContainer != null)
            {
                transform.parent = origParent;
                Destroy(zoomContainer.gameObject);
                zoomContainer = null;
            }

            // Goes back to page view only if the inner content view is still showing.
            if (BookControl.currentView == BookView.Inner_Content)
            {
                BookControl.SetView(BookView.PageView);
            }
        }

        transform.localEulerAngles = new Vector3(0f, 0f, zoomAniStartRotation * (1f - smoothPercent));
        SetDimenstions(newDimensions);

        if (uiPanel != null)
        {
            uiPanel.clipOffset = new Vector2(newPanelCenter.x, newPanelCenter.y);
        }
    }

    public virtual void FingerZoom(float scaleFactor)
    {
    }

    public virtual BackgroundType GetBackgroundType()
    {
        return BackgroundType.NONE;
    }

    /// <summary>
    /// Ignored during a pinch or animation; otherwise it cancels any pending pinch and marks the
    /// gesture as a drag so the release ends the drag instead of clicking.
    /// </summary>
    public void OnDrag(Vector2 delta)
    {
        if (!BookControl.interactable)
        {
            return;
        }

        if (zoomingWithFingers || !interactionPossible)
        {
            return;
        }

        dragging = true;
        touch2Element = null;
        touch1Element = null;
        debugTouchFirstFingerDown = false;
        dragBeforeButtonUp = true;

        if (horizontalDragNotify != null && horizontalDragNotify == verticalDragNotify)
        {
            horizontalDragNotify.Drag(delta);
        }
        else if (horizontalDragNotify != null && verticalDragNotify != null)
        {
            // The first delta locks the axis; ties go horizontal, so (5,-3) sends this drag and
            // every later one to the horizontal target until EndDragging resets the lock.
            if (!wasDraggedHorizontally && !wasDraggedVertically)
            {
                if (Mathf.Abs(delta.x) >= Mathf.Abs(delta.y))
                {
                    wasDraggedHorizontally = true;
                }
                else
                {
                    wasDraggedVertically = true;
                }
            }
            if (wasDraggedHorizontally)
            {
                horizontalDragNotify.Drag(delta);
            }
            else
            {
                verticalDragNotify.Drag(delta);
            }
        }
        else
        {
            if (horizontalDragNotify != null)
            {
                wasDraggedHorizontally = true;
                horizontalDragNotify.Drag(delta);
            }
            if (verticalDragNotify != null)
            {
                wasDraggedVertically = true;
                verticalDragNotify.Drag(delta);
            }
        }
    }

    public virtual void Press(bool pressed)
    {
    }

    public virtual void Drag(Vector2 delta)
    {
    }

    public virtual void OnScroll(float delta)
    {
    }

    public virtual void DragEnd(Vector2 lastDragDelta)
    {
    }

    public virtual void Click()
    {
    }
}
