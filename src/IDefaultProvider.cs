// Its twin stands in Contracts.cs, which waits for FilePath; once Contracts.cs is built, keep one of the two.
public interface IDefaultProvider<T> where T : allows ref struct
{
    static abstract T Default { get; }
}
