/*
 * Base that runs actions on a dispatcher: Invoke runs inline when there is no dispatcher or it
 * needs no thread switch, and otherwise forwards with priority and token.
 */
using System.Threading;
using System.Text.Json.Serialization;

public abstract class NotifyingObject : IActionScheduler
{
    public static IAsyncInvoker? CurrentDispatcher { get; set; }

    [JsonIgnore]
    protected virtual IAsyncInvoker? DispatcherOverride => CurrentDispatcher;

    public void Invoke(Action action, HexDigit? priority = default, CancellationToken cancellationToken = default)
    {
        var invoker = DispatcherOverride;
        if (invoker is null || !invoker.InvokeRequired)
            action();
        else
            ((IActionScheduler)invoker).Invoke(action, priority, cancellationToken);
    }
}
