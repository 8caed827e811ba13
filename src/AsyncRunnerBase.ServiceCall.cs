using System.Threading;
using System.Threading.Tasks;

public abstract partial class AsyncRunnerBase<TRequest, TResult>
{
    /// <summary>The last answer of the service, or null before one came.</summary>
    protected TResult lastResult;

    /// <summary>
    /// The address of the web service, from the settings (<see cref="AppSettings3.ServiceAddress"/>); null when they name none.
    /// </summary>
    protected virtual Uri ServiceAddress
        => Config?.Options is AppSettings3 settings && Uri.TryCreate(settings.ServiceAddress, UriKind.Absolute, out var address) ? address : null;

    /// <summary>
    /// Builds the request from <paramref name="state"/>, sends it to the service and hands on the answer.
    /// </summary>
    protected virtual async Task<TResult> RunCoreAsync(object? state = null, CancellationToken cancellationToken = default)
    {
        OnStarting();
        TRequest request = CreateResult(state);
        request.ServiceAddress = ServiceAddress;
        TResult result = await request.ExecuteAsync(cancellationToken).ConfigureAwait(false) ?? TResult.Default;
        lastResult = result;
        HandleResult(result);
        return result;
    }
}
