using System;
using System.Windows.Forms;

/// <summary>
/// <para>
/// Runs work on the UI thread on top of a
/// <see cref="System.Windows.Forms.WindowsFormsSynchronizationContext" /> instance.
/// </para>
/// <para>
/// This class cannot be inherited.
/// </para>
/// </summary>
public sealed partial class UiDispatcher : ThreadBoundComponent<ApplicationHost>
{
    /// <summary>
    /// Gets the default instance of <see cref="UiDispatcher"/> bound to the running <see cref="ApplicationHost"/>.
    /// </summary>
    public static UiDispatcher Instance => field ??= new UiDispatcher(ApplicationHost.Instance);

    private UiDispatcher(ApplicationHost host) : base(host)
    {
    }

    /// <inheritdoc />
    protected override void PrepareThread(System.Threading.Thread thread) => SetStaApartment(thread);

    /// <inheritdoc />
    protected override void OnThreadStarting() => InstallSyncContext();

    private static void SetStaApartment(System.Threading.Thread thread) => thread.SetApartmentState(System.Threading.ApartmentState.STA);

    private WindowsFormsSynchronizationContext FormsContext => field ??= System.Threading.SynchronizationContext.Current as WindowsFormsSynchronizationContext ?? new WindowsFormsSynchronizationContext();

    internal void InstallSyncContext() => System.Threading.SynchronizationContext.SetSynchronizationContext(FormsContext);

    /// <inheritdoc />
    protected override void Setup()
    {
    }

    /// <inheritdoc />
    protected override void RunOnUiThread(Action callback, HexDigit? Timeout = default, System.Threading.CancellationToken CancellationToken = default)
    {
        if (!InvokeRequired)
        {
            callback();
            return;
        }

        SyncContextHelpers.Send(FormsContext, callback);
    }

    /// <inheritdoc />
    protected override System.Threading.Tasks.Task RunOnUiThreadAsync(Action Operation, HexDigit? Timeout = default, System.Threading.CancellationToken CancellationToken = default) => SyncContextHelpers.PostAsync(FormsContext, Operation);

    /// <summary>Runs <paramref name="action"/> on the UI thread, waiting for it or not.</summary>
    public void Post(Action action, bool wait)
    {
        if (wait)
            RunOnUiThread(action);
        else
            PostOnUiThread(action);
    }

    /// <inheritdoc />
    protected override void PostOnUiThread(Action Operation, HexDigit? Timeout = default)
    {
        var action = Operation;
        FormsContext.Post(_ => action(), null);
    }
}
