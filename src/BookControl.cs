using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The book's start in a scene, and the book-wide state: view, interactability and the break
/// command (Escape).
/// </summary>
public class BookControl : MonoBehaviour
{
    public static bool editMode;
    public static bool developerMode;
    public static BookView currentView;

    static HashSet<object> interactablePreventors = new HashSet<object>();
    static Dictionary<string, Action> breakCommandListeners = new Dictionary<string, Action>();

    /// <summary>
    /// True while no one holds an interactable preventor.
    /// </summary>
    public static bool interactable
    {
        get { return interactablePreventors.Count == 0; }
    }

    void Awake()
    {
        BookLayout.Init();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            foreach (Action listener in new List<Action>(breakCommandListeners.Values))
            {
                listener();
            }
        }
    }

    /// <summary>
    /// A chapter or page other than -1 also makes that page the active one.
    /// </summary>
    public static void SetView(BookView view, int chapter = -1, int page = -1)
    {
        currentView = view;
        if (chapter != -1 || page != -1)
        {
            foreach (BookPageView pageView in BookPageView.pages)
            {
                if (pageView.chapter == chapter && pageView.page == page)
                {
                    BookPageView.activePage = pageView;
                }
            }
        }
    }

    public static void AddInteractablePreventor(object preventor)
    {
        interactablePreventors.Add(preventor);
    }

    public static void RemoveInteractablePreventor(object preventor)
    {
        interactablePreventors.Remove(preventor);
    }

    /// <summary>
    /// One listener per id; a second one under the same id takes its place.
    /// </summary>
    public static void AddBreakCommandListener(string id, Action listener)
    {
        breakCommandListeners[id] = listener;
    }

    public static void RemoveBreakCommandListener(Action listener)
    {
        foreach (KeyValuePair<string, Action> entry in new List<KeyValuePair<string, Action>>(breakCommandListeners))
        {
            if (entry.Value == listener)
            {
                breakCommandListeners.Remove(entry.Key);
            }
        }
    }

    /// <summary>
    /// Sets the texts again in the current language and opens that page of the current chapter.
    /// </summary>
    public static void ReconstructBook(int page)
    {
        CoreUITextSetter.ReloadAllLocalizedTexts();
        BookPageView current = BookPageView.activePage;
        foreach (BookPageView pageView in BookPageView.pages)
        {
            if (current != null && pageView.chapter == current.chapter && pageView.page == page)
            {
                BookPageView.activePage = pageView;
            }
        }
    }

    public static void Quit()
    {
        Application.Quit();
    }
}
