// Its twin stands in Contracts.cs, which waits for FilePath; once Contracts.cs is built, keep one of the two.
public interface IParser<TSelf, TChar> where TSelf : IParser<TSelf, TChar>
{
    static abstract bool TryFromSpan(ReadOnlySpan<TChar> text, out TSelf result);
}
