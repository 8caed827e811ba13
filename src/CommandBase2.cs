/*
 * Base for commands whose CanExecuteChanged event can be raised directly or marshalled through a
 * scheduler.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Input;

public abstract class CommandBase2 : NotifyingObject, ICommand, IChangeRaiser
{
    public virtual event EventHandler? CanExecuteChanged;

    public abstract bool CanExecute(object? parameter);

    public abstract void Execute(object? parameter);

    public void RaiseCanExecuteChanged(HexDigit? priority = null, CancellationToken cancellationToken = default)
    {
        if (CanExecuteChanged is null) return;

        // Without a DispatcherOverride the handlers run synchronously; an override of any type
        // other than IAsyncInvoker raises nothing.
        switch (DispatcherOverride)
        {
            case null:
                CanExecuteChanged(this, EventArgs.Empty);
                break;

            // The handler is read again when the scheduled action runs, because subscribers may
            // have left in the meantime.
            case IAsyncInvoker invoker:
                ((IActionScheduler)invoker).Invoke(
                    (Action)(() => CanExecuteChanged?.Invoke(this, EventArgs.Empty)),
                    priority,
                    cancellationToken);
                break;
        }
    }
}
