/// <summary>
/// Sealed WindowOptions subtype that ApplicationHost builds from existing options and passes to
/// ConfigureHostCore.
/// </summary>
public sealed class HostConfigurator : WindowOptions
{
    public HostConfigurator(
        WindowOptions options) : base(options)
    {
    }
}
