/// <summary>
/// Page data holding one flag, isChapterOpener, which is false by default.
/// </summary>
public class BookPageData
{
    public bool isChapterOpener;
}
