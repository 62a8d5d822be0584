using System;
using System.Collections.Generic;

/// <summary>
/// A plain text, or a text in every language when titleOrGuid is a guid of core_static/texts.
/// </summary>
public class CoreLanguageTextInfo
{
    static Dictionary<string, string[]> texts;

    public CoreLanguageTextType type;
    string titleOrGuid;
    string[] row;
    /// <summary>
    /// Guid of the article the text links to, or null.
    /// </summary>
    public string linkedArticle;

    public CoreLanguageTextInfo(string titleOrGuid)
    {
        this.titleOrGuid = titleOrGuid;
        row = GetRow(titleOrGuid);
        type = row != null ? CoreLanguageTextType.LOCALIZED : CoreLanguageTextType.NORMAL;
        if (row != null && row[1].Length > 0)
        {
            linkedArticle = row[1];
        }
    }

    /// <summary>
    /// The text in the current language; a row without that language gives the first one.
    /// </summary>
    public string text
    {
        get
        {
            if (row == null)
            {
                return titleOrGuid;
            }
            int column = 2 + Array.IndexOf(CoreLanguageSystem.supportedLanguages, CoreLanguageSystem.currentLanguage);
            return column > 1 && column < row.Length ? row[column] : row[2];
        }
    }

    /// <summary>
    /// Rows of core_static/texts: "guid;linkedArticle;text per language in the order of languages".
    /// </summary>
    static string[] GetRow(string guid)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string[]>();
            foreach (string line in ResourceSupplier.LoadText("core_static/texts").Split('\n'))
            {
                string[] fields = line.Trim().Split(';');
                if (fields.Length > 2)
                {
                    texts[fields[0]] = fields;
                }
            }
        }
        string[] row;
        return guid != null && texts.TryGetValue(guid, out row) ? row : null;
    }
}
