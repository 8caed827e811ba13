public class ClientConfiguration : SettingsContainer
{
    public ClientConfiguration()
    {
    }

    protected ClientConfiguration(ClientSettings settings, ServerOptions server, TransportOptions transport)
        : base(settings, server, transport)
    {
    }

    public override ClientSettings GetSettings()
    {
        return (ClientSettings)settings;
    }

    public override ServerOptions GetServerOptions()
    {
        return (ServerOptions)serverOptions;
    }

    public override TransportOptions GetTransportOptions()
    {
        return (TransportOptions)transportOptions;
    }
}
