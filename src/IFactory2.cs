// Its twin stands in Contracts.cs, which waits for FilePath; once Contracts.cs is built, keep one of the two.
public interface IFactory2<out TResult, in TSource>
    where TResult : allows ref struct
    where TSource : IFactory2<TResult, TSource>
{
    static abstract TResult Create(TSource source);
}
