/*
 * Shared invoker that never requires a thread switch: Invoke runs the action on the calling thread
 * and ScheduleAsync queues it on the thread pool, both ignoring priority.
 */
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

public sealed partial class AppDefaults : IAsyncInvoker, IBaseAsync, IActionScheduler, ISynchronizeInvoke, IEnumeratorSource<IAsyncInvoker>
{
    public static IAsyncInvoker Instance { get; } = new AppDefaults();

    public bool InvokeRequired => false;

    public void Invoke(Action action, HexDigit? priority = default, CancellationToken cancellationToken = default) => action();

    public Task ScheduleAsync(Action action, HexDigit? priority = default, CancellationToken cancellationToken = default) => Task.Run(action, cancellationToken);
}
