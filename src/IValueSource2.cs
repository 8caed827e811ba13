// Its twin stands in Contracts.cs, which waits for FilePath; once Contracts.cs is built, keep one of the two.
public interface IValueSource2<out T>
{
    T Value { get; }
}
