using System.Threading;

/// <summary>
/// The context the host runs its user interface in: started, resumed and stopped by the host.
/// </summary>
public abstract class ApplicationContextBase : DisposableBase
{
    public bool IsRunning { get; protected set; }

    public abstract void StartUIThread(UiThreadHostedService service, CancellationToken cancellationToken);

    public abstract void NotifyStarted();

    public abstract void NotifyStopping();
}
