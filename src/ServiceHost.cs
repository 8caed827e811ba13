public abstract class ServiceHost : RuntimeHostBase
{
    protected ServiceHost()
    {
        HiddenPrivateCoreProviderHandler = this;
    }
}
