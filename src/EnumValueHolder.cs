/// <summary>
/// An exception that carries a kind of failure and the value it concerns.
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
