/*
 * Base for commands with a typed parameter: untyped ICommand calls convert through TryCast, then
 * reach the typed CanExecute, which asks the optional predicate and defaults to true.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;

public abstract class ConditionalCommandBase2<T> : CommandBase2, ICommand, ITypedCommand<T>
{
    private readonly Func<T?, bool>? _canExecute;

    public ConditionalCommandBase2(Func<T?, bool>? canExecute = null)
    {
        _canExecute = canExecute;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public virtual bool CanExecute(T? p)
        => _canExecute?.Invoke(p) ?? true;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool CanExecute(object? p)
    {
        // A null for a non-nullable value type answers false here instead of reaching TryCast's
        // rejection path.
        if (p is null && default(T) is not null)
            return false;

        if (!TryCast(p, out var value))
            ThrowHelper.ThrowArgument(null, null);

        return CanExecute(value);
    }

    public abstract void Execute(T? p);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static bool TryCast(object? p, out T? t)
    {
        switch (p)
        {
            case null:
                if (default(T) is null)
                {
                    t = default;
                    return true;
                }
                break;
            default: break;
        }

        switch (p)
        {
            case T value:
                t = value;
                return true;
            default:
                t = default;
                return false;
        }
    }
}
