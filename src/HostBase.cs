/// <summary>
/// Gives every host its scheduler and application host, falling back to the shared instances when
/// null is passed.
/// </summary>
public abstract class HostBase
{
    public CliApplication Scheduler { get; }
    public ApplicationBase AppHost { get; }

    protected HostBase(CliApplication scheduler = null, ApplicationBase appHost = null) =>
        (Scheduler, AppHost) = (scheduler ?? CliApplication.Instance,
                                appHost ?? ApplicationBase.Instance);
}
