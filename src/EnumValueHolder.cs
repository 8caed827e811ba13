using System;

/// <summary>
/// Base of the exceptions that carry a kind (an enum value) and the value that caused them.
/// </summary>
public abstract class EnumValueHolder<TKind> : Exception where TKind : struct, Enum
{
    private readonly TKind _kind;
    private readonly object? _value;

    protected EnumValueHolder(TKind kind, object? value = null, string? message = null, Exception? inner = null)
        : base(message, inner)
    {
        _kind = kind;
        _value = value;
    }
}
