// Also declared in Contracts.cs (not yet built); keep one copy when that file builds.
public interface IFactory2<out TResult, in TSource>
    where TResult : allows ref struct
    where TSource : IFactory2<TResult, TSource>
{
    static abstract TResult Create(TSource source);
}
