/*
 * Base for untyped commands whose CanExecute ignores the parameter and asks the optional
 * predicate, answering true when none was given.
 */
using System;
using System.Runtime.CompilerServices;

public abstract class ConditionalCommandBase : CommandBase2
{
    private readonly Func<bool>? _canExecute;

    public ConditionalCommandBase(Func<bool>? canExecute = null)
    {
        _canExecute = canExecute;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool CanExecute(object? p)
        => _canExecute?.Invoke() ?? true;
}
