/*
 * Loads a Manifest through the inherited runner, starting an automatic load at most once per
 * instance when the refresh settings call for it. LoadAsync forces a load and restamps the refresh
 * time, while RunAsync otherwise returns the cached or shared result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

public abstract class AsyncOperation : AsyncRunnerBase<RemoteFetchQuery, Manifest>, IAsyncLoader<Manifest>, ILicenseHost
{
    private bool hasChecked;

    protected AsyncOperation()
    {
        RefCursor scope = ApplicationBase.BeginTrace(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);
        try
        {
        }
        finally
        {
            scope.Dispose();
        }
    }

    /// <summary>
    /// Read again on each access; throws InvalidCastException if Config.Factory is not a
    /// ClientConfiguration.
    /// </summary>
    protected RefreshOptions Refresh => ((ClientConfiguration)Config.Factory).GetUserOptions().Details;

    protected virtual bool CanRun()
    {
        return true;
    }

    public async Task<Manifest> RunAsync(CancellationToken cancellationToken = default)
    {
        // hasChecked is set before the test, so later calls skip it even when this call did not
        // load.
        if (!hasChecked)
        {
            hasChecked = true;
            if (Refresh.Enabled && Refresh.Mode.Age.Days >= Refresh.IntervalSeconds)
            {
                ComponentId environment = Engine.Environment;
                // A null Session makes the lifted comparison false, so a missing session never
                // counts as recent and never blocks the load.
                bool recentSession = environment.Scope != Spacer.Development
                                     && Engine.Session?.ElapsedTime < DateTimeUtil.Week;
                if (!recentSession && CanRun())
                    return await LoadAsync(cancellationToken);
            }
        }

        return lastResult ?? Manifest.GetInstance();
    }

    public async Task<Manifest> LoadAsync(CancellationToken cancellationToken = default)
    {
        // Stamping the time before running resets the age that later refresh checks compare
        // against.
        Refresh.Mode = UnixTimestamp.UtcNow;
        return await RunBaseAsync(cancellationToken);
    }

    private Task<Manifest> RunBaseAsync(object query = null, CancellationToken cancellationToken = default)
    {
        return base.RunAsync(query, cancellationToken);
    }
}
