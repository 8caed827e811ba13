/*
 * Runs an Action<T?> with the command parameter; untyped Execute calls convert the object through
 * TryCast, and input it rejects goes to ThrowHelper.ThrowArgument instead of running the action.
 */
using System;
using System.Runtime.CompilerServices;

public sealed class ActionCommand2<T> : ConditionalCommandBase2<T>
{
    private readonly Action<T?> _execute;

    public ActionCommand2(Action<T?> execute, Func<T?, bool>? canExecute = null) : base(canExecute)
    {
        ArgumentNullException.ThrowIfNull(execute, nameof(execute));
        _execute = execute;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override void Execute(T? p) => _execute(p);

    public override void Execute(object? p)
    {
        if (!TryCast(p, out var value))
            ThrowHelper.ThrowArgument(null, null);

        Execute(value);
    }
}
