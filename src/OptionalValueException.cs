/*
 * An exception holding two optional values, primary and secondary. Only the secondary reaches the
 * base as its value, with kind Secondary.
 */
using System;

// ReSharper disable once CheckNamespace

public class OptionalValueException<T> : ValueExceptionBase<T, ObjectException.ObjectKind>
{
    private readonly MaybeValue<T> _primaryValue;
    private readonly MaybeValue<T> _secondaryValue;

    // ReSharper disable once TooManyArguments
    public OptionalValueException(MaybeValue<T> primary = default, MaybeValue<T> secondary = default, string? message = null,
        Exception? inner = null)
        : base(secondary, ObjectException.ObjectKind.Secondary, message, inner)
    {
        // Both values are also kept in their own fields, set once at construction through init
        // accessors.
        PrimaryValue = primary;
        SecondaryValue = secondary;
    }

    public MaybeValue<T> PrimaryValue
    {
        init => _primaryValue = value;
    }

    public MaybeValue<T> SecondaryValue
    {
        init => _secondaryValue = value;
    }
}
