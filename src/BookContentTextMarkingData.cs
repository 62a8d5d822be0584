/// <summary>
/// A passage of a book text, marked in one of the marking colours.
/// </summary>
public class BookContentTextMarkingData
{
    public static int lastUsedColor;

    public BookTextData textData;
    public string text;
    public int color;

    /// <summary>
    /// The label shows its text with the marked passage in NGUI colour tags.
    /// </summary>
    public void ApplyChanges()
    {
        UnityEngine.Color c = BookLayout.GetMarkingColor(color, false);
        string hex = Hex(c.r) + Hex(c.g) + Hex(c.b);
        int index = textData.text.IndexOf(text, System.StringComparison.Ordinal);
        string shown = textData.text;
        if (index >= 0)
        {
            shown = shown.Substring(0, index) + "[" + hex + "]" + text + "[-]" + shown.Substring(index + text.Length);
        }
        textData.label.text = shown;
    }

    static string Hex(float channel)
    {
        return UnityEngine.Mathf.RoundToInt(channel * 255f).ToString("X2");
    }
}
