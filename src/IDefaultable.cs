/// <summary>
/// Marker interface for a type with a default of <typeparamref name="T"/>.
/// </summary>
public interface IDefaultable<T>
{
}
