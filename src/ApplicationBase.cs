/*
 * Hosts the application's lifetime on top of WindowKind. It picks a start status from the
 * arguments, registers a HostedRunner, creates a HostContext when the status calls for one, and
 * coordinates closing, stopping and exit. HandleRequest resolves the status. ProcessStart then
 * locks it, so TryChangeState can no longer change it. StartCore runs the initialization hooks in
 * a fixed order before RunMain. Closing runs from RequestClose through TryClose and ConfirmClose,
 * guarded by the _mainEnding, _appEnding and _closingEnabled flags. Most members wrap their body
 * in a TraceFactory scope that is completed in a finally block.
 */
using Microsoft.Extensions.DependencyInjection;
using System.ComponentModel;

public abstract partial class ApplicationBase : WindowKind, IContextHolder
{
    /// <summary>
    /// Holds the last constructed instance, read through Instance; it stays null until a subclass
    /// constructor has run.
    /// </summary>
    private static ApplicationBase? _app;
    private ViewState? _config;
    private HostContext? _notifyIconController;
    private RunFlags _appStatus;
    /// <summary>
    /// The current start status, written only by ApplyStartStatus.
    /// </summary>
    private StartStatus _argsMode;
    /// <summary>
    /// While true, TryChangeState may switch the start status; ProcessStart and GetOrCreateState
    /// set it to false.
    /// </summary>
    private bool _canModifyArgsMode;
    /// <summary>
    /// Set when RequestClose begins a close and cleared only if that close is cancelled; it blocks
    /// re-entry into RequestClose and makes IsReady false.
    /// </summary>
    private bool _mainEnding;
    /// <summary>
    /// Set by TryClose once a close was not cancelled, so later TryClose calls return false without
    /// prompting again.
    /// </summary>
    private bool _appEnding;
    /// <summary>
    /// Gates HandleClosing: ResetState clears it, and a cancelled RequestClose or the constructor
    /// sets it.
    /// </summary>
    private bool _closingEnabled;
    private ThemeInfo? _theme;
    private LayoutInfo? _layout;
    private ResourceInfo? _resources;

    public static ApplicationBase Instance => _app!;

    /// <summary>
    /// Loads the view state on the first call and caches it in _config, so later calls return the
    /// same object.
    /// </summary>
    public override ViewState CreateHostOptions() =>
        this._config ??= AppSettings.Load<ViewState, AnimationModel, EntryModel, StateSink>( true, null, null, null, null );

    protected ApplicationBase( string[] args, HostOptions options, WindowMode windowMode = WindowMode.Normal )
        : base( args, options, windowMode )
    {
        this._canModifyArgsMode = true;
        this._closingEnabled = true;
        // Registers this object as the static Instance; a later construction replaces it.
        _app = this;
    }

    protected HostContext? CurrentState
    {
        get => this._notifyIconController;
        private set
        {
            this._notifyIconController = value;
            {
                var notifyIconController = value;
                // A null value clears the field but leaves SharedContext at the previous context.
                if ( notifyIconController is not null )
                    SharedContext = notifyIconController;
            }
        }
    }

    /// <summary>
    /// Starts as AppContextDefaults.Default and afterwards follows the last non-null value assigned
    /// to CurrentState.
    /// </summary>
    public static AppContextBase SharedContext { get; private set; } = AppContextDefaults.Default;

    AppContextBase IContextHolder.GetSharedContext() => SharedContext;

    /// <summary>
    /// Assigned by the factory registered in ConfigureServices, so it stays null until the
    /// container creates the HostedRunner; StopAsync branches on this.
    /// </summary>
    protected HostedRunner? HostService { get; private set; }

    public bool HasActiveState => this.CurrentState?.IsActive ?? false;

    /// <summary>
    /// Becomes false as soon as a close begins, even when Started is set.
    /// </summary>
    public virtual bool IsReady => this.StateFlags.HasFlag( RunFlags.Started ) && !this._mainEnding;

    public virtual bool CanStart => true;

