/// <summary>
/// An event object that carries only its type string, set at construction.
/// </summary>
public class CoreEvent
{
    public string type;

    public CoreEvent(string type)
    {
        this.type = type;
    }
}
