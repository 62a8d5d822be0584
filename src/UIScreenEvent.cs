/// <summary>
/// A resolution change, with the UI screen size.
/// </summary>
public class UIScreenEvent : CoreEvent
{
    public int uiScreenWidth;
    public int uiScreenHeight;

    public UIScreenEvent(string type, int uiScreenWidth, int uiScreenHeight) : base(type)
    {
        this.uiScreenWidth = uiScreenWidth;
        this.uiScreenHeight = uiScreenHeight;
    }
}
