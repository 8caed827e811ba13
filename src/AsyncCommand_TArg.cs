/*
 * Declares a typed async command interface with a default untyped entry point, and a relay command
 * for a parameter of type T. Each run calls either the token-less delegate or the token-taking one
 * with a fresh CancellationTokenSource. The returned task is stored in Execution, whose setter,
 * the shared AsyncRelayCommand.UpdateTask, raises property notifications and starts a completion
 * watcher. Unless concurrent executions are allowed, CanExecute is false while that task runs.
 * CanExecuteChanged is raised when a run starts and, through the watcher, when it ends, provided
 * no later run replaced it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;

public interface IAsyncCommand<in T> : ICommand, IObservableModel, System.ComponentModel.INotifyPropertyChanged, IToggleCheck, IFlagState, IRaiseNotifier, ICommandLifecycle, ITypedCommand<T>
{
    Task ExecuteAsync(T? p);

    /// <summary>
    /// Null becomes default(T), so for T = int a null parameter runs with 0; an argument of any
    /// other type yields a faulted task rather than a synchronous exception.
    /// </summary>
    Task ExecuteAsyncUntyped(object? p)
    {
        if (p is null)
            return ExecuteAsync(default(T));

        if (p is T t)
            return ExecuteAsync(t);

        return Task.FromException(new ArgumentException("Invalid parameter type for ExecuteAsync."));
    }
}

public sealed class AsyncRelayCommand2<T> : ConditionalCommandBase2<T>, ICommand, IObservableModel, System.ComponentModel.INotifyPropertyChanged, IToggleCheck, IFlagState, IRaiseNotifier, ICommandLifecycle, ITypedCommand<T>, IAsyncCommandHost
{
    private readonly Func<T?, Task>? _execute;
    private readonly Func<T?, System.Threading.CancellationToken, Task>? _executeWithCancel;
    private readonly CommandOptions _options;
    private System.Threading.CancellationTokenSource? _cts;
    private Task? _execution;

    public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

    public void RaisePropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
    {
        PropertyChanged?.Invoke(this, e);
    }

    public AsyncRelayCommand2(Func<T?, Task> execute, Func<T?, bool>? canExecute = null, CommandOptions _config = CommandOptions.None)
    : base(canExecute)
    {
        ArgumentNullException.ThrowIfNull(execute, nameof(execute));
        this._execute = execute;
        this._options = _config;
    }

    public AsyncRelayCommand2(Func<T?, System.Threading.CancellationToken, Task> executeWithCancel, Func<T?, bool>? canExecute = null, CommandOptions _config = CommandOptions.None)
        : base(canExecute)
    {
        ArgumentNullException.ThrowIfNull(executeWithCancel, nameof(executeWithCancel));
        this._executeWithCancel = executeWithCancel;
        this._options = _config;
    }

    public Task? Execution
    {
        get => _execution;
        private set => AsyncRelayCommand.UpdateTask(this, ref _execution, value, _cts, _options);
    }

    public bool CanCancel
    {
        get
        {
            // A command built from the token-less delegate has no token to cancel, so it never
            // reports CanCancel.
            if (_execute is not null) return false;
            if (!IsRunning) return false;
            // The field is read once so both checks see the same source even if a new run swaps it
            // in between.
            var local = _cts;
            return local != null && !local.IsCancellationRequested;
        }
    }

    public bool IsCanceling
    {
        get
        {
            var local = _cts;
            return local != null && local.IsCancellationRequested;
        }
    }

    public bool IsRunning
    {
        get
        {
            var task = _execution;
            return task != null && !task.IsCompleted;
        }
    }

    public bool UsesCancellationToken => _execute is null;

    bool IFlagState.IsActive => UsesCancellationToken;

    bool IFlagState.IsLocked => CanCancel;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool CanExecute(T? p)
    {
        if (!base.CanExecute(p)) return false;

        // Without AllowConcurrentExecutions, a previous task that has not completed blocks new
        // runs even when the predicate allows them.
        if (!_options.HasFlag(CommandOptions.AllowConcurrentExecutions))
        {
            var local = _execution;
            if (local != null && !local.IsCompleted)
                return false;
        }
        return true;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override void Execute(T? p)
    {
        var task = ExecuteAsync(p);
        // With FlowExceptionsToTaskScheduler set, the task is not awaited here; otherwise
        // FireAndForget awaits it.
        if (!_options.HasFlag(CommandOptions.FlowExceptionsToTaskScheduler))
            AsyncRelayCommand.FireAndForget(task);
    }

    public override void Execute(object? p)
    {
        if (!TryCast(p, out var value))
            ThrowHelper.ThrowArgument(null, null);

        Execute(value);
    }

    /// <summary>
    /// Being async, any exception the delegate throws before returning its task ends up in the
    /// returned task instead of being thrown to the caller.
    /// </summary>
    public async Task ExecuteAsync(T? p)
    {
        Task task;

        if (_execute is { } a1)
        {
            task = Execution = a1(p);
        }
        else
        {
            // The previous run's token is cancelled before a new source is made, so starting again
            // cancels the earlier run and each run gets its own source.
            if (_cts is { } a2)
                await a2.CancelAsync();

            // _cts is assigned before Execution so UpdateTask receives this run's source; on a
            // first run it would otherwise see null and skip the CanCancel and IsCanceling
            // notifications.
            var cts = _cts = new System.Threading.CancellationTokenSource();
            task = Execution = _executeWithCancel!(p, cts.Token);
        }

        // Raised after Execution is set, so listeners that re-query CanExecute see the running
        // task and get false.
        if (!_options.HasFlag(CommandOptions.AllowConcurrentExecutions))
        {
            RaiseCanExecuteChanged();
        }

        // Completes when the execution task does, rethrowing its exception or cancellation to the
        // caller.
        await task;
    }

    /// <summary>
    /// Uses TryCast's rules, so unlike ExecuteAsyncUntyped a null for a non-nullable value type is
    /// rejected.
    /// </summary>
    public Task ExecuteAsync(object? p)
    {
        if (!TryCast(p, out var value))
            ThrowHelper.ThrowArgument(null, null);
        return ExecuteAsync(value);
    }

    /// <summary>
    /// Cancels the current source if there is one and cancellation was not already requested,
    /// returning whether it did.
    /// </summary>
    public bool IsSatisfied() => AsyncRelayCommand.TryCancel(this, _cts);
}
