/*
 * Base types for services and request pipelines: AsyncPipeline stamps each new request with the
 * session's key and time and passes results from OnResult to OnCompleted, and RunnerBase decides
 * once per instance, from the schedule, whether RunAsync executes the pipeline.
 */
using System;
using System.Threading.Tasks;

public partial interface IRootHolder
{
    ViewState Root() { return RootState; }
}

public class PlainService : HostBase, IService, IDisposableResolver
{
    public PlainService() : base(null, null) { }
}

public abstract class ReportBase : CommandHandlerBase
{
    protected ReportBase() { }
}

public abstract partial class AsyncPipeline<TRequest, TResult> : HostBase
    where TRequest : IPipelineRequest, IPipelineRequest<TResult>, new()
    where TResult : IPipelineResult, IResultFactory<TResult>
{
    protected TResult lastResult;

    protected virtual SessionInfo Session => Scheduler.State.Session;

    protected virtual void OnStarted()
    {
    }

    protected virtual void OnCompleted(TResult result)
    {
    }

    protected virtual void OnResult(TResult result)
    {
        OnCompleted(result);
    }

    protected virtual TRequest CreateRequest(object state = null)
    {
        var request = new TRequest
        {
            SessionKey = Session.Key,
            SessionTime = Session.Time
        };

        return request;
    }

    protected virtual void OnFatal(TResult result)
    {
        Environment.Exit(0);
    }

    protected AsyncPipeline() : base(null, null) { }
}

public abstract partial class RunnerBase : AsyncPipeline<RunRequest, RunResult>, IRunner<RunResult>, IDisposableResolver
{
    private bool checkedOnce;

    protected RunnerBase()
    {
        // The scope is opened and disposed at once, so only the side effects of BeginScope and its
        // disposal remain.
        using (CliApplication.BeginScope("", "", null, null, true, null, null))
        {
        }
    }

    protected virtual bool ShouldRun() => true;

    public async Task<RunResult> RunAsync()
    {
        // Only the first call checks the schedule; later calls return the cached or default
        // result.
        if (!checkedOnce)
        {
            checkedOnce = true;
            // For example, with IntervalDays 7, an elapsed time of 6 days 23 hours gives Days 6,
            // so the pipeline does not run.
            if (Schedule.Enabled
                && Schedule.LastRun.Elapsed.Days >= Schedule.IntervalDays
                && ShouldRun())
            {
                return await RunCoreAsync();
            }
        }

        return lastResult ?? RunResult.CreateDefault();
    }

    public async Task<RunResult> RunCoreAsync()
    {
        // LastRun is set before executing, so a failed execution still counts toward the interval.
        Schedule.LastRun = DateConverter.Now;
        return await ExecuteBaseAsync();
    }

    private Task<RunResult> ExecuteBaseAsync(object state = null) => base.ExecuteAsync(state);
}
