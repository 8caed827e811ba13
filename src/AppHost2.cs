/*
 * Drives a hosted command application through a start phase, an ordered startup pipeline and a
 * one-time shutdown, and keeps the newest instance in a static field. CanRun and ShouldStartHost
 * choose a StartPhase through ApplyPhase, TryTransition moves it only while pending, and
 * EnsureHost builds the ActiveHost through CreateHost for the Interactive or Windowed phases.
 * ExecuteStartup runs the startup tasks and the OnInitialized, OnPrepare and OnReady hooks before
 * RunHost. Shutdown, ConfirmExit and FinishShutdown share exit flags, so exit runs once unless the
 * stopping handler cancels it. While a host runs, exit requests go to RequestHostExit and messages
 * go to dialogs.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public abstract partial class AppHost2 : HostedCommandApp, IAppContext, BaseMessageHost
{
	/// <summary>
	/// Set by the constructor to the newest instance; PublishEvent reads its Services.
	/// </summary>
	public static AppHost2 Current3 => s_Instance;

	/// <summary>
	/// Starts pending and running: TryTransition only changes the phase while pending, and
	/// RaiseClosingEvent only forwards while running.
	/// </summary>
	protected AppHost2(string[] args, AppSettings3 build, SyncState info = SyncState.Settings)
		: base(args, build, info)
	{
		this._isPending = true;
		this._isRunning = true;
		s_Instance = this;
	}

	/// <summary>
	/// Loaded on first access and cached in _settings; the same object is also exposed as
	/// IAppContext.SettingsSource.
	/// </summary>
	public override SettingsContainer Factory
		=> _settings ??= AppSettings5.LoadAll<SettingsContainer, AppSettings, AppSettings2, RenderingSettings>(true, null, null, null, null);

	protected ApplicationContextBase ActiveHost
	{
		get => _activeHost;
		// A host that also implements IAsyncInvoker becomes the static CurrentContext; any other
		// value, including null, leaves the previous invoker in place.
		private set
		{
			_activeHost = value;
			if (value is IAsyncInvoker host)
			{
				CurrentContext = host;
			}
		}
	}

	/// <summary>
	/// Stays AppDefaults.Instance until an ActiveHost implementing IAsyncInvoker is assigned.
	/// </summary>
	public static IAsyncInvoker CurrentContext { get; private set; } = AppDefaults.Instance;

	IAsyncInvoker IAppContext.Invoker => CurrentContext;

	AppSettings5 IAppContext.SettingsSource => Factory;

	/// <summary>
	/// Assigned when the container builds the hosted service registered in ConfigureServices; it is
	/// null until then, which StopAsync checks.
	/// </summary>
	protected UiThreadHostedService HostedServiceInstance { get; private set; }

	/// <summary>
	/// False when there is no host.
	/// </summary>
	public bool IsHostActive2 => ActiveHost?.IsRunning ?? false;

	/// <summary>
	/// True only after IsStarted is set and before Shutdown has begun.
	/// </summary>
	public virtual bool IsStartable => (StateFlags & HostFlags.IsStarted) != 0
		&& !_isShuttingDownCalled;

	public virtual bool IsAvailable => true;

	public HostFlags StateFlags
	{
		get => _stateFlags;
		// Every assignment opens and at once disposes a log scope that carries the new value.
		protected internal set
		{
			_stateFlags = value;

			using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, $"({value})", true, null, null);
		}
	}

	public Options Flags2
	{
		get => State;
		protected internal set => State = value;
	}

	/// <summary>
	/// Only these two phases make EnsureHost build a host and make ApplyPhase use Tier.Standard.
	/// </summary>
	internal bool IsStarting => _startPhase is StartPhase.Interactive or StartPhase.Windowed;

	public Tier ExitCode
	{
		get => MinimumLevel2;
		protected internal set => MinimumLevel2 = value;
	}

	protected bool IsPending
	{
		get => _isPending;
		private set => _isPending = value;
	}

	/// <summary>
	/// Stores the phase, turns Interactive into Background when IsStrict, picks EffectiveLevel from
	/// the result, and reports whether a phase other than None remains. Example: Interactive with
	/// IsStrict true ends as Background, EffectiveLevel becomes DefaultLevel, and the method
	/// returns true.
	/// </summary>
	private bool ApplyPhase(StartPhase phase)
	{
		_startPhase = phase;
		if (_startPhase == StartPhase.Interactive && IsStrict)
		{
			_startPhase = StartPhase.Background;
		}

		EffectiveLevel = IsStarting ? Tier.Standard : DefaultLevel;
		bool changed = _startPhase != StartPhase.None;

		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, $"({phase}{Decoder2.Decode("")}{_startPhase})", true, null, null);
		return changed;
	}

	/// <summary>
	/// Asking for the current phase succeeds with no change. Otherwise the move is refused once the
	/// host is no longer pending or while the phase is None. From Windowed, only Interactive or
	/// Windowed targets report success, and neither is applied, so Windowed is kept. Any other
	/// current phase is overwritten through ApplyPhase, whose result is ignored.
	/// </summary>
	protected internal bool TryTransition(StartPhase phase)
	{
		if (_startPhase == phase)
		{
			return true;
		}

		if (!IsPending || _startPhase == StartPhase.None)
		{
			return false;
		}

		bool isInteractive = phase is StartPhase.Interactive or StartPhase.Windowed;
		if (_startPhase == StartPhase.Windowed)
		{
			return isInteractive;
		}

		ApplyPhase(phase);
		return true;
	}

	/// <summary>
	/// The chosen phase decides whether the command runs; a None phase makes this false.
	/// </summary>
	protected sealed override bool CanRun(CommandInput input)
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		return ApplyPhase(GetStartPhase(input));
	}

	/// <summary>
	/// Override to pick the phase from the input; the default asks for Interactive.
	/// </summary>
	protected virtual StartPhase GetStartPhase(CommandInput input)
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		return StartPhase.Interactive;
	}

	protected override void ConfigureServices(HostBuilderContext context, IServiceCollection services)
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		base.ConfigureServices(context, services);
		// The factory stores the service it creates, so HostedServiceInstance is set only when the
		// container resolves hosted services.
		services.AddHostedService(provider => HostedServiceInstance = new UiThreadHostedService(this));
	}

	protected sealed override void OnServicesConfigured(HostedCommandInput input)
	{
		Initialize(new HostContextWrapper(input));
	}

	/// <summary>
	/// Overrides must call this base version, or the base OnServicesConfigured never runs.
	/// </summary>
	protected virtual void Initialize(HostContextWrapper context)
	{
		base.OnServicesConfigured(context);
	}

	/// <summary>
	/// Ends the pending period, so TryTransition refuses later moves, and refreshes CanStart from
	/// ShouldStart before the final phase is computed.
	/// </summary>
	protected sealed override bool ShouldStartHost(StepResult result)
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		IsPending = false;
		ClearPendingFlag();
		StartPhase phase = ComputeState(result, _startPhase);
		if (phase == StartPhase.Background)
		{
			// Background drops to None with fewer than two hosted services, or fewer than three
			// with no ICommandRunner.Current. Example: two services and no runner give None, so
			// the method returns false.
			if (HostedServiceCount < 2 || (HostedServiceCount < 3 && ICommandRunner.Current == null))
			{
				phase = StartPhase.None;
			}
		}

		return ApplyPhase(phase);
	}

	/// <summary>
	/// Hook for overrides; the default keeps the phase set earlier by CanRun or TryTransition.
	/// </summary>
	protected virtual StartPhase ComputeState(StepResult result, StartPhase phase)
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), "-", null, true, null, null);

		return phase;
	}

	/// <summary>
	/// Returns the cached host when there is one. Otherwise it marks HostCreated and builds a host
	/// only for Interactive or Windowed; other phases store null, so the next call tries again.
	/// </summary>
	internal ApplicationContextBase EnsureHost()
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, $"({IsStarting})", true, null, null);

		IsPending = false;
		if (ActiveHost != null)
		{
			return ActiveHost;
		}

		Flags2 |= global::Options.HostCreated;
		return ActiveHost = IsStarting ? CreateHost() : null;
	}

	protected sealed override void OnStarted()
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		base.OnStarted();
		// The base start runs first, and then the active host, if any, is notified.
		ActiveHost?.NotifyStarted();
	}

	internal void TryExecute(CancellationToken cancellationToken)
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		// OnStarting is skipped when cancellation was already requested.
		if (!cancellationToken.IsCancellationRequested)
		{
			OnStarting(cancellationToken);
		}
	}

	protected virtual bool ShouldStart() => true;

	protected virtual ApplicationContextBase CreateHost() => null;

	protected internal virtual void RunHost(CancellationToken cancellationToken)
	{
	}

	protected virtual void RequestHostExit(ResultCode2 code, ExportMode mode) => base.RequestExit(code, mode);

	/// <summary>
	/// Terminates only when stopHost is true, passing Environment.ExitCode converted by
	/// ResultCode2.FromInt.
	/// </summary>
	protected void Terminate(bool stopHost)
	{
		if (stopHost)
		{
			Terminate(ResultCode2.FromInt(Environment.ExitCode), default);
		}
	}

	private void RaiseExiting(CancelEventArgs e, object sender) => OnStopping(e);

	public virtual HostForm __n77c50dab7718eb0f750193d6() => null;

	public virtual ClipboardService DefaultTheme() => null;

	public virtual bool __n8abcecd80a08ecf6399e891e(bool enabled) => false;

	protected void ClearPendingFlag()
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		// Combines StateFlags, the ShouldStart result and HostFlags.CanStart through
		// EnumHelpers.ChooseValue; the setter logs the result.
		StateFlags = EnumHelpers.ChooseValue(StateFlags, ShouldStart(), HostFlags.CanStart);
	}

	protected internal virtual void OnStarting(CancellationToken cancellationToken)
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), "-", null, true, null, null);
	}

	protected internal virtual void ExecuteStartup(CancellationToken cancellationToken)
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		// The steps run in a fixed order. If termination began during them, shutdown is finished
		// instead of calling RunHost.
		InitializeServices(cancellationToken);
		OnInitialized(cancellationToken);
		OnPrepare(cancellationToken);
		OnReady(cancellationToken);

		if (IsTerminating)
		{
			FinishShutdown();
			return;
		}

		RunHost(cancellationToken);
	}

	/// <summary>
	/// Ready all initializers to work.
	/// </summary>
	protected internal void InitializeServices(CancellationToken cancellationToken)
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		// Each IStartupTask is initialized in the order it resolves, and a null result is skipped.
		// A cancellation stops the loop before the next task, so later tasks stay uninitialized.
		var services = Services2.GetServices<IStartupTask>();

		if (services != null)
		{
			foreach (var item in services)
			{
				if (cancellationToken.IsCancellationRequested)
				{
					return;
				}

				item.Initialize();
			}
		}
	}

	protected internal virtual void OnInitialized(CancellationToken cancellationToken)
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), "-", null, true, null, null);
	}

	protected virtual void OnPrepare(CancellationToken cancellationToken)
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), "-", null, true, null, null);
	}

	protected internal virtual void OnReady(CancellationToken cancellationToken)
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), "-", null, true, null, null);
	}

	public void SignalEvent(object state = null)
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		// The Signaled flag stays set, and each call publishes another Signaled event through
		// Current3.
		StateFlags |= HostFlags.Signaled;
		PublishEvent(AppEventKind.Signaled, state);
	}

	protected internal virtual void OnInitializing()
	{
	}

	protected internal virtual void RequestShutdown()
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		Shutdown(null, null);
	}

	/// <summary>
	/// Runs once, since later calls return while _isShuttingDownCalled is set. With no event args,
	/// stopping is marked up front. If ConfirmExit reports a cancel, the shutdown, confirmation and
	/// cancellation flags are reset and the host is marked running again, so a later call can
	/// retry. Otherwise stopping is marked and FinishShutdown runs.
	/// </summary>
	protected internal void Shutdown(CancelEventArgs e = null, object sender = null)
	{
		if (_isShuttingDownCalled)
		{
			return;
		}

		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		if (e == null)
		{
			MarkStopping();
		}

		_isShuttingDownCalled = IsCancelled = true;

		if (ConfirmExit(e, sender))
		{
			_isShuttingDownCalled = _exitConfirmed = IsCancelled = false;
			_isRunning = true;
			return;
		}

		MarkStopping();
		FinishShutdown();
	}

	protected void FinishShutdown()
	{
		OnShutdownCompleted();
		// Terminates unless a stop was requested without Forced. Example: StopRequested alone
		// skips termination, while StopRequested with Forced terminates.
		Terminate(!Flags2.HasFlag(global::Options.StopRequested) || Flags2.HasFlag(global::Options.Forced));
	}

	/// <summary>
	/// Once exit is confirmed, later calls skip the handler and report no cancel. Otherwise
	/// OnStopping runs with the args, and null args cannot cancel, so exit is confirmed. Returns
	/// true when the handler cancels, which leaves exit unconfirmed.
	/// </summary>
	protected bool ConfirmExit(CancelEventArgs e = null, object sender = null)
	{
		if (_exitConfirmed)
		{
			return false;
		}

		RaiseExiting(e, sender);
		bool cancel = e?.Cancel ?? false;
		_exitConfirmed = !cancel;
		return cancel;
	}

	protected void RaiseClosingEvent(object sender, CancelEventArgs e)
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		// Closing is forwarded only while running; after MarkStopping clears _isRunning, it is
		// ignored.
		if (_isRunning)
		{
			OnClosing(sender, e);
		}
	}

	protected virtual void OnClosing(object sender, CancelEventArgs e)
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		ConfirmExit(e, sender);
	}

	protected virtual void OnShutdownCompleted()
	{
	}

	protected internal virtual void OnStopped()
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), "-", null, true, null, null);
	}

	public override void MarkStopping()
	{
		base.MarkStopping();
		// Clears _isRunning through the virtual ResetRunningFlag, so overrides can extend it.
		ResetRunningFlag();
	}

	protected virtual void ResetRunningFlag()
	{
		_isRunning = false;
	}

	protected override void OnStopping()
	{
		// Does nothing unless the active host reports that it is running.
		if (!IsHostActive2)
		{
			return;
		}

		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		ActiveHost?.NotifyStopping();
	}

	protected override void OnStopping(CancelEventArgs e = null)
	{
		base.OnStopping(e);
	}

	/// <summary>
	/// Does nothing once terminating. Without the hosted service, it only sets the static
	/// UiThreadHostedService.StopRequested. Otherwise it records StopRequested, sets ExitCode to
	/// DefaultLevel and calls the service's StopAsync with no cancellation token.
	/// </summary>
	public Task StopAsync()
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		if (IsTerminating)
		{
			return Task.CompletedTask;
		}

		if (HostedServiceInstance == null)
		{
			UiThreadHostedService.StopRequested = true;
			return Task.CompletedTask;
		}

		Flags2 |= global::Options.StopRequested;
		ExitCode = DefaultLevel;
		return HostedServiceInstance.StopAsync(default);
	}

	public override void RequestExit(ResultCode2 code = default, ExportMode mode = default)
	{
		using var _ = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		// Force mode also records Forced, so FinishShutdown still terminates after StopAsync has
		// set StopRequested.
		Flags2 |= global::Options.ExitRequested | (mode.HasFlag(ExportMode.Force) ? global::Options.Forced : default);

		// While a host runs, the request goes to RequestHostExit, whose default also ends in the
		// base RequestExit.
		if (IsHostActive2)
		{
			RequestHostExit(code, mode);
			return;
		}

		base.RequestExit(code, mode);
	}

	public override void WriteLogWithFallback(string message, LogLevel level, bool fallback = true, string caption = null, EventId eventId = default, object state = null, Exception exception = null)
	{
		// An empty message falls back to the caption, which then stops being a caption; if both
		// are empty, nothing is written.
		if (StringHelpers.IsNullOrEmptyText(message))
		{
			message = caption;
			caption = null;
		}

		if (StringHelpers.IsNullOrEmptyText(message))
		{
			return;
		}

		// With a running host, the text is shown as a dialog with an Ok icon and the level mapped
		// to a severity, and the base logger is skipped.
		if (IsHostActive2)
		{
			ShowDialog(new ValidationMessage(message, ComparerFactory.ToLogSeverity(level), DialogIcon.Ok, caption, null), null, default, default);
			return;
		}

		base.WriteLogWithFallback(message, level, fallback, caption, eventId, state, exception);
	}

	/// <summary>
	/// The empty body drops all debug messages.
	/// </summary>
	public override void LogDebug(string message, LogLevel level = LogLevel.Debug)
	{
	}

	public virtual DialogOutcome ShowDialog(ValidationMessage message, object owner = null, Notice notice = default, BindingOptions options = default)
	{
		// Calls ShowMessageDialog through the BaseMessageHost interface, with this host as the
		// first argument.
		return ((BaseMessageHost)this).ShowMessageDialog(this, message, owner, notice, options);
	}

	public DialogOutcome ShowError(string message, string title = "Error", Exception exception = null, object owner = null, BindingOptions options = default)
	{
		// Detail gets the exception's stack trace; with no exception, Detail is null.
		var dialog = new ValidationMessage(message, DialogKind.Error, DialogIcon.Ok, title, null)
		{
			Detail = exception?.StackTrace
		};

		return ShowDialog(dialog, owner, Notice.FromLevel(DialogOutcome.Ok), options);
	}

	public DialogOutcome ShowWarning(string message, string title = null, string detail = null, object owner = null, BindingOptions options = default)
	{
		var dialog = new ValidationMessage(message, DialogKind.Warning, DialogIcon.Ok, title, null)
		{
			Detail = detail
		};

		return ShowDialog(dialog, owner, Notice.FromLevel(DialogOutcome.Ok), options);
	}

	public DialogOutcome ShowMessage(string message, string title = null, Notice notice = default, bool allowCancel = false, string detail = null, object owner = null, BindingOptions options = default, DialogKind kind = DialogKind.Information)
	{
		// allowCancel adds Cancel to the Yes and No buttons.
		var buttons = allowCancel
			? DialogIcon.Yes | DialogIcon.No | DialogIcon.Cancel
			: DialogIcon.Yes | DialogIcon.No;

		var dialog = new ValidationMessage(message, kind, buttons, title, null)
		{
			Detail = detail
		};

		return ShowDialog(dialog, owner, notice, options);
	}

	public static void PublishEvent(AppEventKind kind, object state = null)
	{
		// Publishes through the services of Current3, so an instance must have been constructed
		// first.
		EventBus.Publish(Current3.Services, new AppEventArgs(kind, state));
	}

	public virtual ConfigSource Configuration => _configuration;

	public virtual EnvironmentInfo Diagnostics => _diagnostics;

	public virtual TelemetrySink Tracker => _tracker;

	public virtual bool IsDesignMode => false;

	private static AppHost2 s_Instance;
	private SettingsContainer _settings;
	private ApplicationContextBase _activeHost;
	private HostFlags _stateFlags;
	private StartPhase _startPhase;
	private bool _isPending;
	private protected bool _isShuttingDownCalled;
	private bool _exitConfirmed;
	private bool _isRunning;
	private ConfigSource _configuration;
	private EnvironmentInfo _diagnostics;
	private TelemetrySink _tracker;
}
