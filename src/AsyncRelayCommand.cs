/*
 * Non-generic asynchronous command that also holds the static helpers AsyncRelayCommand2<T> calls.
 * Execute starts ExecuteAsync, which runs the token-less delegate or the token-taking one with a
 * new CancellationTokenSource. ExecuteAsync stores the task through the Execution setter and
 * raises CanExecuteChanged unless concurrent executions are allowed. UpdateTask publishes the new
 * task and hands unfinished ones to ObserveCompletion, which re-raises the state notifications
 * when the task ends. TryCancel backs IsSatisfied.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;

public sealed class AsyncRelayCommand : ConditionalCommandBase, ICommand, IObservableModel, System.ComponentModel.INotifyPropertyChanged, IToggleCheck, IFlagState, IRaiseNotifier, ICommandLifecycle, IAsyncCommandHost
{
    /// <summary>
    /// These event-args instances are shared and reused for every notification, so raising them
    /// allocates nothing.
    /// </summary>
    private static readonly System.ComponentModel.PropertyChangedEventArgs ExecutionChangedArgs = new System.ComponentModel.PropertyChangedEventArgs("");
    private static readonly System.ComponentModel.PropertyChangedEventArgs CanCancelChangedArgs = new System.ComponentModel.PropertyChangedEventArgs("");
    private static readonly System.ComponentModel.PropertyChangedEventArgs IsCancelingChangedArgs = new System.ComponentModel.PropertyChangedEventArgs("");
    private static readonly System.ComponentModel.PropertyChangedEventArgs IsRunningChangedArgs = new System.ComponentModel.PropertyChangedEventArgs("");

    private readonly Func<Task>? _execute;
    private readonly Func<System.Threading.CancellationToken, Task>? _executeWithCancel;
    private readonly CommandOptions _options;
    private System.Threading.CancellationTokenSource? _cts;
    private Task? _execution;

    public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

    public void RaisePropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
    {
        PropertyChanged?.Invoke(this, e);
    }

    public AsyncRelayCommand(Func<Task> execute, Func<bool>? canExecute = null, CommandOptions _config = CommandOptions.None)
        : base(canExecute)
    {
        ArgumentNullException.ThrowIfNull(execute, nameof(execute));
        this._execute = execute;
        this._options = _config;
    }

    public AsyncRelayCommand(Func<System.Threading.CancellationToken, Task> executeWithCancel, Func<bool>? canExecute = null, CommandOptions _config = CommandOptions.None)
        : base(canExecute)
    {
        ArgumentNullException.ThrowIfNull(executeWithCancel, nameof(executeWithCancel));
        this._executeWithCancel = executeWithCancel;
        this._options = _config;
    }

    public Task? Execution
    {
        get => _execution;
        private set => UpdateTask(this, ref _execution, value, _cts, _options);
    }

    /// <summary>
    /// The shared setter for Execution: it stores the task, raises Execution and IsRunning, raises
    /// the cancel notifications when a source exists, and watches unfinished tasks.
    /// </summary>
    internal static void UpdateTask(IAsyncCommandHost host, ref Task? field, Task? value, System.Threading.CancellationTokenSource? cts, CommandOptions options)
    {
        // Setting the same task again raises nothing and does not start a second completion
        // watcher.
        if (ReferenceEquals(field, value))
            return;

        field = value;

        ((IObservableModel)host).RaisePropertyChanged(ExecutionChangedArgs);
        ((IObservableModel)host).RaisePropertyChanged(IsRunningChangedArgs);

        // A null task counts as completed, so clearing Execution never starts a watcher.
        bool isAlreadyCompleted = value?.IsCompleted ?? true;

        // Skipped when there is no token source, which is always so for commands built from the
        // token-less delegate.
        if (cts != null)
        {
            ((IObservableModel)host).RaisePropertyChanged(CanCancelChangedArgs);
            ((IObservableModel)host).RaisePropertyChanged(IsCancelingChangedArgs);
        }

        if (isAlreadyCompleted)
            return;

        ObserveCompletion(host, value!, cts, options);
    }

    public bool CanCancel
    {
        get
        {
            // A finished run leaves its source uncancelled, so this running check is what turns
            // CanCancel false once the task ends.
            if (!IsRunning) return false;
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

    /// <summary>
    /// True only for commands built from the token-taking delegate, since each constructor sets
    /// just one of the two delegates.
    /// </summary>
    public bool UsesCancellationToken => _execute is null;

    bool IFlagState.IsActive => UsesCancellationToken;

    bool IFlagState.IsLocked => CanCancel;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool CanExecute(object? p)
    {
        if (!base.CanExecute(p)) return false;

        if (!_options.HasFlag(CommandOptions.AllowConcurrentExecutions))
        {
            var local = _execution;
            if (local != null && !local.IsCompleted)
                return false;
        }
        return true;
    }

    public override void Execute(object? p)
    {
        var task = ExecuteAsync(p);
        // With FlowExceptionsToTaskScheduler set, the task is left to the caller of ExecuteAsync;
        // otherwise FireAndForget awaits it.
        if (!_options.HasFlag(CommandOptions.FlowExceptionsToTaskScheduler))
            FireAndForget(task);
    }

    public Task ExecuteAsync(object? p)
    {
        Task task;

        // This method is not async, so an exception the delegate throws before returning a task
        // propagates straight out of ExecuteAsync and Execute.
        if (_execute != null)
        {
            task = Execution = _execute();
        }
        else
        {
            // The previous run's token is cancelled synchronously before the source is replaced,
            // so only the newest run holds a live token.
            _cts?.Cancel();
            // _cts must be set before Execution so UpdateTask receives this run's source.
            var cts = _cts = new System.Threading.CancellationTokenSource();
            task = Execution = _executeWithCancel!(cts.Token);
        }

        if (!_options.HasFlag(CommandOptions.AllowConcurrentExecutions))
        {
            RaiseCanExecuteChanged();
        }

        return task;
    }

    public bool IsSatisfied() => TryCancel(this, _cts);

    /// <summary>
    /// Returns false when there is no source or cancellation was already requested, so each source
    /// is cancelled and announced at most once.
    /// </summary>
    public static bool TryCancel(IAsyncCommandHost host, System.Threading.CancellationTokenSource? cts)
    {
        if (cts != null && !cts.IsCancellationRequested)
        {
            cts.Cancel();
            ((IObservableModel)host).RaisePropertyChanged(CanCancelChangedArgs);
            ((IObservableModel)host).RaisePropertyChanged(IsCancelingChangedArgs);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Awaiting inside async void lets a failed or cancelled task rethrow on the current
    /// synchronization context instead of going unobserved.
    /// </summary>
    internal static async void FireAndForget(Task task)
    {
        await task;
    }

    /// <summary>
    /// Runs as async void so the caller does not wait; after the task finishes, it re-raises the
    /// notifications so bindings read the new IsRunning and CanCancel values.
    /// </summary>
    internal static async void ObserveCompletion(IAsyncCommandHost host, Task task, System.Threading.CancellationTokenSource? cts, CommandOptions options)
    {
        await TaskHelpers.WrapTask(task);

        // Skipped when a newer task has replaced this one: if run A is still going when run B
        // starts, A's completion leaves B's state untouched.
        if (ReferenceEquals(host.Execution, task))
        {
            ((IObservableModel)host).RaisePropertyChanged(ExecutionChangedArgs);
            ((IObservableModel)host).RaisePropertyChanged(IsRunningChangedArgs);

            if (cts != null)
                ((IObservableModel)host).RaisePropertyChanged(CanCancelChangedArgs);

            if (!options.HasFlag(CommandOptions.AllowConcurrentExecutions))
                ((IChangeRaiser)host).RaiseCanExecuteChanged();
        }
    }
}
