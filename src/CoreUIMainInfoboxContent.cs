using UnityEngine;

public class CoreUIMainInfoboxContent : MonoBehaviour
{
    public static CoreUIMainInfoboxContent instance;
    /// <summary>
    /// Text guid of the article the main infobox shows.
    /// </summary>
    public static string currentArticle;

    public CoreUITextSetter textSetter;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    public void ShowArticleContent()
    {
        textSetter.SetLocalizedText(new CoreLanguageTextInfo(currentArticle));
    }
}
