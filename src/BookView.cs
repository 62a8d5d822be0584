/// <summary>
/// The book's views, in order: chapter, page, inner content, sketch, marking.
/// </summary>
public enum BookView
{
    ChapterView,
    PageView,
    Inner_Content,
    Sketch,
    Marking
}
