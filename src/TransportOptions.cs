/// <summary>
/// Concrete type that ClientConfiguration casts its machine settings to; adds nothing to
/// RenderingSettings.
/// </summary>
public class TransportOptions : RenderingSettings
{
    public TransportOptions()
    {
    }
}
