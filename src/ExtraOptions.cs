/// <summary>
/// Subclasses TransportOptions without adding members; its constructor does nothing.
/// </summary>
public class ExtraOptions : TransportOptions
{
    public ExtraOptions()
    {
    }
}
