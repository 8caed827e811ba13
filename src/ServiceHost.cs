/// <summary>
/// Records each new instance in a static field, after the base constructor has run.
/// </summary>
public abstract class ServiceHost : RuntimeHostBase
{
    private static ServiceHost HiddenPrivateCoreProviderHandler;

    protected ServiceHost()
    {
        HiddenPrivateCoreProviderHandler = this;
    }
}
