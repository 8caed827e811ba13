/// <summary>
/// Concrete type that ClientConfiguration casts its roaming settings to; adds nothing to
/// AppSettings2.
/// </summary>
public class ServerOptions : AppSettings2
{
    public ServerOptions()
    {
    }
}
