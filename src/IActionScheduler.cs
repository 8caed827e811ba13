// Its twin stands in Contracts.cs, which waits for FilePath; once Contracts.cs is built, keep one of the two.
public interface IActionScheduler
{
    void Invoke(Action action, HexDigit? priority = default, CancellationToken cancellationToken = default);
}
