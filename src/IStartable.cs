/// <summary>
/// Something with a first element (a chain, an interval, a cursor).
/// </summary>
public interface IStartable<out T>
{
    T Beginning { get; }
}
