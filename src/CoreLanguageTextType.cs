/// <summary>
/// Two kinds of text: NORMAL and LOCALIZED.
/// </summary>
public enum CoreLanguageTextType
{
    NORMAL,
    LOCALIZED
}
