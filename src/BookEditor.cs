public class BookEditor
{
    /// <summary>
    /// The book's rebuild in edit mode; it is the same as BookControl's.
    /// </summary>
    public static void ReconstructBook(int page)
    {
        BookControl.ReconstructBook(page);
    }
}
