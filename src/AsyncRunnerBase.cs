public abstract partial class AsyncRunnerBase<TRequest, TResult> : ContextBase where TRequest : ApiRequestBase, IAsyncRequestHandler<TResult>, new() where TResult : ModelBase, IDefaultProvider<TResult>
{
    /// <summary>
    /// Every read goes through Engine.Session.Snapshot, so a request built later picks up whatever
    /// snapshot the session holds at that moment.
    /// </summary>
    protected virtual ClientSession2 RuntimeSettings => Engine.Session.Snapshot;
    protected virtual void OnStarting()
    {
    }
    protected virtual void OnCompleted(TResult result)
    {
    }
    /// <summary>
    /// The default handling only forwards to OnCompleted, so an override that skips base also skips
    /// the completion hook.
    /// </summary>
    protected virtual void HandleResult(TResult result)
    {
        OnCompleted(result);
    }
    /// <summary>
    /// Builds a new request from the current runtime settings and ignores state here; subclasses
    /// such as ErrorReporterBase set their own fields on the returned request.
    /// </summary>
    protected virtual TRequest CreateResult(object? state = null)
    {
        TRequest request = new TRequest();
        request.Config = RuntimeSettings.Client;
        request.Options = RuntimeSettings.Context;
        return request;
    }
    /// <summary>
    /// Hands state and token straight to RunCoreAsync and returns its result.
    /// </summary>
    protected virtual async System.Threading.Tasks.Task<TResult> RunAsync(object? state = null, System.Threading.CancellationToken cancellationToken = default) => await RunCoreAsync(state, cancellationToken);
    /// <summary>
    /// The default terminal step ends the whole process with exit code 0, whatever the result
    /// holds.
    /// </summary>
    protected virtual void Terminate(TResult result) => System.Environment.Exit(0);
    protected AsyncRunnerBase() : base(null, null)
    {
    }
}
