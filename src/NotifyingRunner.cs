/*
 * Exposes the runner's start and completion hooks as events and can start runs on the thread pool
 * without awaiting them.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

public class NotifyingRunner : RunnerBase
{
    public event Action Started;
    public event Action<RunResult> Completed;

    protected override void OnStarted() { Started?.Invoke(); }
    protected override void OnCompleted(RunResult result) { Completed?.Invoke(result); }

    protected override void OnFatal(RunResult result)
    {
        // Shows the fatal-error action immediately, then ends the process with exit code 0.
        ActionRunner.Run(ActionKind.ShowFatalError, "", "", null, "", null, ActionPriority.Immediate);
        Environment.Exit(0);
    }

    protected override void OnResult(RunResult result)
    {
        base.OnResult(result);
    }

    public void RunBackground(CancellationToken? cancellationToken = default)
    {
        // Calls RunCoreAsync and so skips RunAsync's schedule check; RunBackgroundDefault below
        // keeps that check.
        Task.Run<RunResult>(RunCoreAsync, cancellationToken ?? CancellationToken.None);
    }

    public void RunBackgroundDefault(CancellationToken? cancellationToken = default)
    {
        Task.Run<RunResult>(RunAsync, cancellationToken ?? CancellationToken.None);
    }

    public void Subscribe(Action onStarted, Action<RunResult> onCompleted)
    {
        // Null handlers are skipped, so either one may be omitted.
        if (onStarted != null)
            Started += onStarted;
        if (onCompleted != null)
            Completed += onCompleted;
    }
}
