/*
 * Generic base that stores a kind enum value and hands the contained value to ObjectException, or
 * null when the MaybeValue is empty.
 */
using System;

// ReSharper disable once CheckNamespace

public abstract class ValueExceptionBase<T, TKind> : ObjectException, IExceptionTag, IValueHolder<MaybeValue<T>>
    where TKind : struct, Enum
{
    private readonly TKind _kind;

    public ValueExceptionBase(MaybeValue<T> value, TKind kind, string? message = null, Exception? inner = null)
        : base(value.HasValue ? (object?)value.Value : null, message, inner)
    {
        _kind = kind;
    }
}
