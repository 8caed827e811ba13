/*
 * Shared do-nothing command that is never executable and discards subscriptions, so raising
 * CanExecuteChanged on it reaches no handler.
 */
using System;

public sealed class NullCommand : CommandBase2
{
    public static NullCommand Instance { get; } = new NullCommand();

    public override void Execute(object? parameter) { }
    public override bool CanExecute(object? p) => false;

    public override event EventHandler? CanExecuteChanged
    {
        add { }
        remove { }
    }
}
