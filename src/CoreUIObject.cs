/*
 * Base component for UI panels that fade and scale in when they start, fade out when closed, and
 * fade out or back in when hidden. Start adds each object to a static registry, which is used for
 * id lookup, pointer hit tests and layout refreshes; OnDestroy removes it. Start, Close and the
 * hidden setter only set flags, timers and starting values. Update then advances whichever of
 * opening, closing or hiding is active, checked in that order, and waits for the matching
 * pre-delay before easing alpha and scale. A close ends by destroying the game object.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(CanvasGroup))]
[RequireComponent(typeof(RectTransform))]
public class CoreUIObject : MonoBehaviour
{
    public string id;

    public RectTransform rectTransform;
    public CanvasGroup canvasGroup;

    public bool openingAnimation = true;
    public bool closingAnimation = true;
    public bool hidingAnimation = true;
    public bool unhidingAnimation = true;

    public bool deactivateGameObjectWhenHidden;

	public float openingPreDelay;
	public float closingPreDelay;
	public float hidingPreDelay;

    /// <summary>
    /// The durations are read from CoreUILayout when the object is constructed, so later changes to
    /// those values do not affect objects that already exist.
    /// </summary>
    TimeSupplier openingTimer = new TimeSupplier(CoreUILayout.openingDuration);
    TimeSupplier hidingTimer = new TimeSupplier(CoreUILayout.hidingDuration);

    static List<CoreUIObject> allObjects = new List<CoreUIObject>();

    /// <summary>
    /// Returns an object with the specified id, or null if not found.
    /// </summary>
    public static CoreUIObject GetObjectById(string id)
    {
        // Only objects whose Start has run and that have not been destroyed are listed. With
        // duplicate ids, the object that started first is returned.
        foreach (CoreUIObject o in allObjects)
        {
            if (o.id == id) return o;
        }
        return null;
    }

    /// <summary>
    /// Makes a mask behind this object, that catches all touches outside the dialog.
    /// </summary>
    [SerializeField]
    bool _isInteractionBlocker = true;
    public bool isInteractionBlocker
    {
        get { return _isInteractionBlocker; }
        set { _isInteractionBlocker = value; }
    }

    /// <summary>
    /// Returns every object under the pointer.
    /// </summary>
    public static CoreUIObject[] GetObjectsUnderPointer(bool ignoreHiddenObjects = true) {
        List<CoreUIObject> results = new List<CoreUIObject>();
        foreach (CoreUIObject o in allObjects)
        {
            if (o == null) Debug.Log("noooooooooooooo");
            if (o.pointerInside)
            {
                if (ignoreHiddenObjects)
                {
                    // With ignoreHiddenObjects set, an object counts as hidden as soon as hidden
                    // is set to true, even while its fade-out is still running.
                    if (o._hidden) continue;
                }
                results.Add(o);
            }
        }
        return results.ToArray();
    }

    public bool pointerInside
    {
        get
        {
            Vector3 ptr;
            // On mobile only the first touch is tested, and with no touches nothing is under the
            // pointer.
            if (CoreBase.isMobile)
                if (Input.touchCount == 0)
                    return false;
                else
                    ptr = Input.GetTouch(0).position;
            else
                ptr = Input.mousePosition;

            Vector3[] corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);
            // Corners 0 and 2 are the bottom-left and top-right world corners, so the rectangle
            // covers the whole transform and is compared with the pointer position.
            Rect rect = new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);
            return rect.Contains(ptr);
        }
    }

    bool closing;
    bool opening;
    bool hiding;

    public bool isClosing { get { return closing; } }
    public bool isOpening { get { return opening; } }
    public bool isHiding { get { return hiding; } }
    public bool isAnimating { get { return closing || opening || hiding; } }
    public float closingPercent { get { return closing ? closingTimer.percent : 0; } }

    public float hidingPercent { get {
            // During an unhide the value runs from 1 down to 0, so a timer at 0.25 gives 0.75.
            // Outside an animation it is 1 when hidden and 0 when shown.
            if (hiding) return _hidden ? hidingTimer.percent : (1 - hidingTimer.percent);
            else if (_hidden) return 1;
            else return 0;
    } }

	TimeSupplier closingPreDelayTimer;
	TimeSupplier openingPreDelayTimer;
	TimeSupplier hidingPreDelayTimer;
	
	TimeSupplier closingTimer;

	float startingCanvasGroupAlpha;
	float startingRectScale;

    [SerializeField]
    bool _interactable = true;
    public virtual bool interactable
    {
        get
        {
            return _interactable;
        }
        set
        {
            // While an animation holds the canvas group non-interactive and _interactable is true,
            // the new value is only stored. The end of the animation applies it later.
            if (canvasGroup.interactable == true || _interactable == false)
            {
                canvasGroup.interactable = value;
            }
            _interactable = value;
        }
    }

    [SerializeField]
    bool _hidden;
    public virtual bool hidden
    {
        get { return _hidden; }
        set
        {
            // A closing object ignores hide requests, and setting the current value again does
            // nothing, so the timer is not restarted.
            if (closing || _hidden == value) return;

            opening = false;
            hidingTimer.Reset();
            _hidden = value;
            OnEnable();
            canvasGroup.blocksRaycasts = !value;
            if (Application.isPlaying && ((value && hidingAnimation) || (!value && unhidingAnimation)))
            {
                gameObject.SetActive(true);
                hiding = true;
                hidingPreDelayTimer = new TimeSupplier(hidingPreDelay);
                canvasGroup.interactable = false;
                startingCanvasGroupAlpha = canvasGroup.alpha;
                startingRectScale = rectTransform.localScale.x;
            }
            else
            {
                if (deactivateGameObjectWhenHidden)
                {
                    gameObject.SetActive(!value);
                }
                // Without an animation the end state is applied at once. Hidden means alpha 0 at
                // scale 0.9; shown means alpha 1 at scale 1, with interaction restored only if
                // _interactable is true.
                canvasGroup.interactable = !value && _interactable;
                canvasGroup.alpha = value ? 0 : 1;
                rectTransform.localScale = Vector3.one * (value ? 0.9f : 1);
            }
        }
    }

    bool firstFullVisible;

    public virtual void RefreshLayout()
    {
    }

    public static void RefreshAllLayouts()
    {
        for (int i = 0; i < allObjects.Count; i++)
        {
            allObjects[i].RefreshLayout();
        }
    }

    public virtual void Close()
    {
        canvasGroup.interactable = false;
        startingCanvasGroupAlpha = canvasGroup.alpha;
        startingRectScale = rectTransform.localScale.x;
        closingPreDelayTimer = new TimeSupplier(closingPreDelay);
		closingTimer = new TimeSupplier(CoreUILayout.closingDuration);
		opening = false;
		hiding = false;
        // A hidden object, or one with closingAnimation off, is destroyed at once. In edit mode
        // DestroyImmediate is used, because Unity does not allow Destroy outside play mode.
        if (closingAnimation && !_hidden)
        {
            closing = true;
        }
        else
        {
            if (Application.isPlaying)
                Destroy(gameObject);
            else
                DestroyImmediate(gameObject, false);
        }
    }

    public static void ClearList() {
    	allObjects.Clear();
    }

    protected virtual void OnEnable() {
		if (rectTransform == null) rectTransform = GetComponent<RectTransform>();
		if (canvasGroup == null) canvasGroup = GetComponent<CanvasGroup>();
    }

    protected virtual void OnDestroy() {
        allObjects.Remove(this);
	}

    protected virtual void Start()
    {
    	// Registration happens here rather than in Awake or OnEnable, so the static lookups find
    	// an object only from its first Start onwards.
    	allObjects.Add(this);

        // An object that starts hidden skips any animation and is put straight into its hidden end
        // state.
        if (hidden)
        {
            canvasGroup.blocksRaycasts = false;
            canvasGroup.interactable = false;
            canvasGroup.alpha = 0;
            if(deactivateGameObjectWhenHidden)
                gameObject.SetActive(false);
            hidingTimer.percent = 1;
            rectTransform.localScale = Vector3.one * 0.9f;
        }
        else if (openingAnimation && Application.isPlaying) {
            canvasGroup.interactable = false;
            opening = true;
            canvasGroup.alpha = 0;
			openingPreDelayTimer = new TimeSupplier(openingPreDelay);
        }
        else
        {
            canvasGroup.interactable = _interactable;
            canvasGroup.alpha = 1;
            rectTransform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Counts the frames after an object first becomes fully visible. During those frames Update
    /// switches canvasGroup.interactable off and back to _interactable.
    /// </summary>
    int firstShowingHack = 10;
    protected virtual void Update()
    {
        // X Apple
        if (firstFullVisible && firstShowingHack > 0)
        {
            firstShowingHack--;
            canvasGroup.interactable = false;
            canvasGroup.interactable = _interactable;
        }

        if (opening)
        {
			if (openingPreDelayTimer.percent == 1)
			{
				float delta = openingTimer.percent;
				float newAlpha = Transition.EaseOutCubic(delta);
				canvasGroup.alpha = newAlpha;
				// Scale follows the eased alpha, so it grows from 0.9 to 1 as alpha goes from 0 to
				// 1.
				rectTransform.localScale = MathSupplier.LerpWithOverflow(Vector3.one * 0.9f, Vector3.one, newAlpha);
				if (delta == 1f)
				{
					opening = false;
					canvasGroup.interactable = _interactable;

					// X Apple
					firstFullVisible = true;
				}
			}
			// The fade starts only when the pre-delay has gone.
			else openingTimer.Reset();
        }
        else if (closing)
        {
			if (closingPreDelayTimer.percent == 1)
			{
				float delta = closingTimer.percent;
				float newAlpha = Transition.EaseInCubic(delta);
				// The fade starts from the alpha and scale captured in Close. A close during an
				// opening therefore continues from the partial state instead of jumping to full
				// visibility.
				canvasGroup.alpha = Mathf.Lerp(startingCanvasGroupAlpha, 0, newAlpha);
				rectTransform.localScale = MathSupplier.LerpWithOverflow(Vector3.one * startingRectScale, Vector3.one * 0.9f, newAlpha);
				if (delta == 1f)
				{
					Destroy(gameObject);
				}
			}
			else closingTimer.Reset();
        }
        else if (hiding)
        {
			if (hidingPreDelayTimer.percent == 1)
			{
				float delta = hidingTimer.percent;
				// _hidden already holds the target state, so it decides the direction: ease in
				// towards alpha 0 and scale 0.9, or ease out towards alpha 1 and scale 1.
				if (_hidden)
				{
					float newAlpha = Transition.EaseInCubic(delta);
					canvasGroup.alpha = Mathf.Lerp(startingCanvasGroupAlpha, 0, newAlpha);
					rectTransform.localScale = MathSupplier.LerpWithOverflow(Vector3.one * startingRectScale, Vector3.one * 0.9f, newAlpha);
				}
				else
				{
					float newAlpha = Transition.EaseOutCubic(delta);
					canvasGroup.alpha = Mathf.Lerp(startingCanvasGroupAlpha, 1, newAlpha);
					rectTransform.localScale = MathSupplier.LerpWithOverflow(Vector3.one * startingRectScale, Vector3.one, newAlpha);
				}
				if (delta == 1f)
				{
					hiding = false;
					if (!_hidden)
					{
						canvasGroup.interactable = _interactable;
						firstFullVisible = true;
					}

                    // X Apple
                    else if(deactivateGameObjectWhenHidden)
                    {
                        // Deactivation waits until the fade-out has finished so the animation
                        // stays visible. With the flag off, the object stays active at alpha 0.
                        gameObject.SetActive(false);
                    }
				}
			}
			else hidingTimer.Reset();
        }
    }
}
