/// <summary>
/// A concrete host that takes the engine and host configuration from ContextBase's fallback
/// defaults.
/// </summary>
public class BaseHost : ContextBase, IHostCheck, ILicenseHost
{
    public BaseHost() : base(null, null)
    {
    }
}
