/// <summary>
/// An asynchronous command that runs one execution at a time.
/// </summary>
public interface IAsyncCommandHost
{
    Task? Execution { get; }
}
