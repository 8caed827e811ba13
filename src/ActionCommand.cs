/*
 * Wraps a parameterless Action as a command that ignores its parameter, with CanExecute decided by
 * the optional predicate.
 */
using System;

public sealed class ActionCommand : ConditionalCommandBase
{
    private readonly Action _execute;

    public ActionCommand(Action execute, Func<bool>? canExecute = null)
        : base(canExecute)
    {
        ArgumentNullException.ThrowIfNull(execute, nameof(execute));
        this._execute = execute;
    }

    public override void Execute(object? p) => _execute();
}
