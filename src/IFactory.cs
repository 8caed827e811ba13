/// <summary>
/// Marks a type that can be made from a TSource (the reverse of <see cref="IFactory2{TResult, TSource}"/>);
/// no code calls through it.
/// </summary>
public interface IFactory<TSource, TSelf>
{
}
