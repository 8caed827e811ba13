/*
 * An executable whose synchronous Execute blocks on ExecuteAsync with no cancellation and returns
 * its result.
 */
using System.Threading;
using System.Threading.Tasks;

// ReSharper disable once CheckNamespace

public interface IAsyncExecutable<T> : IExecutable<T>
{
    Task<T> ExecuteAsync(CancellationToken cancellationToken);

    T IExecutable<T>.Execute() => ExecuteAsync(CancellationToken.None).GetAwaiter().GetResult();
}
