using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// A request that sends itself and returns the service's answer.
/// </summary>
public interface IAsyncRequestHandler<TResult>
{
    Task<TResult> ExecuteAsync(CancellationToken cancellationToken = default);
}
