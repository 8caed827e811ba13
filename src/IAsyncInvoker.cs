/*
 * Implements ISynchronizeInvoke on top of ScheduleAsync. BeginInvoke schedules the delegate and
 * returns a task as the IAsyncResult, while Invoke schedules it and blocks until it has run.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

// ReSharper disable once CheckNamespace

public interface IAsyncInvoker : IBaseAsync, IActionScheduler, ISynchronizeInvoke
{
    Task ScheduleAsync(Action action, HexDigit? option = default, CancellationToken cancellationToken = default);

    IAsyncResult ISynchronizeInvoke.BeginInvoke(Delegate method, object?[]? args)
    {
        var c = method;
        var o = args;
        // The delegate's return value or exception is routed into this source, and its task serves
        // as the IAsyncResult.
        var e = new TaskCompletionSource<object?>();
        
        ScheduleAsync(() =>
        {
            try
            {
                var t = c.DynamicInvoke(o);
                
                e.SetResult(t);
            }
            catch (Exception exc)
            {
                e.SetException(exc);
            }
        }).ContinueWith(task =>
        {
            if (task.IsFaulted)
            {
                e.TrySetException(task.Exception!.Flatten().InnerExceptions);
            }
            else if (task.IsCanceled)
            {
                e.TrySetCanceled();
            }
        }, TaskContinuationOptions.ExecuteSynchronously);
        
        return e.Task;
    }

    object? ISynchronizeInvoke.Invoke(Delegate method, object?[]? args)
    {
        Delegate c = method;
        object?[]? z = args;
        
        object? o = null;
        
        // Blocks until the scheduled action completes, and the closure stores the delegate's
        // return value in o.
        ScheduleAsync(() => o = c!.DynamicInvoke(z)).GetAwaiter().GetResult();

        return o;
    }
}
