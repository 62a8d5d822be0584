using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu of the current marking: its colour and copying its text.
/// </summary>
public class BookMarkingMenu : BookTopSubMenu
{
    public static BookMarkingMenu instance;

    public Image colorImage;

    void Awake()
    {
        instance = this;
    }

    public override void UpdateContent()
    {
        if (BookTextData.currentMarking != null)
        {
            colorImage.color = BookLayout.GetMarkingColor(BookTextData.currentMarking.color, false);
        }
    }

    public void Copy()
    {
        GUIUtility.systemCopyBuffer = BookTextData.currentMarking.text;
    }

    /// <summary>
    /// The marked passage, a line break, then the whole text it was marked in.
    /// </summary>
    public void CopyDetail()
    {
        BookContentTextMarkingData marking = BookTextData.currentMarking;
        GUIUtility.systemCopyBuffer = marking.text + "\n" + marking.textData.text;
    }
}
