/// <summary>
/// A button with an on and off state, such as play and pause.
/// </summary>
public class CoreUIEventButton : CoreUIButton
{
    public bool isActive;
}
