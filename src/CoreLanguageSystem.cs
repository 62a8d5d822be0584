/*
 * Holds the supported languages, parsed lazily from a resource text, and the current language,
 * which falls back to the first one listed until another is set.
 */
using System.Collections.Generic;

public class CoreLanguageSystem
{
    static CoreLanguageInfo[] _supportedLanguages;
    static CoreLanguageInfo _currentLanguage;

    /// <summary>
    /// Loaded on first use from core_static/languages, one "id;name;nativeName" a line.
    /// </summary>
    public static CoreLanguageInfo[] supportedLanguages
    {
        get
        {
            // Each line is trimmed, which also drops a trailing carriage return, and only lines
            // with exactly three fields become languages; a line a;b;c gives id a, name b and
            // native name c, while blank lines are skipped.
            if (_supportedLanguages == null)
            {
                List<CoreLanguageInfo> languages = new List<CoreLanguageInfo>();
                foreach (string line in ResourceSupplier.LoadText("core_static/languages").Split('\n'))
                {
                    string[] fields = line.Trim().Split(';');
                    if (fields.Length == 3)
                    {
                        languages.Add(new CoreLanguageInfo(fields[0], fields[1], fields[2]));
                    }
                }
                _supportedLanguages = languages.ToArray();
            }
            return _supportedLanguages;
        }
        // Replacing the list also clears the current language, so it falls back to the new list's
        // first entry; setting the list to null makes the next read parse the resource again.
        set
        {
            _supportedLanguages = value;
            _currentLanguage = null;
        }
    }

    /// <summary>
    /// The first supported language until another is set.
    /// </summary>
    public static CoreLanguageInfo currentLanguage
    {
        // With no language set and an empty list, the index 0 access throws.
        get { return _currentLanguage ?? supportedLanguages[0]; }
        set { _currentLanguage = value; }
    }
}
