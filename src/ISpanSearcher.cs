// Its twin stands in Contracts.cs, which waits for FilePath; once Contracts.cs is built, keep one of the two.
public interface ISpanSearcher<T>
{
    bool TryCopyTo(Span<T> destination, out int written);
}