    public RunFlags StateFlags
    {
        get => this._appStatus;
        protected internal set
        {
            this._appStatus = value;
            // Every assignment is traced with the new value, including compound ones such as |=
            // and &=.
            var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), null, $"({value})", true, null, null );
            scope.Complete();
        }
    }

    public ShutdownKind RuntimeFlags
    {
        get => this.RunState;
        protected internal set => this.RunState = value;
    }

    /// <summary>
    /// Interactive and Attached are the statuses that get a HostContext and attached logging.
    /// </summary>
    internal bool IsInitializing => this._argsMode is StartStatus.Interactive or StartStatus.Attached;

    public LogMode ExecutionMode
    {
        get => this.LogOverrideMode;
        protected internal set => this.LogOverrideMode = value;
    }

    protected bool IsPending
    {
        get => this._canModifyArgsMode;
        private set => this._canModifyArgsMode = value;
    }

    /// <summary>
    /// Stores the status, turning Interactive into Headless when HeadlessMode is set, then picks
    /// the log mode and returns false only for None. For example, Interactive with HeadlessMode
    /// stores Headless, sets RunMode to the default log mode and returns true.
    /// </summary>
    private bool ApplyStartStatus( StartStatus argsMode )
    {
        this._argsMode = argsMode;
        if ( this._argsMode == StartStatus.Interactive && this.HeadlessMode )
            this._argsMode = StartStatus.Headless;
        this.RunMode = this.IsInitializing ? LogMode.Attached : TraceFactory.DefaultLogMode;
        var started = this._argsMode != StartStatus.None;
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), null,
            $"({argsMode}{Localizer.Get( "" )}{this._argsMode})", true, null, null );
        try
        {
            return started;
        }
        finally
        {
            scope.Complete();
        }
    }

    /// <summary>
    /// Returns true when the status already equals value, and false once the status is locked or is
    /// None. From Attached it changes nothing and only reports whether value is Interactive or
    /// Attached: Attached to Headless returns false, while Attached to Interactive returns true and
    /// the status stays Attached. Any other current status is replaced through ApplyStartStatus.
    /// </summary>
    protected internal bool TryChangeState( StartStatus value )
    {
        if ( this._argsMode == value )
            return true;
        if ( !this._canModifyArgsMode || this._argsMode == StartStatus.None )
            return false;
        var hostedOn = value is StartStatus.Interactive or StartStatus.Attached;
        if ( this._argsMode == StartStatus.Attached )
            return hostedOn;
        ApplyStartStatus( value );
        return true;
    }

    protected sealed override bool HandleRequest( StartArgs? context )
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), null, null, true, null, null );
        try
        {
            // The result is true for any resolved status except None.
            return ApplyStartStatus( this.ResolveState( context ) );
        }
        finally
        {
            scope.Complete();
        }
    }

    /// <summary>
    /// The default resolution asks for Interactive; overrides can pick another status from the
    /// arguments.
    /// </summary>
    protected virtual StartStatus ResolveState( StartArgs? context )
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), null, null, true, null, null );
        try
        {
            return StartStatus.Interactive;
        }
        finally
        {
            scope.Complete();
        }
    }

    protected override void ConfigureServices(
        Microsoft.Extensions.Hosting.HostBuilderContext context,
        IServiceCollection services )
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), null, null, true, null, null );
        try
        {
            base.ConfigureServices( context, services );
            // The factory stores the runner in HostService at the moment the container creates it.
            ServiceCollectionHostedServiceExtensions.AddHostedService<HostedRunner>( services, ( System.IServiceProvider _ ) => this.HostService = new HostedRunner( this ) );
        }
        finally
        {
            scope.Complete();
        }
    }

    protected sealed override void Configure( CommonOptions? commonOptions )
    {
        // Sealed, so subclasses customize configuration through the ContextWrapper overload
        // instead.
        this.Configure( new ContextWrapper( commonOptions! ) );
    }

    protected virtual void Configure( ContextWrapper options )
    {
        base.Configure( options );
    }

    protected sealed override bool ProcessStart( ExecutionRequest? parseResult )
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), null, null, true, null, null );
        try
        {
            // Locks the status so TryChangeState can no longer change it.
            this._canModifyArgsMode = false;
            var value = ResolveStartState( parseResult!, this._argsMode );
            // Headless drops to None below start level 2, or below level 3 when no console is
            // attached. Level 1 always gives None, level 2 gives None only without a console, and
            // level 3 or higher keeps Headless.
            if ( value == StartStatus.Headless )
                if ( this.StartLevel < 2 || this.StartLevel < 3 && ConsoleAttachment.Current is null )
                    value = StartStatus.None;
            return ApplyStartStatus( value );
        }
        finally
        {
            scope.Complete();
        }
    }

    /// <summary>
    /// The default keeps the status chosen earlier.
    /// </summary>
    protected virtual StartStatus ResolveStartState( ExecutionRequest context, StartStatus current )
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), "-", null, true, null, null );
        try
        {
            return current;
        }
        finally
        {
            scope.Complete();
        }
    }

    /// <summary>
    /// Locks the status and returns the existing context if there is one. Otherwise it marks
    /// StateCreated and creates a context only for Interactive or Attached. For other statuses it
    /// returns null, and a later call sets the flag again and again returns null.
    /// </summary>
    internal HostContext? GetOrCreateState()
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), null, $"({this.IsInitializing})", true, null, null );
        try
        {
            this._canModifyArgsMode = false;
            if ( this.CurrentState is not null )
                return this.CurrentState;
            this.RuntimeFlags |= ShutdownKind.StateCreated;
            return this.CurrentState = this.IsInitializing ? this.CreateState() : null;
        }
        finally
        {
            scope.Complete();
        }
    }

    protected sealed override void OnUnload()
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), null, null, true, null, null );
        try
        {
            base.OnUnload();
            // Releases the context after the base unload has run.
            this.CurrentState?.Release();
        }
        finally
        {
            scope.Complete();
        }
    }

    internal void RunShutdown( System.Threading.CancellationToken cancellationToken )
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), null, null, true, null, null );
        try
        {
            // Skips OnRun when cancellation was already requested.
            if ( !cancellationToken.IsCancellationRequested )
                this.OnRun( cancellationToken );
        }
        finally
        {
            scope.Complete();
        }
    }

    protected virtual bool ShouldRestart() => true;

    protected void UpdateFlags()
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), null, null, true, null, null );
        try
        {
            // Passes ShouldRestart's answer and RestartAllowed to EnumUtil.SetFlag; storing the
            // result through StateFlags also traces it.
            this.StateFlags = EnumUtil.SetFlag( this.StateFlags, this.ShouldRestart(), RunFlags.RestartAllowed );
        }
        finally
        {
            scope.Complete();
        }
    }

    protected internal virtual void OnRun( System.Threading.CancellationToken cancellationToken )
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), "-", null, true, null, null );
        scope.Complete();
    }

    /// <summary>
    /// Runs service initialization, OnInitialized, OnConfigured and OnPrepared in that order. If
    /// these leave the application exiting, it finishes the close instead of entering RunMain.
    /// </summary>
    protected internal virtual void StartCore( System.Threading.CancellationToken cancellationToken )
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), null, null, true, null, null );
        try
        {
            this.InitializeServices( cancellationToken );
            this.OnInitialized( cancellationToken );
            this.OnConfigured( cancellationToken );
            this.OnPrepared( cancellationToken );
            if ( this.IsExiting )
            {
                this.FinishClose();
                return;
            }
            this.RunMain( cancellationToken );
        }
        finally
        {
            scope.Complete();
        }
    }

    protected internal void InitializeServices( System.Threading.CancellationToken cancellationToken )
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), null, null, true, null, null );
        try
        {
            // Resolves every registered IInitializable; Microsoft's container yields them in
            // registration order.
            var services = Microsoft.Extensions.DependencyInjection.ServiceProviderServiceExtensions.GetServices<IInitializable>( Services );
            if ( services == null )
                return;
            foreach ( var service in services )
            {
                // Checked before each service, so a cancellation leaves the remaining services
                // uninitialized.
                if ( cancellationToken.IsCancellationRequested )
                    return;
                service.Initialize();
            }
        }
        finally
        {
            scope.Complete();
        }
    }

    protected internal virtual void OnInitialized( System.Threading.CancellationToken cancellationToken )
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), "-", null, true, null, null );
        scope.Complete();
    }

    protected virtual void OnConfigured( System.Threading.CancellationToken cancellationToken )
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), "-", null, true, null, null );
        scope.Complete();
    }

    protected internal virtual void OnPrepared( System.Threading.CancellationToken cancellationToken )
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), "-", null, true, null, null );
        scope.Complete();
    }

    protected internal virtual void OnReady() { }

    protected internal virtual void OnExiting()
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), null, null, true, null, null );
        try
        {
            // With no args, ConfirmClose shows no prompt and RequestClose resets the state before
            // closing.
            this.RequestClose();
        }
        finally
        {
            scope.Complete();
        }
    }

    /// <summary>
    /// Returns at once while a close is already running. Otherwise it marks the close and lets
    /// TryClose confirm it. A cancelled confirmation clears all the closing flags and re-enables
    /// HandleClosing; otherwise the state is reset and FinishClose runs.
    /// </summary>
    protected internal void RequestClose( System.ComponentModel.CancelEventArgs? args = null, object? sender = null )
    {
        if ( this._mainEnding )
            return;
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), null, null, true, null, null );
        try
        {
            // Without args the state is reset first, which also clears _closingEnabled, so window
            // closing events are not forwarded during this close.
            if ( args is null )
                this.ResetState();

            this._mainEnding = this.CancelRequested = true;
            if ( TryClose( args, sender ) )
            {
                this._mainEnding = this._appEnding = this.CancelRequested = false;
                this._closingEnabled = true;
                return;
            }

            this.ResetState();
            this.FinishClose();
        }
        finally
        {
            scope.Complete();
        }
    }

    protected void FinishClose()
    {
        this.OnFinishing();

        // Passes false only when a stop was requested without ForceExit; with no stop request, or
        // with a forced exit, it passes true.
        this.CompleteShutdown( !this.RuntimeFlags.HasFlag( ShutdownKind.StopRequested ) || this.RuntimeFlags.HasFlag( ShutdownKind.ForceExit ) );
    }

    /// <summary>
    /// Returns true when the close was cancelled. Once a close has gone through, later calls return
    /// false without asking again. With null args nothing can cancel, so the result is false and
    /// _appEnding becomes true.
    /// </summary>
    protected bool TryClose( System.ComponentModel.CancelEventArgs? args = null, object? sender = null )
    {
        if ( this._appEnding )
            return false;

        this.ConfirmClose( args, sender );

        var cancelled = args?.Cancel ?? false;
        this._appEnding = !cancelled;
        return cancelled;
    }

    protected void HandleClosing( object? s, System.ComponentModel.CancelEventArgs e )
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), null, null, true, null, null );
        try
        {
            // Events that arrive after ResetState are ignored until _closingEnabled is set again.
            if ( this._closingEnabled )
                OnClosing( s, e );
        }
        finally
        {
            scope.Complete();
        }
    }

    protected virtual void OnClosing( object? s, System.ComponentModel.CancelEventArgs e )
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), null, null, true, null, null );
        try
        {
            this.TryClose( e, s );
        }
        finally
        {
            scope.Complete();
        }
    }

    protected virtual void ConfirmClose( System.ComponentModel.CancelEventArgs? args = null, object? sender = null )
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), null, null, true, null, null );
        try
        {
            // Prompts only for a cancellable close and only when ShouldConfirmClose holds.
            if ( args is null || !this.ShouldConfirmClose )
                return;
            var result = this.ShowMessage(
                new DialogRequest( $"{Localizer.Get( "" )}{this.InstanceName}?", ErrorScope.Question, ErrorKind.Prompt, Localizer.Get( "" ) ),
                sender, new CallSettings( Localizer.Get( "" ), CallStatus.No ) );
            // Answering No cancels the close.
            args.Cancel = result == CallStatus.No;
        }
        finally
        {
            scope.Complete();
        }
    }

    protected virtual void OnFinishing() { }

    protected internal virtual void OnAfterStart()
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), "-", null, true, null, null );
        scope.Complete();
    }

    public override void ResetState()
    {
        base.ResetState();
        this.OnResetState();
    }

    protected virtual void OnResetState()
    {
        this._closingEnabled = false;
    }

    protected override void OnDeactivate()
    {
        // Does nothing without an active context.
        if ( !this.HasActiveState )
            return;
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), null, null, true, null, null );
        try
        {
            this.CurrentState?.Deactivate();
        }
        finally
        {
            scope.Complete();
        }
    }

    protected override void OnCloseRequested( System.ComponentModel.CancelEventArgs? e = null )
        => base.OnCloseRequested( e );

    public System.Threading.Tasks.Task StopAsync()
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), null, null, true, null, null );
        try
        {
            // An application that is already exiting needs no stop.
            if ( this.IsExiting )
                return System.Threading.Tasks.Task.CompletedTask;
            // Before the container has created the runner, the request is recorded in the static
            // StopPending instead.
            if ( this.HostService is null )
            {
                HostedRunner.StopPending = true;
                return System.Threading.Tasks.Task.CompletedTask;
            }
            // Marks the stop, so FinishClose passes false unless ForceExit is also set.
            this.RuntimeFlags |= ShutdownKind.StopRequested;
            this.ExecutionMode = TraceFactory.DefaultLogMode;
            return this.HostService.StopAsync( default );
        }
        finally
        {
            scope.Complete();
        }
    }

    public override void Activate( ExitCode2 exitCode = default, ExitArgs options = ExitArgs.None )
    {
        var scope = TraceFactory.CreateScope( Localizer.Get( "" ), Localizer.Get( "" ), null, null, true, null, null );
        try
        {
            // Records ExitRequested, plus ForceExit when the Force option is given. With an active
            // context the exit goes through that context; otherwise it goes through the base.
            this.RuntimeFlags = this.RuntimeFlags | (ShutdownKind.ExitRequested | (options.HasFlag( ExitArgs.Force ) ? ShutdownKind.ForceExit : 0));
            if ( this.HasActiveState )
                this.ExitFromState( exitCode, options );
            else
                base.Activate( exitCode, options );
        }
        finally
        {
            scope.Complete();
        }
    }

    public override void Log(
        string? text,
        Microsoft.Extensions.Logging.LogLevel level,
        bool unFormatted = true,
        string? format = null,
        Microsoft.Extensions.Logging.EventId id = default,
        object? arg = null,
        System.Exception? exception = null )
    {
        // When IsNoE holds for text, format becomes the text and is cleared; if IsNoE also holds
        // for that value, nothing is logged.
        if ( text.IsNoE() )
        {
            text = format;
            format = null;
        }
        if ( text.IsNoE() )
            return;

        // With an active context the message is shown as a notice dialog, at the scope mapped from
        // the level; otherwise it goes to the base log with all arguments.
        if ( this.HasActiveState )
            ShowMessage(
                new DialogRequest( text!, LogLevelExtensions.ToErrorScope( level ), ErrorKind.Notice, format ), default );
        else
            base.Log( text, level, unFormatted, format, id, arg, exception );
    }

    public override void LogSilently( string? explanation, Microsoft.Extensions.Logging.LogLevel level = Microsoft.Extensions.Logging.LogLevel.Debug )
    {
    }

    /// <summary>
    /// All the Show helpers route through here; it casts this to DialogHost and delegates.
    /// </summary>
    public virtual CallStatus ShowMessage( DialogRequest context, object? sender = null, CallSettings buttons = default, CallFlags options = default )
        => ((DialogHost)this).ShowMessageDialog( this, context, sender, buttons, options );

    public CallStatus ShowError( string? message, string title = "Error", System.Exception? exception = null, object? sender = null, CallFlags options = default )
    {
        var the = this;
        // Puts the exception's stack trace in Details and offers only an Ok button.
        var context = new DialogRequest( message!, ErrorScope.Error, ErrorKind.Notice, title ) { Details = exception?.StackTrace };
        return the.ShowMessage( context, sender, CallSettings.Create( CallStatus.Ok ), options );
    }

    public CallStatus ShowWarning(
        string message,
        string? title = null,
        string? moreInfoText = null,
        object? sender = null,
        CallFlags options = default )
    {
        var the = this;
        // Same shape as ShowError, but with the Warning scope and moreInfoText as Details.
        var context = new DialogRequest( message, ErrorScope.Warning, ErrorKind.Notice, title ) { Details = moreInfoText };
        return the.ShowMessage( context, sender, CallSettings.Create( CallStatus.Ok ), options );
    }

    public CallStatus ShowDialog(
        string? message,
        string? title = null,
        CallSettings buttons = default,
        bool iconContainsSecurity = false,
        string? moreInfoText = null,
        object? sender = null,
        CallFlags options = default,
        ErrorScope icon = ErrorScope.Question )
    {
        var the = this;
        // The security flag chooses SecurityPrompt over Prompt; the icon defaults to Question.
        var context = new DialogRequest( message!, icon, iconContainsSecurity ? ErrorKind.SecurityPrompt : ErrorKind.Prompt, title )
            { Details = moreInfoText };
        return the.ShowMessage( context, sender, buttons,
            options );
    }

    public virtual ThemeInfo Theme => this._theme!;
    public virtual LayoutInfo Layout => this._layout!;
    public virtual ResourceInfo Resources => this._resources!;
    public virtual bool IsDesignMode => false;
}
