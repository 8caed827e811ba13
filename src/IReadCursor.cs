/// <summary>
/// A cursor over a sequence that can be read and moved on (the base of <see cref="ICursor{T}"/>).
/// </summary>
public interface IReadCursor<T>
{
    T Current { get; }

    bool HasCurrent { get; }

    bool Traverse();
}
