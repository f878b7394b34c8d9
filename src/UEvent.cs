/// <summary>
/// An event by name, with optional parameters, passed to the listeners of that name.
/// </summary>
public class UEvent
{
    public string eventType;
    public object eventParams;

    public UEvent(string eventType, object eventParams = null)
    {
        this.eventType = eventType;
        this.eventParams = eventParams;
    }
}
