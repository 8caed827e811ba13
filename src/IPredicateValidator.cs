/*
 * Runs the base IValidator2 check first, then an optional predicate; null values bypass the
 * predicate and pass only when AllowNullInput is true.
 */
using System;

// ReSharper disable once CheckNamespace

public interface IPredicateValidator<T> : IValidator2, IInputPolicy, ICommandLifecycle, IValidator<T, bool>
{
    Func<T, bool>? Predicate { get; }

    bool IValidator<T, bool>.Validate(T value)
    {
        if (!((IValidator2)this).Validate<T>(value))
        {
            return false;
        }

        if (Predicate is null)
        {
            return true;
        }

        return value is not null ? Predicate(value) : AllowNullInput;
    }
}
