public class BookLanguageSystem
{
    /// <summary>
    /// The supported language with that id becomes the current one.
    /// </summary>
    public static void SetLanguage(string id)
    {
        foreach (CoreLanguageInfo language in CoreLanguageSystem.supportedLanguages)
        {
            if (language.id == id)
            {
                CoreLanguageSystem.currentLanguage = language;
                return;
            }
        }
    }
}
