/*
 * Drives a slide-in side menu. The static Open and Close forward to the instance registered in
 * Awake: they set showingState and reset a 0 to 1 timer, and Update advances that timer each frame
 * to slide the panel in from the right edge. Inside the panel, SetState swaps the main list for
 * the language, preferences or info page, and Update slides the old page out and the new one in on
 * a second timer. While the menu is shown it is registered as a book interactable preventor and as
 * a break-command listener. Start binds the button callbacks once and then closes the menu
 * instantly.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookBurgerMenu : MonoBehaviour
{
	public enum ShowingState
	{
		Open,
		Closed,
		Opening,
		Closing
	}

	public enum SubState
	{
		None,
		Sketch,
		Note,
		Language,
		Preference,
		Info
	}

	public enum MainState
	{
		ChapterView,
		PageView,
		ContentView
	}

	public enum StateChange
	{
		None,
		GoalFromLeft,
		GoalFromRight
	}

	public RectTransform mainRectTransform;
	public CanvasGroup mainCanvasGroup;
	public UnityEngine.UI.Image outsideBackground;
	public RectTransform mainContent;
	public RectTransform languageContent;
	public RectTransform preferencesContent;
	public RectTransform infoContent;
	public ScrollRect contentScrollRect;
	/// <summary>
	/// Each object here is active only in the Marking view with a current marking; UpdateButtons
	/// sets this.
	/// </summary>
	public GameObject[] markingBlock = new GameObject[0];
	/// <summary>
	/// Each object here is active only on mobile or in developer mode.
	/// </summary>
	public GameObject[] socialBlock = new GameObject[0];
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; while it is null, the static Open and Close do
	/// nothing.
	/// </summary>
	private static BookBurgerMenu instance;
	public ShowingState showingState = ShowingState.Closed;
	/// <summary>
	/// Progress of the current opening or closing, from 0 to 1. It rises by 3 per unscaled second,
	/// so a full slide takes about a third of a second even when the game is paused.
	/// </summary>
	private float showingStateChangeTime;
	/// <summary>
	/// Frame countdown after a close. InnerClose sets it to 2, Update removes the interactable
	/// preventor when it reaches 0, and a close completes only while it is 0.
	/// </summary>
	public int bookInteractableRequest;
	private MainState mainState;
	private SubState subState;
	/// <summary>
	/// Direction of the running page slide. None means no slide is in progress, which is required
	/// for the panel to be interactable.
	/// </summary>
	private StateChange stateChange;
	/// <summary>
	/// The page sliding out during a state change; it becomes inactive when the slide ends.
	/// </summary>
	private RectTransform hidingContent;
	private RectTransform currentContent;
	/// <summary>
	/// Progress of the page slide from 0 to 1, advanced at the same rate as showingStateChangeTime.
	/// </summary>
	private float stateChangeTime;
	public BookBurgerMenuButton copyMarkingButton;
	public BookBurgerMenuButton copyMarkingDetailButton;
	public BookBurgerMenuButton chapterButton;
	public BookBurgerMenuButton pageButton;
	public BookBurgerMenuButton contentButton;
	public BookBurgerMenuButton tableOfContentsButton;
	public BookBurgerMenuButton sketchButton;
	public BookBurgerMenuButton markingButton;
	public BookBurgerMenuButton languageButton;
	public BookBurgerMenuButton shareButton;
	public BookBurgerMenuButton quitButton;
	public BookBurgerMenuButton[] backButtons;

	public static void Open()
	{
		if (instance != null)
		{
			instance.InnerOpen();
		}
	}

	public static void Close(bool instant = false)
	{
		if (instance != null)
		{
			instance.InnerClose(instant);
		}
	}

	/// <summary>
	/// Registers the listener and the preventor on every call. If the menu is already Open or
	/// Opening, only the scroll position is reset.
	/// </summary>
	public void InnerOpen()
	{
		BookControl.AddBreakCommandListener("BurgerMenu", BreakCommand);
		base.gameObject.SetActive(true);
		BookControl.AddInteractablePreventor(this);
		// Cancels the countdown from a close that may still be running, so the preventor stays in
		// place while the menu is open.
		bookInteractableRequest = 0;
		outsideBackground.enabled = true;
		switch (showingState)
		{
		case ShowingState.Closed:
			showingState = ShowingState.Opening;
			showingStateChangeTime = 0f;
			SetMainState();
			break;
		case ShowingState.Closing:
			showingState = ShowingState.Opening;
			// Mirrors the elapsed time so the panel turns back from its current position: 0.3 into
			// closing becomes 0.7 into opening.
			showingStateChangeTime = 1f - showingStateChangeTime;
			// Returns to the main list; a page slides only if a sub page was showing.
			SetMainState(StateChange.GoalFromLeft);
			break;
		}
		// In a ScrollRect, 1 is the top of the list.
		contentScrollRect.verticalNormalizedPosition = 1f;
	}

	/// <summary>
	/// Calls on a menu that is Closed or already Closing leave the state as it is.
	/// </summary>
	public void InnerClose(bool instant = false)
	{
		bookInteractableRequest = 2;
		outsideBackground.enabled = false;
		switch (showingState)
		{
		case ShowingState.Open:
			showingState = ShowingState.Closing;
			showingStateChangeTime = 0f;
			SetMainState(StateChange.GoalFromLeft);
			break;
		case ShowingState.Opening:
			showingState = ShowingState.Closing;
			showingStateChangeTime = 1f - showingStateChangeTime;
			break;
		}
		// An instant close snaps both timers to 1 and runs Update at once. That Update lowers the
		// countdown from 2 to 1, so the panel is already out of view, but deactivation and
		// listener removal wait for the next frame's Update.
		if (instant)
		{
			showingStateChangeTime = 1f;
			stateChangeTime = 1f;
			Update();
		}
	}

	/// <summary>
	/// None, Sketch and Note all map to the main list.
	/// </summary>
	private RectTransform GetContentBySubState(SubState subState)
	{
		RectTransform result;
		switch (subState)
		{
		default:
			result = mainContent;
			break;
		case SubState.Language:
			result = languageContent;
			break;
		case SubState.Preference:
			result = preferencesContent;
			break;
		case SubState.Info:
			result = infoContent;
			break;
		}
		return result;
	}

	/// <summary>
	/// Picks the main state from the book's current view and always resets the sub page to None.
	/// </summary>
	private void SetMainState(StateChange newStateChange = StateChange.None)
	{
		switch (BookControl.currentView)
		{
		case BookView.ChapterView:
			SetState(MainState.ChapterView, SubState.None, newStateChange);
			break;
		case BookView.Inner_Content:
			SetState(MainState.ContentView, SubState.None, newStateChange);
			break;
		default:
			SetState(MainState.PageView, SubState.None, newStateChange);
			break;
		}
	}

	private void SetState(MainState newMainState, SubState newSubState, StateChange newStateChange)
	{
		// A slide runs only when the sub page changes; reselecting the same sub page swaps without
		// animation.
		stateChange = ((newSubState == subState) ? StateChange.None : newStateChange);
		mainState = newMainState;
		subState = newSubState;
		stateChangeTime = 0f;
		// The outgoing page is reset to its rest position so that its slide-out starts from zero.
		hidingContent = currentContent;
		if (hidingContent != null)
		{
			hidingContent.offsetMin = Vector2.zero;
			hidingContent.offsetMax = Vector2.zero;
		}
		// When the sub page is unchanged this is the same object as hidingContent. In that case
		// the None branch hides it first and must then reactivate it.
		currentContent = GetContentBySubState(newSubState);
		currentContent.gameObject.SetActive(true);
		switch (stateChange)
		{
		case StateChange.None:
		{
			if (hidingContent != null)
			{
				hidingContent.gameObject.SetActive(false);
			}
			currentContent.gameObject.SetActive(true);
			currentContent.offsetMin = Vector2.zero;
			currentContent.offsetMax = Vector2.zero;
			break;
		}
		case StateChange.GoalFromLeft:
		{
			// The new page starts one width to the left, out of view, and Update moves it to zero.
			Vector2 offset = Vector2.left * currentContent.rect.width;
			currentContent.offsetMin = offset;
			currentContent.offsetMax = offset;
			break;
		}
		case StateChange.GoalFromRight:
		{
			Vector2 offset = Vector2.right * currentContent.rect.width;
			currentContent.offsetMin = offset;
			currentContent.offsetMax = offset;
			break;
		}
		}
		UpdateButtons();
	}

	private void InitButtons()
	{
		copyMarkingButton.coreUIButton.callbackFunction = ButtonCopyMarking;
		copyMarkingDetailButton.coreUIButton.callbackFunction = ButtonCopyMarkingDetail;
		chapterButton.coreUIButton.callbackFunction = ButtonBackToChapterView;
		pageButton.coreUIButton.callbackFunction = ButtonBackToPageView;
		sketchButton.coreUIButton.callbackFunction = ButtonOpenSketch;
		markingButton.coreUIButton.callbackFunction = ButtonOpenMarking;
		languageButton.coreUIButton.callbackFunction = ButtonLanguage;
		shareButton.coreUIButton.callbackFunction = ButtonShare;
		quitButton.coreUIButton.callbackFunction = ButtonQuit;
		foreach (BookBurgerMenuButton backButton in backButtons)
		{
			backButton.coreUIButton.callbackFunction = ButtonBack;
		}
	}

	/// <summary>
	/// In each view, exactly one of these buttons gets true as its second argument: the button for
	/// the current view. The default case gives every button false, false.
	/// </summary>
	private void UpdateButtons()
	{
		foreach (GameObject markingObject in markingBlock)
		{
			markingObject.SetActive(BookControl.currentView == BookView.Marking && BookTextData.currentMarking != null);
		}
		foreach (GameObject socialObject in socialBlock)
		{
			socialObject.SetActive(CoreBase.isMobile || BookControl.developerMode);
		}
		// The language button is shown only when more than one language is supported.
		languageButton.visible = CoreLanguageSystem.supportedLanguages.Length > 1;
		languageButton.image.sprite = CoreLanguageSystem.currentLanguage.flag;
		switch (BookControl.currentView)
		{
		case BookView.ChapterView:
			chapterButton.Set(false, true);
			pageButton.Set(false, false);
			contentButton.Set(false, false);
			sketchButton.Set(false, false);
			markingButton.Set(false, false);
			languageButton.Set(true, false);
			break;
		case BookView.PageView:
			chapterButton.Set(true, false);
			pageButton.Set(false, true);
			contentButton.Set(false, false);
			sketchButton.Set(true, false);
			// Marking is not offered on chapter opener pages.
			markingButton.Set(!BookPageView.activePage.pageData.isChapterOpener, false);
			languageButton.Set(true, false);
			break;
		case BookView.Sketch:
			chapterButton.Set(true, false);
			pageButton.Set(true, false);
			contentButton.Set(false, false);
			sketchButton.Set(false, true);
			markingButton.Set(!BookPageView.activePage.pageData.isChapterOpener, false);
			languageButton.Set(false, false);
			break;
		case BookView.Marking:
			chapterButton.Set(true, false);
			pageButton.Set(true, false);
			contentButton.Set(false, false);
			sketchButton.Set(true, false);
			markingButton.Set(false, true);
			languageButton.Set(false, false);
			break;
		case BookView.Inner_Content:
			chapterButton.Set(true, false);
			pageButton.Set(true, false);
			contentButton.Set(false, true);
			sketchButton.Set(false, false);
			markingButton.Set(false, false);
			languageButton.Set(false, false);
			break;
		default:
			chapterButton.Set(false, false);
			pageButton.Set(false, false);
			contentButton.Set(false, false);
			sketchButton.Set(false, false);
			markingButton.Set(false, false);
			languageButton.Set(false, false);
			break;
		}
	}

	private void ButtonCopyMarking()
	{
		BookMarkingMenu.instance.Copy();
		InnerClose();
	}

	private void ButtonCopyMarkingDetail()
	{
		BookMarkingMenu.instance.CopyDetail();
		InnerClose();
	}

	/// <summary>
	/// Buttons are refreshed for the new view before the panel slides out.
	/// </summary>
	private void ButtonBackToChapterView()
	{
		BookPageView.activePage.GoBackToChapterView(true);
		UpdateButtons();
		InnerClose();
	}

	private void ButtonBackToPageView()
	{
		if (BookControl.currentView == BookView.Inner_Content)
		{
			// In the inner content view, the last element of the active hierarchy leaves
			// fullscreen instead of the view being changed.
			BookInteractionElement.activeElementHierarchy[BookInteractionElement.activeElementHierarchy.Count - 1].GoUnFullscreen(false);
		}
		else
		{
			BookControl.SetView(BookView.PageView, -1, -1);
		}
		UpdateButtons();
		InnerClose();
	}

	private void ButtonOpenSketch()
	{
		BookControl.SetView(BookView.Sketch, -1, -1);
		UpdateButtons();
		InnerClose();
	}

	private void ButtonOpenMarking()
	{
		BookControl.SetView(BookView.Marking, -1, -1);
		UpdateButtons();
		InnerClose();
	}

	/// <summary>
	/// With more than two languages this opens the language page. With one or two, it cycles to the
	/// next one: with two languages and the current one at index 1, (1 + 1) % 2 gives 0. The book
	/// is then rebuilt from 0.
	/// </summary>
	private void ButtonLanguage()
	{
		CoreLanguageInfo[] languages = CoreLanguageSystem.supportedLanguages;
		if (languages.Length > 2)
		{
			SetState(mainState, SubState.Language, StateChange.GoalFromRight);
		}
		else if (languages.Length > 0)
		{
			int index = -1;
			for (int i = 0; i < languages.Length; i++)
			{
				if (languages[i] == CoreLanguageSystem.currentLanguage)
				{
					index = i;
					break;
				}
			}
			// If the current language is not found, index is -1 and becomes 0, the first language.
			index = (index + 1) % languages.Length;
			BookLanguageSystem.SetLanguage(languages[index].id);
			BookControl.ReconstructBook(0);
			base.gameObject.SetActive(false);
			base.gameObject.SetActive(true);
		}
		UpdateButtons();
	}

	/// <summary>
	/// The menu and all other menus close instantly and the view returns to the page before the
	/// share is created.
	/// </summary>
	private void ButtonShare()
	{
		InnerClose(true);
		BookMenuSystem.instance.CloseAllMenus(true);
		BookControl.SetView(BookView.PageView, -1, -1);
		BookShare.CreateShare(BookShare.ShareType.NATIVE_SHARE_SCREENSHOT);
	}

	private void ButtonPreferences()
	{
		SetState(mainState, SubState.Preference, StateChange.GoalFromRight);
	}

	private void ButtonInfo()
	{
		SetState(mainState, SubState.Info, StateChange.GoalFromRight);
	}

	/// <summary>
	/// Acts only on the language, preferences and info pages, sliding back to the main list; on
	/// other sub pages it does nothing.
	/// </summary>
	private void ButtonBack()
	{
		switch (subState)
		{
		case SubState.Language:
		case SubState.Preference:
		case SubState.Info:
			SetState(mainState, SubState.None, StateChange.GoalFromLeft);
			break;
		}
	}

	private void ButtonQuit()
	{
		BookControl.Quit();
	}

	/// <summary>
	/// Whichever instance awakes last becomes the target of Open and Close.
	/// </summary>
	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		InitButtons();
		// Snaps the panel to its closed position before the first frame.
		Close(true);
	}

	private void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// Registered under "BurgerMenu" in InnerOpen and removed once a close completes.
	/// </summary>
	private void BreakCommand()
	{
		if (showingState == ShowingState.Open || showingState == ShowingState.Opening)
		{
			InnerClose();
		}
	}

	private void Update()
	{
		// The menu width is 0.66 of the screen height, kept as a fraction of the width. At
		// 1920x1080 menuLeftEdge is about 0.63, so the menu covers the right 37%.
		float menuLeftEdge = 1f - 0.66f * Screen.height / Screen.width;
		mainRectTransform.anchorMin = Vector2.right * menuLeftEdge;
		outsideBackground.rectTransform.anchorMax = new Vector2(menuLeftEdge, 1f);
		// Input is accepted only while the menu is fully open and no page is sliding.
		mainCanvasGroup.interactable = stateChange == StateChange.None && showingState == ShowingState.Open;
		if (bookInteractableRequest > 0)
		{
			bookInteractableRequest--;
			if (bookInteractableRequest == 0)
			{
				BookControl.RemoveInteractablePreventor(this);
			}
		}
		if (showingState != ShowingState.Open)
		{
			showingStateChangeTime = Mathf.MoveTowards(showingStateChangeTime, 1f, Time.unscaledDeltaTime * 3f);
			float showingProgress = Transition.Calc((int)CoreTransition.InOut_Cubic, (int)CoreTransition.Linear, showingStateChangeTime);
			// The panel is pushed right by its width times the hidden fraction. With a width of
			// 400 and a progress of 0.25 while closing, it sits 100 units to the right.
			Vector2 offset = Vector2.right * mainRectTransform.rect.width * ((showingState == ShowingState.Opening) ? (1f - showingProgress) : showingProgress);
			mainRectTransform.offsetMin = offset;
			mainRectTransform.offsetMax = offset;
			// The outside background's right edge follows the panel's left edge.
			outsideBackground.rectTransform.offsetMax = mainRectTransform.offsetMin;
			if (showingStateChangeTime == 1f && bookInteractableRequest == 0)
			{
				if (showingState == ShowingState.Opening)
				{
					showingState = ShowingState.Open;
				}
				else
				{
					showingState = ShowingState.Closed;
					base.gameObject.SetActive(false);
					BookControl.RemoveBreakCommandListener(BreakCommand);
					// Any unfinished page slide completes on the next Update that runs.
					stateChangeTime = 1f;
				}
			}
		}
		else
		{
			mainRectTransform.offsetMin = Vector2.zero;
			mainRectTransform.offsetMax = Vector2.zero;
			outsideBackground.rectTransform.offsetMax = mainRectTransform.offsetMin;
		}
		if (stateChange != StateChange.None)
		{
			stateChangeTime = Mathf.MoveTowards(stateChangeTime, 1f, Time.unscaledDeltaTime * 3f);
			float slideProgress = Transition.Calc((int)CoreTransition.InOut_Cubic, (int)CoreTransition.Linear, stateChangeTime);
			// With GoalFromLeft, the old page moves right while the new page comes in from the
			// left. With a width of 300 and a progress of 0.5, the old page is at +150 and the new
			// page at -150.
			Vector2 hidingOffset = ((stateChange == StateChange.GoalFromLeft) ? Vector2.right : Vector2.left) * hidingContent.rect.width * slideProgress;
			hidingContent.offsetMin = hidingOffset;
			hidingContent.offsetMax = hidingOffset;
			Vector2 currentOffset = ((stateChange == StateChange.GoalFromLeft) ? Vector2.left : Vector2.right) * hidingContent.rect.width * (1f - slideProgress);
			currentContent.offsetMax = currentOffset;
			currentContent.offsetMin = currentOffset;
			if (stateChangeTime == 1f)
			{
				// Once the slide ends, the old page is hidden and the None state lets the panel
				// accept input again.
				hidingContent.gameObject.SetActive(false);
				stateChange = StateChange.None;
			}
		}
	}
}
