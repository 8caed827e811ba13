/*
 * Base class for a command-line application that builds a client session, chooses an activation
 * gate and a resolver pipeline, and then decides whether a parsed command may run. Initialize
 * builds the session state first; SetupActivation and SetupPipeline then read that state, so they
 * must run after it. RunValidatedStartup runs later, using the gate, pipeline and state stored in
 * the shared fields, and can end the process through host.RequestExit. Nearly every method opens a
 * trace scope with BeginTrace and closes it in a finally block, so the scope ends even when the
 * body throws. Subclasses hook in through the virtual members.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.CommandLine;
using System.ComponentModel;
using System.Reflection;
using System.Threading;

public abstract partial class ApplicationBase
{
    private static ApplicationBase instance;

    /// <summary>
    /// Chosen once in the constructor and used for every log line, dialog and exit request.
    /// </summary>
    private readonly AppHost2 host;
    private readonly ClientRequest settings;
    /// <summary>
    /// Null until CreateHost runs, so members that read State or Output need Initialize to have run
    /// first.
    /// </summary>
    private ClientSession state;
    /// <summary>
    /// A value equal to default means "not resolved yet"; see ActiveScope.
    /// </summary>
    private ResultCode3 activeScope;
    private BaseHost cache;
    private GateBase activationGate;
    private ResolverBase pipeline;
    private ResolverBase primaryPipeline;
    /// <summary>
    /// The three primary* fields are filled only when SetupPipeline tries the alternate resolver.
    /// They keep the first attempt so that AcceptRequest can still report it.
    /// </summary>
    private Subscription primaryRequest;
    private ConnectionState primaryKind;
    /// <summary>
    /// Tri-state: null means not evaluated yet, and ReportResult calls EvaluateState in that case.
    /// </summary>
    private bool? isAccepted;

    /// <summary>
    /// 返回上一个实例化的应用
    /// </summary>
    public static ApplicationBase Instance => instance;

    protected ApplicationBase(ClientRequest settings, AppHost2 host = null)
    {
        // Every construction overwrites the static instance, so with two objects Instance returns
        // the second one.
        instance = this;
        this.settings = settings;
        // A null host argument falls back to AppHost2.Current3.
        this.host = host ?? AppHost2.Current3;
    }

    /// <summary>
    /// Null when the host is not an ApplicationHost.
    /// </summary>
    public ApplicationHost Host => host as ApplicationHost;

    public ClientRequest Settings => settings;

    public ComponentId ParseSettings => Settings.Context;

    public Mask Flags => Settings.Mode;

    public ResultCode3 DefaultScope => ParseSettings.Category;

    public Spacer Mode => ParseSettings.Scope;

    /// <summary>
    /// These four flags each test one bit of Settings.Mode, so any mix of them can be set at the
    /// same time.
    /// </summary>
    public bool IsDebugEnabled => EnumUtil.HasFlag(Flags, Mask.Local);

    public bool IsVerbose => EnumUtil.HasFlag(Flags, Mask.Remote);

    public bool IsDryRun => EnumUtil.HasFlag(Flags, Mask.Hash);

    public bool IsHelpRequested => EnumUtil.HasFlag(Flags, Mask.Size);

    public virtual LicenseState CurrentCommand => CommandItem;

    public string CommandName => CommandItem.Name;

    public string DisplayText => LinkLauncher.BuildLocation(this, PermissionFlags2.Protocol);

    /// <summary>
    /// The space and Description are added only when Description has text. For example, Label "run"
    /// with an empty Description gives "run", and with Description "x" gives "run x".
    /// </summary>
    public string CommandSignature => string.Concat(CommandItem.Label, !StringHelpers.HasText(State.Description) ? "" : string.Concat(" ", State.Description));

    /// <summary>
    /// Empty when the command has no Note; otherwise a localized prefix followed by the Note.
    /// </summary>
    public string ParentPath
    {
        get
        {
            if (!StringHelpers.HasText(CommandItem.Note))
            {
                return "";
            }
            return string.Concat(Localizer.Get(""), CommandItem.Note);
        }
    }

    public ClientSession State => state;

    protected virtual ResultCode3 ResolveDefaultScope() => DefaultScope;

    /// <summary>
    /// Resolved lazily through the virtual ResolveDefaultScope and cached. If the resolver returns
    /// default, nothing is cached and it runs again on the next read.
    /// </summary>
    public ResultCode3 ActiveScope
    {
        get
        {
            if (activeScope != default)
            {
                return activeScope;
            }
            return activeScope = ResolveDefaultScope();
        }
    }

    public bool IsDefaultScope => ActiveScope == DefaultScope;

    public bool IsPreviewMode => State.OperatingSystem == Spacer.Development;

    public bool IsForcedMode => State.OperatingSystem == Spacer.Debug;

    public string OutputPath => State.ServerName;

    /// <summary>
    /// True when the session's Reason is ConnectionState.None; several methods branch on this
    /// together with IsFaulted.
    /// </summary>
    public bool IsAborted => State.Reason == ConnectionState.None;

    public bool IsFaulted => State.IsFaulted;

    public virtual string Prefix => "";

    /// <summary>
    /// Created on first read and reused afterwards.
    /// </summary>
    public BaseHost Cache => cache ?? (cache = new BaseHost());

    /// <summary>
    /// Null until SetupActivation assigns the gate.
    /// </summary>
    public GateBase Resolver => activationGate;

    /// <summary>
    /// Override point for the gate used on platforms other than Spacer.Unknown and Spacer.Sandbox;
    /// the base version returns a WindowsVersionGate.
    /// </summary>
    protected virtual GateBase CreateGate()
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
            return new WindowsVersionGate();
        }
        finally
        {
            scope.Dispose();
        }
    }

    public ResolverBase Pipeline => pipeline;

    /// <summary>
    /// Returns the primary resolver from CreateContext. It always hands back a new FallbackResolver
    /// as the alternate, which SetupPipeline may try second.
    /// </summary>
    protected ResolverBase CreatePipeline(out ResolverBase alternate)
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
            ResolverBase created = CreateContext();
            alternate = new FallbackResolver();
            return created;
        }
        finally
        {
            scope.Dispose();
        }
    }

    public SessionTimer Output => state.Limits;

    /// <summary>
    /// Extension point with an empty base body apart from its trace scope.
    /// </summary>
    public virtual void RegisterProperties<TOption>(Dictionary<string, (PropertyInfo Property, TOption Option)> cmdlineOptAndMethods)
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""), "-");
        try
        {
        }
        finally
        {
            scope.Dispose();
        }
    }

    public virtual void HideInternalOptions(RootCommand root)
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
            // Each name is looked up on the root command, and only options that are found get
            // hidden; missing ones are skipped.
            var hiddenOptions = new[] { Localizer.Get(""), Localizer.Get(""), Localizer.Get("") };
            foreach (var opt in hiddenOptions)
            {
                Option option = CommandOptionLookup.FindOption(root, opt);
                if (option != null)
                {
                    option.IsHidden = true;
                }
            }
        }
        finally
        {
            scope.Dispose();
        }
    }

    public virtual void ConfigureLogging(ILoggingBuilder logging)
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""), "-");
        try
        {
        }
        finally
        {
            scope.Dispose();
        }
    }

    public virtual void ConfigureLogFilters(ILoggingBuilder logging)
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""), "-");
        try
        {
        }
        finally
        {
            scope.Dispose();
        }
    }

    public virtual void ConfigureServices(HostBuilderContext context, IServiceCollection services)
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
            // Registers ErrorReporterBase as the IEventFilter singleton. The factory calls
            // GetRouteTable when the container first resolves the service, not at registration.
            services.AddSingleton<IEventFilter, ErrorReporterBase>(sp => GetRouteTable());
        }
        finally
        {
            scope.Dispose();
        }
    }

    /// <summary>
    /// Builds the session and then the components, in that order, because the components read
    /// State. The returned phase is always StartPhase.Windowed.
    /// </summary>
    public StartPhase Initialize(CommandInput args)
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
            CreateHost();
            InitializeComponents();
            return StartPhase.Windowed;
        }
        finally
        {
            scope.Dispose();
        }
    }

    private void InitializeComponents()
    {
        // Order matters: SetupActivation reads State.OperatingSystem, SetupPipeline writes the
        // connection result into State, and EvaluateState runs last.
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
            LoadConfiguration();
            SetupActivation();
            SetupPipeline();
            EvaluateState();
        }
        finally
        {
            scope.Dispose();
        }
    }

    private void CreateHost()
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
            // runContext is collected only once; a second call reuses it but still replaces the
            // session.
            if (runContext == null)
            {
                runContext = CollectScreenInfo();
            }
            // The session starts with a zero-length SessionTimer; StartTimer later sets its real
            // duration.
            state = new ClientSession(RunInfo, runContext, null, new SessionTimer(0));
        }
        finally
        {
            scope.Dispose();
        }
    }

    private void LoadConfiguration()
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""), "-");
        try
        {
        }
        finally
        {
            scope.Dispose();
        }
    }

    private void SetupActivation()
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
            // Unknown and Sandbox platforms get the shared GateBase.Default instead of a freshly
            // created gate.
            activationGate = State.OperatingSystem == Spacer.Unknown || State.OperatingSystem == Spacer.Sandbox
                ? GateBase.Default
                : CreateGate();
            activationGate.IsValid();
        }
        finally
        {
            scope.Dispose();
        }
    }

    /// <summary>
    /// Tries the primary resolver first and counts only ConnectionState.Active as success.
    /// </summary>
    private bool SetupPipeline()
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
            pipeline = CreatePipeline(out ResolverBase alternate);
            ConnectionState kind = pipeline.TryResolve(out Subscription request);
            bool resolved = kind == ConnectionState.Active;
            // A second attempt needs Settings.AllowRetry and an alternate. If that alternate is a
            // FallbackResolver, Settings.AllowFallback must also be set. Example: the primary
            // returns something other than Active, retry and fallback are allowed, and the
            // FallbackResolver returns Active. The pipeline then switches to it and the kind is
            // recorded as ConnectionState.Fallback.
            if (!resolved && Settings.AllowRetry && alternate != null)
            {
                if (!(alternate is FallbackResolver) || Settings.AllowFallback)
                {
                    // Saves the failed primary attempt before request and kind are overwritten by
                    // the alternate.
                    primaryPipeline = pipeline;
                    primaryRequest = request;
                    primaryKind = kind;
                    kind = alternate.TryResolve(out request);
                    resolved = kind == ConnectionState.Active;
                    if (resolved)
                    {
                        pipeline = alternate;
                        if (alternate is FallbackResolver)
                        {
                            kind = ConnectionState.Fallback;
                        }
                    }
                    else if (alternate is CachedLicenseCheck)
                    {
                        // A CachedLicenseCheck alternate becomes the pipeline even when it did not
                        // resolve, so ReleaseResources can find it later.
                        pipeline = alternate;
                    }
                }
            }
            // The session always receives the last attempt's request and kind. The primary's name
            // is passed only when a retry happened, and is null otherwise.
            State.Initialize(request, kind, primaryPipeline?.Name);
            TraceStep(pipeline, request, kind);
            return resolved;
        }
        finally
        {
            scope.Dispose();
        }
    }

    /// <summary>
    /// Decides whether the parsed command may run. A missing command result, the root command, or a
    /// command accepted by IsCommandOfKind all count as supported.
    /// </summary>
    public virtual bool ShouldInvoke(ActionInvoker context)
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
            var commandResult = context.Invocation.ParseResult?.CommandResult;
            bool supported = commandResult == null
                || commandResult == context.Invocation.ParseResult?.RootCommandResult
                || IsCommandOfKind(commandResult.Command);
            string label = string.Concat(Localizer.Get(""), context.Invocation.ParseResult?.CommandResult?.Command?.Name, Localizer.Get(""));
            // In a normal session, an unsupported command logs an error and is refused.
            if (!IsAborted && !State.IsFaulted)
            {
                if (!supported)
                {
                    host.WriteLogWithFallback(
                        $"{label}{Localizer.Get("")}{CommandItem.Name}: {LinkLauncher.BuildRequestUrl(ActiveScope, NotificationKind.Home, "", "", null, "", Permission.Reference)}", LogLevel.Error);
                }
                return supported;
            }
            // When aborted or faulted, an unsupported command is refused only if isAccepted is
            // explicitly false. Any other value lets every command through.
            if (isAccepted == false)
            {
                if (!supported)
                {
                    ReportRejected(label);
                }
                return supported;
            }
            return true;
        }
        finally
        {
            scope.Dispose();
        }
    }

    protected virtual bool IsCommandOfKind(ICommand command)
    {
        // True only for a registered TypeCommand whose CommandType is assignable to
        // CommandHandlerBase. The result is computed before the trace opens so it can appear in
        // the trace details.
        bool result = command != null
            && CommandBase.Registry.TryGetValue(command, out CommandBase item)
            && item is TypeCommand typed
            && typed.CommandType.IsAssignableTo(typeof(CommandHandlerBase));
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""), null, $"({command?.Name}{Localizer.Get("")}{result})");
        try
        {
            return result;
        }
        finally
        {
            scope.Dispose();
        }
    }

    private void ReportRejected(string label, bool silent = false)
    {
        // Console reporting takes precedence, so when both flags are set only the console message
        // is written.
        if (EnumUtil.HasFlag(State.Reporting, ReportFlags.Console))
        {
            host.WriteLogWithFallback($"{label}{CommandName}{Localizer.Get("")}{State.Description}{Localizer.Get("")}{LinkLauncher.BuildRequestUrl(ActiveScope, NotificationKind.Home, "", "", null, "", Permission.Reference)}",
                LogLevel.Error, true, null, default, null, null);
            return;
        }
        if (EnumUtil.HasFlag(State.Reporting, ReportFlags.Dialog))
        {
            host.WriteLogWithFallback(string.Concat(label, CommandName, Localizer.Get("")), LogLevel.Error, true, null, default, null, null);
        }
    }

    private void ReportResult()
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
            // Makes sure the acceptance state exists before reporting on it.
            if (!isAccepted.HasValue)
            {
                EvaluateState();
            }
            bool requestExit = true;
            // Console mode prints the full message and always exits. Dialog mode asks Yes/No and
            // exits unless the answer is No. With neither flag the process keeps running.
            if (EnumUtil.HasFlag(State.Reporting, ReportFlags.Console))
            {
                host.WriteLogWithFallback(State.FullMessage, LogLevel.Information, true, Localizer.Get(""), default, null, null);
            }
            else if (EnumUtil.HasFlag(State.Reporting, ReportFlags.Dialog))
            {
                var request = new ValidationMessage(
                    string.Concat(CommandItem.Name, Localizer.Get(""), CommandItem.Name, Localizer.Get("")),
                    DialogKind.Question,
                    DialogIcon.YesNo,
                    string.Concat(CommandItem.Name, Localizer.Get("")),
                    null);
                // The Notice passed here carries DialogOutcome.Yes.
                if (host.ShowDialog(request, null, new Notice(DialogOutcome.Yes), BindingOptions.Required) == DialogOutcome.No)
                {
                    requestExit = false;
                }
            }
            else
            {
                requestExit = false;
            }
            if (requestExit)
            {
                host.RequestExit(ResultCode2.Zero, ExportMode.Immediate);
            }
        }
        finally
        {
            scope.Dispose();
        }
    }

    private void PrepareOutput()
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
        }
        finally
        {
            scope.Dispose();
        }
    }

    private void StartTimer()
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
            // Timeout is in seconds and goes to the session timer created in CreateHost.
            int seconds = CommandItem.Timeout;
            Output.SetDuration(seconds, SharedContext);
        }
        finally
        {
            scope.Dispose();
        }
    }

    protected internal virtual void OnBeforeStart(Progress e)
    {
    }

    protected internal virtual void OnSessionEnded(Progress e, TimeSpan elapsed)
    {
        // The link is posted to the UI dispatcher, and the exit request is issued right after the
        // post rather than after the link opens.
        UiDispatcher.Post(() => LinkLauncher.OpenKind(NotificationKind.Purchase, "", "", null, "", null, Permission.External), false);
        host.RequestExit(ResultCode2.Zero, ExportMode.Immediate);
    }

    /// <summary>
    /// Runs output setup, then reporting, then the timer. ReportResult can request an exit before
    /// StartTimer runs.
    /// </summary>
    protected virtual void PrepareExecution()
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
            PrepareOutput();
            ReportResult();
            StartTimer();
        }
        finally
        {
            scope.Dispose();
        }
    }

    protected virtual void TraceStep(ResolverBase resolver, Subscription request, ConnectionState kind)
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""), "-", $"({kind})");
        try
        {
        }
        finally
        {
            scope.Dispose();
        }
    }

    protected virtual void TraceTransition(Subscription request)
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""), "-");
        try
        {
        }
        finally
        {
            scope.Dispose();
        }
    }

    /// <summary>
    /// Base version passes the phase through unchanged.
    /// </summary>
    public virtual StartPhase OnFinalize(StepResult request, StartPhase status)
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
            return status;
        }
        finally
        {
            scope.Dispose();
        }
    }

    /// <summary>
    /// Each check that fails returns early and skips every later step, including AfterRun;
    /// BeforeRun always runs.
    /// </summary>
    public virtual void RunValidatedStartup()
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
            BeforeRun();
            if (!CheckActivation())
            {
                return;
            }
            // Exit-on-failure is the inverse of Settings.AllowFallback, so when fallback is
            // allowed a refused request just returns without exiting.
            if (!AcceptRequest(!Settings.AllowFallback))
            {
                return;
            }
            TraceTransition(State.Connection);
            PrepareExecution();
            CompleteRun();
            AfterRun();
        }
        finally
        {
            scope.Dispose();
        }
    }

    protected virtual void BeforeRun()
    {
    }

    protected virtual void AfterRun()
    {
    }

    /// <summary>
    /// Disposes the session timer if both the session and the timer exist. It then warns about
    /// updates unless the Forced flag is set, and blocks the calling thread for two seconds.
    /// </summary>
    public virtual void OnShutdown(Options kind, CancelEventArgs e = null)
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
            state?.Limits?.Dispose();
            if (!EnumUtil.HasFlag(kind, Options.Forced))
            {
                WarnIfOutdated(null);
            }
            Thread.Sleep(2000);
        }
        finally
        {
            scope.Dispose();
        }
    }

    protected virtual void WarnIfOutdated(string message = null)
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
            // Days counts only whole days: an elapsed time of 21 days and 23 hours does not warn,
            // while 22 days does.
            if (State.OperatingSystem == Spacer.None && State.HasUpdate && State.ElapsedTime.Days > 21)
            {
                LinkLauncher.OpenKind(NotificationKind.Update, "", "", message, "", null, Permission.Reference);
            }
        }
        finally
        {
            scope.Dispose();
        }
    }

    private bool AcceptRequest(bool exitOnFailure = true)
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
            // An aborted or faulted session is always accepted. If a retry replaced the primary
            // pipeline, that primary is still told about its own result, and the value it returns
            // is ignored.
            if (IsAborted || State.IsFaulted)
            {
                if (primaryPipeline != null)
                {
                    primaryPipeline.Accepts(primaryKind, true);
                }
                return true;
            }
            // A refusal returns false and, when asked to, exits with ResultCode2.Four.
            if (!Pipeline.Accepts(State.Reason, false))
            {
                if (exitOnFailure)
                {
                    host.RequestExit(ResultCode2.Four, ExportMode.Immediate);
                }
                return false;
            }
            return true;
        }
        finally
        {
            scope.Dispose();
        }
    }

    public void ReleaseResources()
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
            // Only a CachedLicenseCheck pipeline needs to report and notify; other pipeline types
            // do nothing here.
            if (Pipeline is CachedLicenseCheck resolver)
            {
                resolver.ReportAndNotify();
            }
        }
        finally
        {
            scope.Dispose();
        }
    }

    public bool IsReady()
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
            return true;
        }
        finally
        {
            scope.Dispose();
        }
    }

    private bool CheckActivation()
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
            // A Supported phase skips the gate check. Otherwise Resolver must already be set by
            // SetupActivation, and a gate that is not ready exits with ResultCode2.Five.
            if (State.Phase == Result3.Supported)
            {
                return true;
            }
            if (!Resolver.IsReady())
            {
                host.RequestExit(ResultCode2.Five, ExportMode.Immediate);
                return false;
            }
            return true;
        }
        finally
        {
            scope.Dispose();
        }
    }

    private void CompleteRun()
    {
        RefCursor scope = BeginTrace(Localizer.Get(""), Localizer.Get(""));
        try
        {
        }
        finally
        {
            scope.Dispose();
        }
    }

    protected internal virtual void HandleRequest<T>(FeatureRef<T> request, Priority4 mode, CardData options = default)
    {
    }

    /// <summary>
    /// The base feature and option hooks approve every request with DialogOutcome.Ok.
    /// </summary>
    protected internal virtual TaggedValue2<object> RequestFeature(FeatureRef<bool> request, Priority4 mode, CardData options = default)
    {
        return TaggedValue2<object>.FromKind(DialogOutcome.Ok);
    }

    protected internal virtual TaggedValue2<object> RequestFeature(ValueEntryBase query, Priority4 mode, CardData options = default)
    {
        return TaggedValue2<object>.FromKind(DialogOutcome.Ok);
    }

    protected virtual TaggedValue2<object> ShowOptions(CardData options)
    {
        return TaggedValue2<object>.FromKind(DialogOutcome.Ok);
    }

    /// <summary>
    /// The fallback part of the text appears only when Settings.AllowFallback is set. With an
    /// active host, it returns the dialog's outcome; otherwise it logs at Critical level and
    /// returns DialogOutcome.None.
    /// </summary>
    public virtual TaggedValue2<object> ReportUnavailable()
    {
        string caption = Localizer.Get("");
        string message = $"{Localizer.Get("")}{CommandName}{(Settings.AllowFallback ? Localizer.Get("") : "")}{Localizer.Get("")}{Localizer.Get("")}!";
        if (host.IsHostActive2)
        {
            return TaggedValue2<object>.FromKind(host.ShowDialog(new ValidationMessage(message, caption, DialogKind.Error, DialogIcon.Error, null), null, default, BindingOptions.Required | BindingOptions.CenterScreen));
        }
        host.WriteLogWithFallback(message, LogLevel.Critical, true, caption, default, null, null);
        return TaggedValue2<object>.FromKind(DialogOutcome.None);
    }

    /// <summary>
    /// Same flow as ReportUnavailable: a dialog when the host is active, otherwise a Critical log
    /// line with a None result.
    /// </summary>
    public virtual TaggedValue2<object> ReportUnsupported()
    {
        string caption = Localizer.Get("");
        string message = $"{Localizer.Get("")}{CommandName}{(Settings.AllowFallback ? Localizer.Get("") : "")}{Localizer.Get("")}{Localizer.Get("")}!";
        if (host.IsHostActive2)
        {
            return TaggedValue2<object>.FromKind(host.ShowDialog(new ValidationMessage(message, caption, DialogKind.Error, DialogIcon.Error, null), null, default, BindingOptions.Required | BindingOptions.CenterScreen));
        }
        host.WriteLogWithFallback(message, LogLevel.Critical, true, caption, default, null, null);
        return TaggedValue2<object>.FromKind(DialogOutcome.None);
    }

    /// <summary>
    /// Returns the scope object that callers must dispose to close the trace. A null prefix adds
    /// nothing after the localized leading text, because string.Concat treats null as empty.
    /// </summary>
    public static RefCursor BeginTrace(string category = "AppFramework", string member = null, string prefix = null, string details = null,
        bool enabled = true, ConsoleColor? background = default, ConsoleColor? foreground = default)
    {
        return AppLogger.EnterLogScope(category, member, string.Concat(Localizer.Get(""), prefix), details, enabled, background, foreground);
    }
}
