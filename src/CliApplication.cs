using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.CommandLine;
using System.ComponentModel;
using System.Reflection;
using System.Threading;

public abstract partial class CliApplication
{
    private static CliApplication instance;

    private readonly ApplicationBase host;
    private readonly RunOptions settings;
    private ResolverHost state;
    private CommandScope activeScope;
    private PlainService cache;
    private ActivationGate activationGate;
    private ResolverBase pipeline;
    private ResolverBase primaryPipeline;
    private ActionRequest primaryRequest;
    private MessageKind primaryKind;
    private bool? isAccepted;
    private ProgressSpinner progress;

    /// <summary>
    /// 返回上一个实例化的应用
    /// </summary>
    public static CliApplication Instance => instance;

    protected CliApplication(RunOptions settings, ApplicationBase host = null)
    {
        instance = this;
        this.settings = settings;
        this.host = host ?? ApplicationBase.Instance;
    }

    protected IRootHolder Host => (IRootHolder)host;

    public RunOptions Settings => settings;

    public ParseConfig ParseSettings => Settings.ParseConfig;

    public RunFlags2 Flags => Settings.Flags;

    public CommandScope DefaultScope => ParseSettings.DefaultScope;

    public ResultMode Mode => ParseSettings.Mode;

    public bool IsDebugEnabled => EnumUtil.HasFlag(Flags, RunFlags2.Debug);

    public bool IsVerbose => EnumUtil.HasFlag(Flags, RunFlags2.Verbose);

    public bool IsDryRun => EnumUtil.HasFlag(Flags, RunFlags2.DryRun);

    public bool IsHelpRequested => EnumUtil.HasFlag(Flags, RunFlags2.Help);

    public virtual VersionedItem CurrentCommand => CommandItem;

    public string CommandName => CommandItem.Key;

    public string DisplayText => ActionRunner.GetText(this, DescriptionKind.Display, null, null);

    public string CommandSignature => string.Concat(CommandItem.Usage, State.HasNoArguments ? "" : string.Concat(" ", State.ArgumentsText));

    public string ParentPath
    {
        get
        {
            if (!CommandItem.HasEntries)
            {
                return "";
            }
            return string.Concat(Localizer.Get(""), CommandItem.EntriesText);
        }
    }

    public ResolverHost State => state;

    protected virtual CommandScope ResolveDefaultScope() => DefaultScope;

    public CommandScope ActiveScope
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

    public bool IsPreviewMode => State.Mode == ResultMode.Preview;

    public bool IsForcedMode => State.Mode == ResultMode.Forced;

    public string OutputPath => State.OutputPath;

    public bool IsAborted => State.IsAborted;

    public bool IsFaulted => State.IsFaulted;

    public virtual string Prefix => "";

    public PlainService Cache => cache ?? (cache = new PlainService());

    public ActivationGate Resolver => activationGate;

