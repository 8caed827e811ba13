/*
 * Routes an exception through the pipeline: HandleAsync passes it as state, and CreateRequest
 * attaches it, or null for state that is not an exception, together with the runtime version.
 */
using System;
using System.Threading.Tasks;

public abstract class ErrorReporter : AsyncPipeline<ErrorRequest, ErrorResult>, AppService, IDisposableResolver
{
    protected override ErrorRequest CreateRequest(object state)
    {
        ErrorRequest request = base.CreateRequest(null);
        request.Exception = state as Exception;
        request.RuntimeVersion = Environment.Version;
        return request;
    }

    public Task<ErrorResult> HandleAsync(Exception exception) => base.ExecuteAsync(exception);

    protected ErrorReporter() { }
}

public sealed class SilentErrorReporter : ErrorReporter
{
    /// <summary>
    /// Always reports that a retry should happen.
    /// </summary>
    public override bool ShouldRetry(ReportContext context, object state, object result) => true;
}
