/// <summary>
/// Marks a type that holds a value of <typeparamref name="T"/>.
/// </summary>
public interface IValueHolder<T>
{
}
