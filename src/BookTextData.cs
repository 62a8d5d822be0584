using UnityEngine;

/// <summary>
/// A text of the book, shown in an NGUI label.
/// </summary>
public class BookTextData : MonoBehaviour
{
    public static BookContentTextMarkingData currentMarking;

    public UILabel label;
    public string text;

    public static void SetCurrentMarking(BookContentTextMarkingData marking)
    {
        currentMarking = marking;
    }
}
