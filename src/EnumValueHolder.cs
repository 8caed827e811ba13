using System;

/// <summary>An exception that carries a kind of failure and the value it concerns.</summary>
public class EnumValueHolder<TKind> : ObjectException
    where TKind : struct, Enum
{
    public EnumValueHolder(TKind kind, object? value = null, string? message = null, Exception? inner = null)
        : base(value, message, inner)
    {
        Kind = kind;
    }

    public TKind Kind { get; }
}
