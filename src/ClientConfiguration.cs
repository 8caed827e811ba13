/// <summary>
/// Exposes the base container's user, roaming and machine settings as their concrete client types.
/// Each getter casts, so a stored object of another type throws InvalidCastException.
/// </summary>
public class ClientConfiguration : SettingsContainer
{
    public ClientConfiguration()
    {
    }

    protected ClientConfiguration(ClientSettings settings, ServerOptions server, TransportOptions transport)
        : base(settings, server, transport)
    {
    }

    public override ClientSettings GetUserOptions()
    {
        return (ClientSettings)user;
    }

    public override ServerOptions GetServerOptions()
    {
        return (ServerOptions)roaming;
    }

    public override TransportOptions GetTransportOptions()
    {
        return (TransportOptions)machine;
    }
}
