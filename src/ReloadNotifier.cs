/// <summary>
/// Exposes an AsyncOperation's start and completion hooks as the Starting and Completed events. It
/// offers fire-and-forget entry points that swallow every exception. On termination it opens an
/// update-required notification and then exits the process. Subscribe can guard against attaching a
/// second handler of the same kind.
/// </summary>
public class ReloadNotifier : AsyncOperation
{
    /// <summary>
    /// These record whether Subscribe has already attached a handler of each kind; they are never
    /// reset.
    /// </summary>
    bool startingSubscribed;
    bool completedSubscribed;

    public event System.Action? Starting;

    public event System.Action<Manifest>? Completed;

    protected override void OnStarting()
    {
        Starting?.Invoke();
    }
    protected override void OnCompleted(Manifest manifest)
    {
        Completed?.Invoke(manifest);
    }
    protected override void Terminate(Manifest manifest)
    {
        // The update-required notification opens first, and the process exit follows
        // unconditionally.
        LinkLauncher.OpenKind(NotificationKind.UpdateRequired, Decoder2.Decode(""), Decoder2.Decode(""), null, Decoder2.Decode(""), null, Permission.External);
        System.Environment.Exit(0);
    }
    protected override void HandleResult(Manifest manifest)
    {
        base.HandleResult(manifest);
    }
    /// <summary>
    /// As async void, this cannot be awaited by the caller, so every exception, cancellation
    /// included, is swallowed here rather than escaping to the synchronization context.
    /// </summary>
    public async void StartFetch(System.Threading.CancellationToken cancellationToken = default)
    {
        try
        {
            _ = await LoadAsync(cancellationToken);
        }
        catch (System.OperationCanceledException)
        {
        }
        catch
        {
        }
    }
    public async void StartProcess(System.Threading.CancellationToken cancellationToken = default)
    {
        try
        {
            _ = await RunAsync(cancellationToken);
        }
        catch (System.OperationCanceledException)
        {
        }
        catch
        {
        }
    }
    /// <summary>
    /// With once true, the default, only the first non-null handler of each kind is added and later
    /// ones are dropped, even if they differ. With once false, every call adds its handler, and the
    /// flags still flip, so a later once-call is blocked.
    /// </summary>
    public void Subscribe(System.Action? onStarting, System.Action<Manifest>? onCompleted, bool once = true)
    {
        if (onStarting != null)
        {
            if (!once || !startingSubscribed)
            {
                startingSubscribed = true;
                Starting += onStarting;
            }
        }

        if (onCompleted != null)
        {
            if (!once || !completedSubscribed)
            {
                completedSubscribed = true;
                Completed += onCompleted;
            }
        }
    }
}
