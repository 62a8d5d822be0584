/*
 * Keeps each living chapter page in a static list and resizes its background sprite to the UI
 * screen size reported by each resolution-change event.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterPage : MonoBehaviour
{
	public static List<ChapterPage> chapterPages = new List<ChapterPage>();
	private UISprite backgroundSprite;

	public void Awake()
	{
		backgroundSprite = GetComponent<UISprite>();
		chapterPages.Add(this);
		CoreEventSystem.AddEventListener("UIScreenEvent_resolutionChange", ResolutionChangeCallFunction);
	}

	private void OnDestroy()
	{
		chapterPages.Remove(this);
		// Undoes the list entry and the event listener added in Awake.
		CoreEventSystem.RemoveEventListener("UIScreenEvent_resolutionChange", ResolutionChangeCallFunction, true);
	}

	private void ResolutionChangeCallFunction(CoreEvent e)
	{
		UIScreenEvent screenEvent = e as UIScreenEvent;
		backgroundSprite.SetDimensions(screenEvent.uiScreenWidth, screenEvent.uiScreenHeight);
	}
}
