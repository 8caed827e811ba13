// A type with a static singleton instance.
public interface IEnumeratorSource<T>
{
    static abstract T Instance { get; }
}
