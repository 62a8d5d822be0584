using System.Collections.Generic;
using UnityEngine;

public class BookPageView : MonoBehaviour
{
    /// <summary>
    /// Every page, in the order they woke.
    /// </summary>
    public static List<BookPageView> pages = new List<BookPageView>();

    static BookPageView _activePage;

    public int chapter;
    public int page;
    public BookPageData pageData = new BookPageData();

    /// <summary>
    /// The first page until another is set.
    /// </summary>
    public static BookPageView activePage
    {
        get
        {
            if (_activePage == null && pages.Count > 0)
            {
                return pages[0];
            }
            return _activePage;
        }
        set { _activePage = value; }
    }

    void Awake()
    {
        pages.Add(this);
    }

    void OnDestroy()
    {
        pages.Remove(this);
    }

    public void GoBackToChapterView(bool animated)
    {
        BookControl.SetView(BookView.ChapterView);
    }
}
