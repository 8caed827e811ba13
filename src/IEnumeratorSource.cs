/// <summary>
/// Marks a type that keeps one shared instance of <typeparamref name="T"/>.
/// </summary>
public interface IEnumeratorSource<T>
{
}
