/// <summary>
/// A content element of a book page, with the background it shows when fullscreen.
/// </summary>
public class BookContent : BookInteractionElement
{
    public BackgroundType backgroundType;

    public override void Awake()
    {
        base.Awake();
        jitterWatchers.Add(new NGUIJitterWatcher(this, uiRect));
    }

    public override BackgroundType GetBackgroundType()
    {
        return backgroundType;
    }
}