    protected virtual ActivationGate CreateResolver()
    {
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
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

    protected ResolverBase CreatePipeline(out ResolverBase alternate)
    {
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
        try
        {
            ResolverBase created = new AlternateStep();
            alternate = new FallbackResolver();
            return created;
        }
        finally
        {
            scope.Dispose();
        }
    }

    public CountdownTimer Output => state.Timer;

    public virtual void ConfigureSettings(Dictionary<string, (PropertyInfo propertyInfo, OptionAttribute CmdProps)> cmdlineOptAndMethods)
    {
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""), "-");
        try
        {
        }
        finally
        {
            scope.Dispose();
        }
    }

    public virtual void OnRootCommandCreated(RootCommand root)
    {
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
        try
        {
            var hiddenOptions = new[] { Localizer.Get(""), Localizer.Get(""), Localizer.Get("") };
            foreach (var opt in hiddenOptions)
            {
                Option option = OptionBuilder.Find(root, opt);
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

    public virtual void OnLoadLoggerConfiguration(ILoggingBuilder logging)
    {
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""), "-");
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
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""), "-");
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
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
        try
        {
            services.AddSingleton<AppService, ErrorReporter>(sp => Reporter);
        }
        finally
        {
            scope.Dispose();
        }
    }

    public StartStatus Initialize(StartArgs args)
    {
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
        try
        {
            CreateHost();
            InitializeComponents();
            return StartStatus.Started;
        }
        finally
        {
            scope.Dispose();
        }
    }

    private void InitializeComponents()
    {
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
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
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
        try
        {
            if (runContext == null)
            {
                runContext = CreateRunContext();
            }
            state = new ResolverHost(RunInfo, runContext, null, new CountdownTimer(0));
        }
        finally
        {
            scope.Dispose();
        }
    }

    private void LoadConfiguration()
    {
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""), "-");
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
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
        try
        {
            activationGate = Host.IsEmbedded || State.Mode == ResultMode.None || State.Mode == ResultMode.Free
                ? ActivationGate.Default
                : CreateResolver();
            activationGate.Validate();
        }
        finally
        {
            scope.Dispose();
        }
    }

    private bool SetupPipeline()
    {
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
        try
        {
            pipeline = CreatePipeline(out ResolverBase alternate);
            MessageKind kind = pipeline.TryResolve(out ActionRequest request);
            bool resolved = kind == MessageKind.Resolved;
            if (!resolved && Settings.TryAlternate && alternate != null)
            {
                if (!(alternate is FallbackResolver) || Settings.AllowFallback)
                {
                    primaryPipeline = pipeline;
                    primaryRequest = request;
                    primaryKind = kind;
                    kind = alternate.TryResolve(out request);
                    resolved = kind == MessageKind.Resolved;
                    if (resolved)
                    {
                        pipeline = alternate;
                        if (alternate is FallbackResolver)
                        {
                            kind = MessageKind.Fallback;
                        }
                    }
                    else if (alternate is AsyncResolver)
                    {
                        pipeline = alternate;
                    }
                }
            }
            State.Apply(request, kind, primaryPipeline?.Name);
            TextUtil.Configure(Host.TextOptions);
            TraceStep(pipeline, request, kind);
            return resolved;
        }
        finally
        {
            scope.Dispose();
        }
    }

    public virtual bool CanContinue(RequestContext context)
    {
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
        try
        {
            var commandResult = context.Invocation.ParseResult?.CommandResult;
            bool supported = commandResult == null
                || commandResult == context.Invocation.ParseResult?.RootCommandResult
                || IsCommandOfKind(commandResult.Command);
            string label = string.Concat(Localizer.Get(""), context.Invocation.ParseResult?.CommandResult?.Command?.Name, Localizer.Get(""));
            if (!State.IsAborted && !State.IsFaulted)
            {
                if (!supported)
                {
                    host.LogInterpolated(LogLevel.Error,
                        $"{label}{Localizer.Get("")}{CommandItem.Key}: {ActionRunner.Format(ActiveScope, ActionKind.Name, "", "", null, "", ActionPriority.Inline)}");
                }
                return supported;
            }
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
        bool result = command != null
            && CommandBase.Registry.TryGetValue(command, out CommandBase item)
            && item is TypeCommand typed
            && typed.CommandType.IsAssignableTo(typeof(ReportBase));
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""), null, $"({command?.Name}{Localizer.Get("")}{result})");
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
        if (EnumUtil.HasFlag(State.Reporting, ReportFlags.Console))
        {
            host.Log($"{label}{CommandName}{Localizer.Get("")}{State.ArgumentsText}{Localizer.Get("")}{ActionRunner.Format(ActiveScope, ActionKind.Details, "", "", null, "", ActionPriority.Inline)}",
                LogLevel.Error, true, null, default, null, null);
            return;
        }
        if (EnumUtil.HasFlag(State.Reporting, ReportFlags.Dialog))
        {
            host.Log(string.Concat(label, CommandName, Localizer.Get("")), LogLevel.Error, true, null, default, null, null);
        }
    }

    private void ReportResult()
    {
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
        try
        {
            if (!isAccepted.HasValue)
            {
                EvaluateState();
            }
            bool requestExit = true;
            if (EnumUtil.HasFlag(State.Reporting, ReportFlags.Console))
            {
                Session session = CommandItem.Metadata.Session;
                ValueHelper.Write(session, new CallOptions { Title = Localizer.Get("") });
            }
            else if (EnumUtil.HasFlag(State.Reporting, ReportFlags.Dialog))
            {
                var request = new DialogRequest(
                    string.Concat(CommandItem.Key, Localizer.Get(""), CommandItem.Key, Localizer.Get("")),
                    ErrorScope.Application,
                    ErrorKind.Question,
                    string.Concat(CommandItem.Key, Localizer.Get("")),
                    null);
                if (host.ShowMessage(request, null, CallSettings.From(CallStatus.Yes), CallFlags.Modal) == CallStatus.No)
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
                host.Activate(ExitCode2.Success, ExitArgs.Immediate);
            }
        }
        finally
        {
            scope.Dispose();
        }
    }

    private void PrepareOutput()
    {
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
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
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
        try
        {
            int seconds = ValueHelper.Read<int>(CommandItem.Metadata.Timeout, null);
            Output.SetDuration(seconds, ((IContextHolder)host).Invoker);
        }
        finally
        {
            scope.Dispose();
        }
    }

    protected internal virtual void OnStarting(ExecutionEvent e)
    {
    }

    protected internal virtual void OnFinished(ExecutionEvent e, TimeSpan elapsed)
    {
        CallResult<object> result = ValueHelper.Query(CommandItem.Metadata.Timeout, CallMode.Silent, default);
        bool showFeedback = result.Value is not (ActionKind.Name or ActionKind.Summary or ActionKind.Details or ActionKind.Review or ActionKind.Confirm);
        if (showFeedback)
        {
            Progress.Run(() => ActionRunner.Run(ActionKind.Feedback, "", "", null, "", null, ActionPriority.Deferred), false);
        }
        host.Activate(ExitCode2.Success, ExitArgs.Immediate);
    }

    protected virtual void PrepareExecution()
    {
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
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

    protected virtual void TraceStep(ResolverBase resolver, ActionRequest request, MessageKind kind)
    {
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""), "-", $"({kind})");
        try
        {
        }
        finally
        {
            scope.Dispose();
        }
    }

    protected virtual void TraceTransition(ActionRequest request)
    {
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""), "-");
        try
        {
        }
        finally
        {
            scope.Dispose();
        }
    }

    public virtual StartStatus OnExecuted(ExecutionRequest request, StartStatus status)
    {
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
        try
        {
            return status;
        }
        finally
        {
            scope.Dispose();
        }
    }

    public virtual void Execute()
    {
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
        try
        {
            BeforeRun();
            if (!CheckActivation())
            {
                return;
            }
            if (!AcceptRequest(!Settings.AllowFallback))
            {
                return;
            }
            TraceTransition(State.Request);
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

    public virtual void Shutdown(ShutdownKind kind, CancelEventArgs e = null)
    {
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
        try
        {
            progress?.Stop();
            if (!(progress?.IsHandled ?? false) && !EnumUtil.HasFlag(kind, ShutdownKind.Silent))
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
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
        try
        {
            if (State.UpdateStatus == default || State.Mode == ResultMode.Standard && !State.IsUpdateDisabled && State.Age.Days > 21)
            {
                ActionRunner.Run(ActionKind.OutdatedNotice, "", "", message, "", null, ActionPriority.Low);
            }
        }
        finally
        {
            scope.Dispose();
        }
    }

    public ProgressSpinner Progress => progress ?? (progress = new ProgressSpinner());

    private bool AcceptRequest(bool exitOnFailure = true)
    {
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
        try
        {
            if (State.IsAborted || State.IsFaulted)
            {
                if (primaryPipeline != null)
                {
                    primaryPipeline.Accepts(primaryKind, true);
                }
                return true;
            }
            if (!Pipeline.Accepts(State.MessageKind, false))
            {
                if (exitOnFailure)
                {
                    host.Activate(ExitCode2.ResolveFailed, ExitArgs.Immediate);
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
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
        try
        {
            if (Pipeline is AsyncResolver resolver)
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
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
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
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
        try
        {
            if (State.IsActivated)
            {
                return true;
            }
            if (!Resolver.EnsureActive())
            {
                host.Activate(ExitCode2.ActivationFailed, ExitArgs.Immediate);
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
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""));
        try
        {
        }
        finally
        {
            scope.Dispose();
        }
    }

    protected internal virtual void HandleRequest<T>(Request<T> request, CallMode mode, CallOptions options = default)
    {
    }

    protected internal virtual CallResult<object> CheckAvailability(Request<bool> request, CallMode mode, CallOptions options = default)
    {
        return CallResult<object>.From(CallStatus.Ok);
    }

    protected internal virtual CallResult<object> CheckAvailability(Query query, CallMode mode, CallOptions options = default)
    {
        return CallResult<object>.From(CallStatus.Ok);
    }

    public virtual CallResult<object> QueryStatus(CallOptions options)
    {
        return CallResult<object>.From(CallStatus.Ok);
    }

    public virtual CallResult<object> ReportUnavailable()
    {
        string caption = Localizer.Get("");
        string message = $"{Localizer.Get("")}{CommandName}{(Settings.AllowFallback ? Localizer.Get("") : "")}{Localizer.Get("")}{Localizer.Get("")}!";
        if (host.HasActiveState)
        {
            return CallResult<object>.From(host.ShowMessage(new DialogRequest(message, caption, ErrorKind.Error, ErrorScope.Application, null), null, default, CallFlags.Modal | CallFlags.Topmost));
        }
        host.Log(message, LogLevel.Critical, true, caption, default, null, null);
        return CallResult<object>.From(CallStatus.None);
    }

    public virtual CallResult<object> ReportUnsupported()
    {
        string caption = Localizer.Get("");
        string message = $"{Localizer.Get("")}{CommandName}{(Settings.AllowFallback ? Localizer.Get("") : "")}{Localizer.Get("")}{Localizer.Get("")}!";
        if (host.HasActiveState)
        {
            return CallResult<object>.From(host.ShowMessage(new DialogRequest(message, caption, ErrorKind.Error, ErrorScope.Application, null), null, default, CallFlags.Modal | CallFlags.Topmost));
        }
        host.Log(message, LogLevel.Critical, true, caption, default, null, null);
        return CallResult<object>.From(CallStatus.None);
    }

    public static ProgressToken BeginScope(string category = "AppFramework", string member = null, string prefix = null, string details = null,
        bool enabled = true, ConsoleColor? background = default, ConsoleColor? foreground = default)
    {
        return TraceFactory.CreateScope(category, member, string.Concat(Localizer.Get(""), prefix), details, enabled, background, foreground);
    }
}
