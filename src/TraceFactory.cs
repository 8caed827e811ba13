/*
 * Hosts an application built on System.CommandLine and Microsoft.Extensions, and runs it through a
 * fixed lifecycle. RunCore calls OnStarting, then InitializeRuntime, then Shutdown.
 * InitializeRuntime builds the root command and parses the arguments; its callback binds parsed
 * values onto this object, then builds the host environment, attaches a console, and creates
 * configuration and logging. Command invocation comes back through the IAppCommandHost members.
 * They check for other running instances and for unmatched tokens, run the handler in a repeatable
 * loop, and then call the stop and start hooks. Many properties read the raw command line until
 * binding has happened and the bound fields afterwards. RunState flags, changed under a lock,
 * record each lifecycle phase.
 */
using System;
using System.Collections.Generic;
using System.CommandLine;
using System.CommandLine.Binding;
using System.CommandLine.Hosting;
using System.CommandLine.Invocation;
using System.CommandLine.Parsing;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders.Physical;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Logging.EventLog;
using Microsoft.Extensions.Logging.EventSource;
using ZLogger;
using ZLogger.Formatters;
using ZLogger.Providers;

/// <summary>
/// The ILogger members all forward to the static s_logger, so anything logged through an instance
/// before InitializeLogging has run goes to NullLogger and is dropped.
/// </summary>
public abstract class TraceFactory : IAppCommandHost, ILogger
{
    /// <summary>
    /// Assigned in the constructor, so the most recently constructed host wins. Lambdas registered
    /// later (temp directory provider, logging predicates, event log filter) read it when they run,
    /// not when they are registered.
    /// </summary>
    private static TraceFactory s_instance;
    /// <summary>
    /// Starts as an empty array so Arguments is never null, even before any host is constructed.
    /// </summary>
    private static string[] s_arguments = Array.Empty<string>();
    /// <summary>
    /// Captured once when the type is initialized; UpdateSettings writes this same value into the
    /// user settings.
    /// </summary>
    private static readonly DateConverter s_startTime = DateConverter.Now;
    private static DirectoryNode s_workDirectory = DirectoryNode.Empty;
    /// <summary>
    /// Stays NullLogger until InitializeLogging replaces it with a logger from the built factory.
    /// </summary>
    private static ILogger s_logger = NullLogger.Instance;
    private static LoggerHub s_loggerHub = LoggerHub.Empty;
    /// <summary>
    /// Handed by reference to every scope token that CreateScope and CreateProfilingScope return,
    /// so all scopes on all threads share this one counter.
    /// </summary>
    private static int s_scopeDepth;

    /// <summary>
    /// Guards only the RunState setter, so a flag read-modify-write such as RunState |= x is
    /// serialized only in its write half.
    /// </summary>
    private readonly Lock _stateLock = new Lock();
    /// <summary>
    /// Initialized from DefaultLogMode at construction time. AttachConsole may later raise Hidden
    /// to Console once a console becomes available.
    /// </summary>
    private OutputMode _logOverrideMode = DefaultLogMode;
    private AppHostEnvironment _hostEnvironment;
    private WindowMode _windowMode;
    private AppHostOptions _options;
    private ServiceCollection _services;
    private TelemetryService _telemetry;
    private ShutdownKind _runState;
    private AppRootCommand _command;
    private RootCommand _rootCommand;
    private InvocationContext _invocationContext;
    private ParseResult _parseResult;
    private bool _isBound;
    private IReadOnlyList<string> _unmatchedTokens;
    private ConfigurationManager _configuration;
    private string _useConsole;
    private bool? _useConsoleSpecified;
    /// <summary>
    /// Set on the first AttachConsole call, so the automatic, argument-driven attach is attempted
    /// at most once. Later calls need an explicit request.
    /// </summary>
    private bool _consoleChecked;
    /// <summary>
    /// Holds the process id used by the successful console redirect, or null when no redirect
    /// succeeded. Shutdown pauses for Enter only when this is 0.
    /// </summary>
    private int? _consoleProcessId;
    private DirectoryNode _appDataDirectory;
    private DirectoryNode _contentDirectory;
    private DirectoryNode _logDirectory;
    /// <summary>
    /// Written by ResolveDirectory when the raw command line supplies a value before binding. After
    /// binding it is read back as the base path.
    /// </summary>
    private string _logDirOverride;
    private DirectoryNode _tempDirectory;
    private string _tempDirOverride;
    private DirectoryNode _userDataDirectory;
    private string _userDataOverride;
    private DirectoryNode _roamingDirectory;
    private string _roamingOverride;
    private DirectoryNode _machineDirectory;
    private string _machineOverride;
    private PhysicalFileInfo _executable;
    private LabeledItem _appInfo;
    private Version _appVersion;
    /// <summary>
    /// Null until CheckSingleInstance runs with single-instance handling enabled; then true only if
    /// this process owns the lock.
    /// </summary>
    private bool? _instanceCheck;
    private ILoggerFactory _loggerFactory;
    private LogLevel? _logLevelOverride;
    private string _logOverride;
    private OutputMode? _runMode;
    private bool _safeMode;
    /// <summary>
    /// Caches the raw-argument scan for SafeMode so the scan runs at most once before binding.
    /// </summary>
    private bool? _safeModeArg;
    private bool _silentMode;
    private bool _portableMode;
    private bool? _portableModeArg;
    private bool _singleInstanceMode;
    private bool? _singleInstanceModeArg;
    private bool _headlessMode;
    private SingleInstanceLock _instanceLock;
    private AppSettings _settings;

    public static TraceFactory Instance
    {
        get { return s_instance; }
    }
    public static string[] Arguments
    {
        get { return s_arguments; }
    }

    /// <summary>
    /// Must run before anything else on the host. It names the current thread, publishes the
    /// instance and arguments statically, and stores the options last. Members that read
    /// HostOptions therefore cannot be used from inside this constructor.
    /// </summary>
    protected TraceFactory(string[] args, AppHostOptions options, WindowMode windowMode = default)
    {
        Thread.CurrentThread.Name = "Main Thread";
        using var scope = CreateScope("", "");

        // The Initializing flag stays set until InvokeAsync clears it, whichever path that method
        // takes.
        RunState |= ShutdownKind.Initializing;
        s_instance = this;
        s_arguments = args;
        _windowMode = windowMode;
        // Options are dereferenced here, so passing null options throws at construction.
        if (options.EnableTelemetry)
        {
            var telemetry = new LocalTelemetryService();
            TelemetryService.Current = telemetry;
            _telemetry = telemetry;
        }
        _options = options;
    }
    public virtual AppHostOptions HostOptions
    {
        get { return _options; }
    }

    public TelemetryService Telemetry
    {
        // When telemetry was not enabled in the constructor, the first read falls back to
        // TelemetryService.Current and caches whatever that returns, including null.
        get { return _telemetry ?? (_telemetry = TelemetryService.Current); }
    }

    /// <summary>
    /// Shutdown runs only after InitializeRuntime returns; an exception escaping InitializeRuntime
    /// skips Shutdown and with it the release of the instance lock.
    /// </summary>
    protected virtual void RunCore()
    {
        using var scope = CreateScope("", "");
        OnStarting();
        InitializeRuntime();
        Shutdown();
    }

    /// <summary>
    /// The temp directory provider is registered first so that DirectoryNode root lookups made
    /// during the rest of startup resolve through this host.
    /// </summary>
    protected void InitializeRuntime()
    {
        using var scope = CreateScope("", "");
        RegisterTempDirectoryProvider();
        // Sets the default cultures for threads created after this point; the calling thread's
        // current culture is not changed here.
        ApplyCultures(HostOptions.PrimaryCulture, HostOptions.UICulture);

        if (!HostOptions.DisableUnhandledExceptionHandler)
        {
            // CLR exceptions are passed on as UnhandledExceptionInfo with the terminating flag
            // copied. Other thrown objects are logged as a warning. In that case, a terminating
            // runtime gets only the exit code, because the process is ending anyway, and a
            // non-terminating one is ended with InternalError.
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                using var handlerScope = CreateScope("", "");
                if (e.ExceptionObject is Exception exception)
                {
                    OnUnhandledException(sender, new UnhandledExceptionInfo(exception)
                    {
                        IsTerminating = e.IsTerminating,
                    });
                    return;
                }
                LogWarning(nameof(AppDomain.CurrentDomain.UnhandledException) + " contained a non-CLR exception. Ignoring...");
                if (e.IsTerminating)
                {
                    Environment.ExitCode = ExitCode2.ToInt(ExitCode2.InternalError);
                    return;
                }
                Exit(ExitCode2.InternalError);
            };
        }

        // The validation setting combines None, the configured CommandLine.Validation and the
        // Default flags through EnumUtil.Merge before the command is built.
        Command = new AppRootCommand(this, EnumUtil.Merge(CommandValidation.None, HostOptions.CommandLine.Validation, CommandValidation.Default));
        // Inside the callback the order matters. Binding comes first so that bound options, such
        // as portable mode and directory overrides, are in place before the host environment reads
        // ContentDirectory, before the console is attached and before configuration and logging
        // are built.
        Command.ParseAndRun(s_arguments, parseResult =>
        {
            using var runScope = CreateScope("", "");
            BindParseResult(parseResult);
            _hostEnvironment = CreateHostEnvironment();
            AttachConsole(null);
            StartHost();
        });
    }

    /// <summary>
    /// If AppSettings reports pending load options, OnExitRequested is called with that scope
    /// before any configuration is built. Logging is created from the finished configuration, and
    /// only then does the OnHostConfigured hook run.
    /// </summary>
    private void StartHost()
    {
        using var scope = CreateScope("", "");
        if (AppSettings.TryGetLoadOptions(out SettingsScope pending))
        {
            OnExitRequested(pending);
        }
        _configuration = CreateConfiguration();
        InitializeLogging(_configuration);
        OnHostConfigured();
    }

    protected virtual void OnHostConfigured()
    {
        using var scope = CreateScope("", "", "-");
    }

    /// <summary>
    /// The environment name defaults to Production. The application name is ProductName, or else
    /// the entry assembly's name, or else empty. The content root file provider excludes sensitive
    /// files through ExclusionFilters.Sensitive.
    /// </summary>
    private AppHostEnvironment CreateHostEnvironment()
    {
        using var scope = CreateScope("", "");
        DirectoryNode content = ContentDirectory;
        var environment = new AppHostEnvironment();
        environment.EnvironmentName = HostOptions.EnvironmentName ?? Environments.Production;
        environment.ContentRootPath = content.FullPath;
        environment.ApplicationName = TextUtil.FirstNonEmpty(ProductName, Assembly.GetEntryAssembly()?.GetName().Name) ?? "";
        environment.ContentRootFileProvider = content.CreatePhysicalFileProvider(ExclusionFilters.Sensitive);
        return environment;
    }

    /// <summary>
    /// True once the Exiting flag is set, either by MarkExiting or by OnStopping called without
    /// cancel arguments.
    /// </summary>
    public bool IsExiting
    {
        get { return (RunState & ShutdownKind.Exiting) != 0; }
    }

    /// <summary>
    /// Write-only: true adds the Stopping flag and false removes it; the Exiting flag is never
    /// touched here.
    /// </summary>
    public bool CancelRequested
    {
        set
        {
            if (value)
            {
                RunState |= ShutdownKind.Stopping;
                return;
            }
            RunState &= ~ShutdownKind.Stopping;
        }
    }

    public virtual void MarkExiting()
    {
        RunState |= ShutdownKind.Stopping | ShutdownKind.Exiting;
    }

    /// <summary>
    /// The setter asks EnumUtil.Diff for the removed and added flags. When something changed, it
    /// opens and immediately disposes a scope whose suffix records the change. For example, going
    /// from Initializing to Initializing|Invoked gives "+[Invoked]"; removing Initializing while
    /// adding Executing gives "+[Executing] -[Initializing]". An unchanged value is still assigned,
    /// but it produces no scope.
    /// </summary>
    public ShutdownKind RunState
    {
        get { return _runState; }
        protected set
        {
            lock (_stateLock)
            {
                if (EnumUtil.Diff(_runState, value, out ShutdownKind removed, out ShutdownKind added) > 0)
                {
                    string change;
                    if (removed <= 0)
                    {
                        change = $"+[{added}]";
                    }
                    else
                    {
                        change = $"{(added > 0 ? $"+[{added}] " : "")}-[{removed}]";
                    }
                    using (CreateScope("", "", null, string.Concat("", change)))
                    {
                    }
                }
                _runState = value;
            }
        }
    }

    /// <summary>
    /// Public way to add flags, since the RunState setter is protected.
    /// </summary>
    public void AddRunState(ShutdownKind state)
    {
        RunState |= state;
    }

    protected virtual void OnStarting()
    {
        using var scope = CreateScope("", "");
    }

    protected virtual void ApplyCultures(Locale primaryCulture, Locale uiCulture)
    {
        using var scope = CreateScope("", "");
        CultureInfo.DefaultThreadCurrentCulture = Locale.ToCulture(primaryCulture);
        CultureInfo.DefaultThreadCurrentUICulture = Locale.ToCulture(uiCulture);
    }

    /// <summary>
    /// The provider lambda resolves Instance each time it is called, so it uses whichever host was
    /// constructed last and the TempDirectory cached on that host.
    /// </summary>
    private void RegisterTempDirectoryProvider()
    {
        DirectoryNode.RootDirectoryProvider = () => Instance.TempDirectory.FullPath;
    }

    /// <summary>
    /// Returning false skips ConfigureServices, and InvokeAsync then takes its early stop path
    /// without running the handler.
    /// </summary>
    protected virtual bool ShouldRunCommand(StartArgs args)
    {
        using var scope = CreateScope("", "", "-");
        return true;
    }

    /// <summary>
    /// Receives the shared collection through Interlocked.Exchange, which also clears _services. A
    /// later PrepareInvocation or InitializeLogging call therefore starts a fresh collection.
    /// </summary>
    protected virtual void ConfigureServices(StartArgs args, IServiceCollection services)
    {
        using var scope = CreateScope("", "", "-");
    }

    /// <summary>
    /// With cancel arguments (a cancelable RequestExit) only Stopping is added, so an override can
    /// set Cancel to veto the exit. Without arguments, Exiting is added.
    /// </summary>
    protected virtual void OnStopping(CancelEventArgs args = null)
    {
        using var scope = CreateScope("", "");
        RunState |= args != null ? ShutdownKind.Stopping : ShutdownKind.Exiting;
    }

    /// <summary>
    /// Called at the end of both InvokeAsync paths and by RequestExit. It marks the host as exiting
    /// before persisting settings, so IsExiting is already true while UpdateSettings runs.
    /// </summary>
    protected virtual void OnStarted()
    {
        using var scope = CreateScope("", "");
        MarkExiting();
        UpdateSettings();
    }

    /// <summary>
    /// TempDirKind is overwritten with the start time on every call. LogDirKind is set only while
    /// it still equals DateConverter.MinValue, so its first stamped value is kept. Any exception
    /// from ValidateAll is caught and discarded, so validation never stops the stop sequence.
    /// </summary>
    protected virtual void UpdateSettings()
    {
        using var scope = CreateScope("", "");
        HostSettings.User.TempDirKind = s_startTime;
        if (DateConverter.AreEqual(HostSettings.User.LogDirKind, DateConverter.MinValue))
        {
            HostSettings.User.LogDirKind = s_startTime;
        }
        if (HostOptions.Settings.ValidateOnStop)
        {
            try
            {
                HostSettings.ValidateAll();
                return;
            }
            catch
            {
                return;
            }
        }
    }

    /// <summary>
    /// Clears Invoked first. Unless SilentMode is set, it pauses for Enter only when the console
    /// redirect used process id 0 and a console window exists. The instance lock is then released
    /// before OnShutdown runs.
    /// </summary>
    private void Shutdown()
    {
        using var scope = CreateScope("", "");
        RunState &= ~ShutdownKind.Invoked;
        if (!SilentMode)
        {
            if (_consoleProcessId == 0 && ConsoleHelper.HasConsoleWindow)
            {
                System.Console.WriteLine("");
                System.Console.ReadLine();
            }
        }
        DisposeResources();
        OnShutdown();
    }

    private void DisposeResources()
    {
        using var scope = CreateScope("", "");
        // The lock is null when CheckSingleInstance never acquired one, hence the null-conditional
        // call.
        _instanceLock?.Dispose();
        OnDisposing();
    }

    protected virtual void OnDisposing()
    {
        using var scope = CreateScope("", "", "-");
    }

    protected virtual void OnShutdown()
    {
        using var scope = CreateScope("", "", "-");
    }

    public AppRootCommand Command
    {
        get { return _command; }
        private set { _command = value; }
    }

    private RootCommand CurrentRootCommand
    {
        set { _rootCommand = value; }
    }

    private InvocationContext CurrentInvocationContext
    {
        set { _invocationContext = value; }
    }

    public ParseResult ParseResult
    {
        get { return _parseResult; }
        private set { _parseResult = value; }
    }

    /// <summary>
    /// Returns the host itself. Binding and option discovery use its runtime type, so option and
    /// argument properties declared on a derived class are included.
    /// </summary>
    protected object CommandTarget
    {
        get { return this; }
    }

    string IAppCommandHost.DisplayName
    {
        get { return AppInfo?.Label ?? ""; }
    }

    IConsole IAppCommandHost.Console
    {
        get { return Console; }
    }

    /// <summary>
    /// The base host supplies no console, so the BindingContext created in BindParseResult gets
    /// null unless a derived class overrides this.
    /// </summary>
    protected virtual IConsole Console
    {
        get { return null; }
    }

    public IReadOnlyList<string> UnmatchedTokens
    {
        get { return _unmatchedTokens; }
        private set { _unmatchedTokens = value; }
    }

    /// <summary>
    /// Binds option values onto this object only when the parse produced a root command result.
    /// Only that case sets _isBound, which switches the mode and directory properties from raw
    /// scanning to bound fields.
    /// </summary>
    private void BindParseResult(ParseResult parseResult)
    {
        using var scope = CreateScope("", "");
        ParseResult = parseResult;
        if (parseResult.RootCommandResult != null)
        {
            var binder = new ModelBinder(CommandTarget.GetType());
            var bindingContext = new BindingContext(parseResult, Console);
            binder.UpdateInstance(CommandTarget, bindingContext);
            _isBound = true;
        }
        // Stored as an array; InvokeAsync later casts UnmatchedTokens to string[] and depends on
        // this.
        UnmatchedTokens = parseResult.UnmatchedTokens.ToArray();
        OnParsed(parseResult);
    }

    protected virtual void OnParsed(ParseResult parseResult)
    {
        using var scope = CreateScope("", "", "-");
    }

    /// <summary>
    /// The invocation objects are registered as singletons. InvocationResult and ParseResult are
    /// registered as transient factories, so each resolution reads the value the context holds at
    /// that moment. Invoked is set before control passes down the pipeline.
    /// </summary>
    Task IAppCommandHost.PrepareInvocation(InvocationContext context, Func<InvocationContext, Task> next)
    {
        using var scope = CreateScope("", "");
        CurrentInvocationContext = context;
        ServiceCollection services = _services ?? (_services = new ServiceCollection());
        services.AddSingleton(context);
        services.AddSingleton(context.BindingContext);
        services.AddSingleton(context.Console);
        services.AddTransient<IInvocationResult>(_ => context.InvocationResult);
        services.AddTransient<ParseResult>(_ => context.ParseResult);
        RunState |= ShutdownKind.Invoked;
        return next(context);
    }

    /// <summary>
    /// Runs in this order: single-instance check, unmatched-token policy, ShouldRunCommand, service
    /// configuration, handler execution and the stop hooks. A failure in any early step leads to
    /// MarkExiting and the short stop path instead of the handler.
    /// </summary>
    async Task IAppCommandHost.InvokeAsync(InvocationContext context, Func<InvocationContext, Task> next)
    {
        using var scope = CreateProfilingScope("", "");
        CurrentInvocationContext = context;
        bool proceed = CheckSingleInstance();
        if (proceed)
        {
            context.BindingContext.AddService<BindingContext>(_ => context.BindingContext);
            // When tokens are unmatched, the run continues only if AllowUnmatchedTokens is set.
            // The parse errors, joined with "; ", are logged as an Error when the run is refused,
            // or as a Warning when it continues and ReportUnmatchedTokens is set.
            if (context.ParseResult.UnmatchedTokens.Count > 0)
            {
                proceed = HostOptions.CommandLine.AllowUnmatchedTokens;
                if (!proceed || HostOptions.CommandLine.ReportUnmatchedTokens)
                {
                    LogMessage(string.Concat("", CollectionExtensions.JoinToString(context.ParseResult.Errors, "; ", error => error.Message, default(IntegerRange<int>), false, null), ".", proceed ? "" : ""),
                        proceed ? LogLevel.Warning : LogLevel.Error);
                }
            }
        }

        if (proceed)
        {
            var startArgs = new StartArgs(Arguments, (string[])UnmatchedTokens, context);
            // The assignment inside the condition lets a false ShouldRunCommand turn the rest of
            // the run into the early stop path.
            if (proceed = ShouldRunCommand(startArgs))
            {
                ConfigureServices(startArgs, Interlocked.Exchange(ref _services, null));
            }
        }
        else
        {
            MarkExiting();
        }

        // Cleared on every path, before the decision below, so stop hooks never see Initializing.
        RunState &= ~ShutdownKind.Initializing;
        // Also taken when something already set Exiting, for example an earlier RequestExit, even
        // though all checks passed.
        if (!proceed || IsExiting)
        {
            OnStopping(null);
            OnStarted();
            return;
        }

        // Counts runs that reach the handler stage. With a stored value of 0, it reads 1 after the
        // first such run, so IsInitialStart is true; from the second run on it is 2 and
        // IsInitialStart is false.
        HostSettings.User.SchemaVersion++;
        var request = new RequestContext(context, next);
        if (ShouldProcessInvocation(request))
        {
            // Executing brackets only the handler call; the directive hook and stop hooks run
            // after the flag is removed.
            RunState |= ShutdownKind.Executing;
            await InvokeHandlerAsync(request).ConfigureAwait(true);
            RunState &= ~ShutdownKind.Executing;
        }
        else
        {
            // A skipped invocation still yields an ExecutionRequest, with 0 attempts and a null
            // result, so OnDirectiveAsync always receives one.
            request.Result = new ExecutionRequest(request.Context, 0, null);
        }
        await OnDirectiveAsync(request.Result).ConfigureAwait(true);
        OnStoppingRequested(null);
        OnStartedRequested();
    }

    CommandFeatures IAppCommandHost.Features
    {
        // The Hosting feature is always added to whatever the configured command-line features
        // are.
        get { return HostOptions.CommandLine.Features | CommandFeatures.Hosting; }
    }

    /// <summary>
    /// Exceptions thrown during command execution are routed to the same OnUnhandledException
    /// override, wrapped with their invocation context.
    /// </summary>
    void IAppCommandHost.HandleException(Exception exception, InvocationContext context)
    {
        using var scope = CreateScope("", "");
        OnUnhandledException(this, new CommandExceptionInfo(exception, context));
    }

    protected virtual IEnumerable<CommandBase> DefaultCommandSources()
    {
        using var scope = CreateScope("", "", "-");
        return Enumerable.Empty<CommandBase>();
    }

    protected virtual IEnumerable<CommandBase> FilterCommandSources(IEnumerable<CommandBase> sources)
    {
        using var scope = CreateScope("", "", "-");
        return sources;
    }

    /// <summary>
    /// One assembly source is added when either the NonPublicTypes or the AssemblyTypes discovery
    /// flag is set; each flag is passed to it separately. Custom discovery appends
    /// DefaultCommandSources. The combined sequence always goes through FilterCommandSources, whose
    /// default returns it unchanged.
    /// </summary>
    IEnumerable<CommandBase> IAppCommandHost.GetCommands()
    {
        using var scope = CreateScope("", "");
        CommandLineOptions commandLine = HostOptions.CommandLine;
        IEnumerable<CommandBase> sources = Enumerable.Empty<CommandBase>();
        if ((commandLine.Discovery & (CommandDiscovery.NonPublicTypes | CommandDiscovery.AssemblyTypes)) != 0)
        {
            sources = sources.Concat<CommandBase>(new AssemblyCommandSource(GetType().Assembly, (commandLine.Discovery & CommandDiscovery.NonPublicTypes) != 0, (commandLine.Discovery & CommandDiscovery.AssemblyTypes) != 0, commandLine.CommandAssemblies));
        }
        if ((commandLine.Discovery & CommandDiscovery.Custom) != 0)
        {
            sources = sources.Concat(DefaultCommandSources());
        }
        return FilterCommandSources(sources);
    }

    protected virtual void OnRootCommandCreated(RootCommand rootCommand)
    {
        using var scope = CreateScope("", "", "-");
    }

    /// <summary>
    /// Entries are keyed by property name, and removing one keeps that option off the root command.
    /// Each disabled host feature removes its entries first. RemovedOptions then deletes further
    /// entries, and HiddenOptions keeps entries but marks them invisible. Names not present are
    /// ignored, and a name in both lists ends up removed.
    /// </summary>
    protected virtual void FilterBoundProperties(Dictionary<string, (PropertyInfo PropertyInfo, OptionAttribute Option)> propDescriptors)
    {
        using var scope = CreateScope("", "");
        if (!HostOptions.AllowPortable)
        {
            propDescriptors.Remove("");
        }
        if (!HostOptions.ExposeModeOptions)
        {
            propDescriptors.Remove("");
        }
        if (!HostOptions.SupportsConsole)
        {
            propDescriptors.Remove("");
        }
        if (HostOptions.Logging.FileLogger.Level == LogLevel.None)
        {
            propDescriptors.Remove("");
            propDescriptors.Remove("");
        }

        string[] removedOptions = HostOptions.CommandLine.RemovedOptions;
        if (removedOptions != null)
        {
            ArrayUtil.ForEach(removedOptions, (name, descriptors) =>
            {
                descriptors.Remove(name);
            }, propDescriptors);
        }
        string[] hiddenOptions = HostOptions.CommandLine.HiddenOptions;
        if (hiddenOptions == null)
        {
            return;
        }
        ArrayUtil.ForEach(hiddenOptions, (name, descriptors) =>
        {
            if (descriptors.TryGetValue(name, out var descriptor))
            {
                descriptor.Option.IsVisible = false;
            }
        }, propDescriptors);
    }

    void IAppCommandHost.SetupRootCommandAndAssingHandler(RootCommand rootCommand)
    {
        using var scope = CreateScope("", "");
        // The root command treats unmatched tokens as errors exactly when the host does not allow
        // them, so the two settings cannot disagree.
        rootCommand.TreatUnmatchedTokensAsErrors = !HostOptions.CommandLine.AllowUnmatchedTokens;
        Type targetType = CommandTarget.GetType();
        IEnumerable<(PropertyInfo PropertyInfo, ArgumentAttribute Argument)> arguments = TypeCommand.GetOrderedArguments(targetType);
        // ToDictionary throws if two option properties share a name, so the reflected options must
        // have unique property names.
        Dictionary<string, (PropertyInfo PropertyInfo, OptionAttribute Option)> options = TypeCommand.GetOrderedOptions(targetType).ToDictionary(option => option.PropertyInfo.Name);
        FilterBoundProperties(options);
        TypeCommand.AddMembers(rootCommand, arguments, options.Values);
        // Every root command invocation ends in HandleCommand, wrapped as a command handler.
        rootCommand.Handler = HandlerDescriptor.FromDelegate(new Func<ParseResult, IConsole, CancellationToken, Task<int>>(HandleCommand)).GetCommandHandler();
        CurrentRootCommand = rootCommand;
        OnRootCommandCreated(rootCommand);
    }

    /// <summary>
    /// The base handler does no work and returns the already completed default result.
    /// </summary>
    protected virtual Task<int> HandleCommand(ParseResult parseResult, IConsole console, CancellationToken cancellationToken)
    {
        using var scope = CreateScope("", "");
        return AppRootCommand.CompletedResult.AsTask();
    }

    /// <summary>
    /// Exists as a separate override point for the end of InvokeAsync; the base only forwards to
    /// OnStopping.
    /// </summary>
    protected virtual void OnStoppingRequested(CancelEventArgs args = null)
    {
        using var scope = CreateScope("", "");
        OnStopping(args);
    }

    protected virtual void OnStartedRequested()
    {
        using var scope = CreateScope("", "");
        OnStarted();
    }

    protected virtual bool ShouldProcessInvocation(RequestContext request)
    {
        using var scope = CreateScope("", "", "-", "");
        return true;
    }

    /// <summary>
    /// Each pass builds an InvocationAttempt numbered from 0, awaits the rest of the pipeline and
    /// lets OnAttemptCompleted request another pass through RepeatRequested. For example, one
    /// repeat request gives attempts 0 and 1, and the recorded count is 2. Only the last pass's
    /// result is kept and returned.
    /// </summary>
    protected virtual async Task<int> InvokeHandlerAsync(RequestContext request)
    {
        using var scope = CreateProfilingScope("", "");
        int attemptCount = 0;
        int result = 0;
        InvocationAttempt attempt = null;
        do
        {
            using (CreateProfilingScope("", $"[{attemptCount}]"))
            {
                attempt = new InvocationAttempt(request.Context, attemptCount++);
                attempt.Result = result = await request.InvokeNextAsync().ConfigureAwait(true);
                OnAttemptCompleted(attempt);
            }
        }
        while (attempt.RepeatRequested);

        request.Result = new ExecutionRequest(request.Context, attemptCount, result);
        return result;
    }

    protected virtual void OnAttemptCompleted(InvocationAttempt attempt)
    {
        using var scope = CreateScope("", "", "-");
    }

    protected virtual Task OnDirectiveAsync(ExecutionRequest request)
    {
        using var scope = CreateScope("", "", "-");
        return Task.CompletedTask;
    }

    /// <summary>
    /// Deletes the settings file named by Configuration.FileName in the Machine, Roaming and User
    /// directories, according to the requested flags. Other scopes are not handled here. Reading
    /// each directory property can trigger its lazy resolution.
    /// </summary>
    public void ResetSettings(SettingsScope scopes)
    {
        if (EnumUtil.HasFlags(scopes, SettingsScope.Machine))
        {
            PhysicalFileInfo.DeleteAt(EntryPath.ToFullPath(EntryPath.Combine(MachineDataDirectory.Path, HostOptions.Configuration.FileName)), (DeleteOptions)560);
        }
        if (EnumUtil.HasFlags(scopes, SettingsScope.Roaming))
        {
            PhysicalFileInfo.DeleteAt(EntryPath.ToFullPath(EntryPath.Combine(RoamingDataDirectory.Path, HostOptions.Configuration.FileName)), (DeleteOptions)560);
        }
        if (EnumUtil.HasFlags(scopes, SettingsScope.User))
        {
            PhysicalFileInfo.DeleteAt(EntryPath.ToFullPath(EntryPath.Combine(UserDataDirectory.Path, HostOptions.Configuration.FileName)), (DeleteOptions)560);
        }
    }

    private ConfigurationManager CreateConfiguration()
    {
        using var scope = CreateScope("", "");
        var configuration = new ConfigurationManager();
        ConfigureConfigurationBuilder(configuration, _hostEnvironment);
        return configuration;
    }

    /// <summary>
    /// All scopes are loaded by default. When the command line is used, scopes that AppSettings
    /// reports for reset or that are already in LoadOptions are left out, because sources is the
    /// complement of both. For example, a pending reset of User deletes the user file and skips
    /// adding it. Providers added later override earlier ones, so the order here runs from the
    /// application directory up to the command line.
    /// </summary>
    protected virtual void ConfigureConfigurationBuilder(IConfigurationBuilder builder, IHostEnvironment environment)
    {
        using var scope = CreateScope("", "");
        ConfigurationOptions options = HostOptions.Configuration;
        SettingsScope sources = SettingsScope.All;
        SettingsScope resetScopes = SettingsScope.None;
        if (options.UseCommandLine)
        {
            AppSettings.TryGetLoadOptions(out resetScopes);
            SettingsScope loadOptions = AppSettings.LoadOptions;
            sources = ~(resetScopes | loadOptions);
        }
        if (EnumUtil.HasAnyFlag(resetScopes, SettingsScope.ResettableSettings))
        {
            ResetSettings(resetScopes);
        }
        if (EnumUtil.HasFlags(sources, SettingsScope.AppDir))
        {
            AddConfigFile(options.AppDirFile, AppDataDirectory);
        }
        if (EnumUtil.HasFlags(sources, SettingsScope.Machine))
        {
            AddConfigFile(options.MachineFile, MachineDataDirectory);
        }
        if (EnumUtil.HasFlags(sources, SettingsScope.Roaming))
        {
            AddConfigFile(options.RoamingFile, RoamingDataDirectory);
        }
        if (EnumUtil.HasFlags(sources, SettingsScope.User))
        {
            AddConfigFile(options.UserFile, UserDataDirectory);
        }
        if (EnumUtil.HasFlags(sources, SettingsScope.WorkDir))
        {
            AddConfigFile(options.WorkDirFile, WorkDirectory);
        }
        if (options.UseEnvironmentFiles && environment != null)
        {
            if (options.AppDirFile.HasValue && EnumUtil.HasFlags(sources, SettingsScope.AppDir))
            {
                // The environment-specific JSON file is added as optional and only together with
                // the application-directory file, reusing that file's reload setting.
                builder.AddJsonFile($"{options.BaseName}.{environment.EnvironmentName}.", true, (options.AppDirFile.Value & ConfigFileFlags.ReloadOnChange) == ConfigFileFlags.ReloadOnChange);
            }
            // User secrets are loaded only in the Development environment and only when an
            // application name is set; the assembly is loaded by that name.
            if (environment.IsDevelopment() && !string.IsNullOrEmpty(environment.ApplicationName))
            {
                Assembly assembly = Assembly.Load(new AssemblyName(environment.ApplicationName));
                if (assembly != null)
                {
                    builder.AddUserSecrets(assembly, true);
                }
            }
        }
        // Environment variables are tied to the WorkDir scope, so excluding WorkDir also drops
        // them.
        if (options.UseEnvironmentVariables && EnumUtil.HasFlags(sources, SettingsScope.WorkDir))
        {
            builder.AddEnvironmentVariables(options.EnvironmentVariablePrefix);
        }
        if (options.UseDirectives && ParseResult != null)
        {
            builder.AddCommandLineDirectives(ParseResult, "");
        }
        if (options.UseCommandLine)
        {
            builder.AddCommandLine(s_arguments);
        }

        // A null flags value means that scope has no file. The path is made absolute and
        // FileProvider is cleared, so ResolveFileProvider builds a provider for that file's own
        // directory. The file is optional unless the Required flag is set.
        void AddConfigFile(ConfigFileFlags? flags, DirectoryNode directory)
        {
            if (flags.HasValue)
            {
                builder.AddJsonFile(source =>
                {
                    source.FileProvider = null;
                    source.Path = EntryPath.ToFullPath(EntryPath.Combine(directory.Path, options.FileName));
                    source.Optional = (flags.Value & ConfigFileFlags.Required) == 0;
                    source.ReloadOnChange = (flags.Value & ConfigFileFlags.ReloadOnChange) == ConfigFileFlags.ReloadOnChange;
                    source.ResolveFileProvider();
                });
            }
        }
    }

    /// <summary>
    /// Before binding, the raw arguments are scanned for the option's three names and the result is
    /// cached in _useConsole; null means the option was not given. After binding, the bound field
    /// is returned.
    /// </summary>
    [OptionAttribute("", "", "")]
    public string UseConsole
    {
        get
        {
            if (!_isBound && _useConsole == null)
            {
                _useConsoleSpecified = CommandLineScanner.TryGetValue(DarkModeSupport.CommandLineArgs, out _useConsole, new[] { "", "", "" });
                return _useConsole = _useConsoleSpecified.Value ? _useConsole : null;
            }
            return _useConsole;
        }
    }

    /// <summary>
    /// Attaches or redirects the process console. Without an explicit request it runs only on the
    /// first call and only if the UseConsole option or ShouldUseCommandLine asks for it. An
    /// explicit request is honoured on any call. Nothing happens when the host does not support
    /// consoles.
    /// </summary>
    private void AttachConsole(string request = null)
    {
        using var scope = CreateScope("", "", null, string.Concat("(", request, ")"));
        bool firstCall = !_consoleChecked;
        _consoleChecked = true;
        if (!(firstCall || request != null) || !HostOptions.SupportsConsole)
        {
            return;
        }
        if (request == null)
        {
            request = UseConsole;
        }
        if (request == null)
        {
            if (!firstCall || !ShouldUseCommandLine())
            {
                return;
            }
        }

        // A process that already has a console window switches from Hidden to Console logging even
        // when no reattach happens afterwards.
        bool isConsoleApp = ConsoleHelper.HasConsoleWindow;
        if (isConsoleApp && LogOverrideMode == OutputMode.Hidden)
        {
            LogOverrideMode = OutputMode.Console;
        }
        if (isConsoleApp && !HostOptions.AllowConsoleReattach)
        {
            return;
        }

        bool attached = false;
        int processId = 0;
        // With no target named, it tries the id held in parentProcess and then 0, recording the id
        // of whichever redirect succeeded.
        if (TextUtil.IsEmpty(request) || request == "")
        {
            if (isConsoleApp)
            {
                return;
            }
            int parentProcess = -1;
            processId = parentProcess;
            attached = ConsoleHelper.TryRedirectConsole(parentProcess, true, OnConsoleAttachFailed) || ConsoleHelper.TryRedirectConsole(processId = 0, true, OnConsoleAttachFailed);
        }
        else
        {
            if (request == "")
            {
                processId = 0;
                attached = true;
            }
            else if (!(attached = int.TryParse(request, out processId)))
            {
                attached = (processId = ProcessLookup.FindProcessId(request, -1)) > -1;
            }
            if (attached)
            {
                // An existing console is released before redirecting to the chosen process;
                // failures from FreeConsole are ignored.
                if (isConsoleApp)
                {
                    try
                    {
                        ConsoleInterop.FreeConsole();
                    }
                    catch
                    {
                    }
                }
                attached = ConsoleHelper.TryRedirectConsole(processId, true, OnConsoleAttachFailed);
                // If redirecting to a specific process fails, it retries with 0, and
                // _consoleProcessId then records 0.
                if (!attached && processId != 0)
                {
                    attached = ConsoleHelper.TryRedirectConsole(processId = 0, true, OnConsoleAttachFailed);
                }
            }
        }

        _consoleProcessId = attached ? processId : null;
        if (attached && LogOverrideMode == OutputMode.Hidden)
        {
            LogOverrideMode = OutputMode.Console;
        }
    }

    private void OnConsoleAttachFailed(Exception exception)
    {
        LogError("", default, exception);
    }

    /// <summary>
    /// True when the raw arguments match the pattern, or when unmatched tokens exist and are not
    /// allowed; the &amp;&amp; binds tighter than ||.
    /// </summary>
    protected virtual bool ShouldUseCommandLine()
    {
        return RegexUtil.AnyMatch(DarkModeSupport.CommandLineArgs, "", RegexOptions.None) || !HostOptions.CommandLine.AllowUnmatchedTokens && UnmatchedTokens?.Count > 0;
    }

    /// <summary>
    /// Defaults to the folder holding the running executable, and ContentDirectory defaults to this
    /// folder in turn.
    /// </summary>
    public virtual DirectoryNode AppDataDirectory
    {
        get { return _appDataDirectory ?? (_appDataDirectory = ExecutableLocation.ParentDirectory); }
    }

    public virtual DirectoryNode ContentDirectory
    {
        get { return _contentDirectory ?? (_contentDirectory = AppDataDirectory); }
    }

    public DirectoryNode WorkDirectory
    {
        get { return s_workDirectory; }
    }

    /// <summary>
    /// The first read caches the result, so a value resolved before binding is kept even after the
    /// bound override arrives. The fallback sits below UserDataDirectory.
    /// </summary>
    public DirectoryNode LogDirectory
    {
        get
        {
            return _logDirectory ?? (_logDirectory = ResolveDirectory(
                () => new DirectoryNode(EntryPath.Combine(UserDataDirectory.Path, ""), true),
                ref _logDirOverride, "", "", "", ""));
        }
        protected internal set
        {
            // Null is ignored, and so is a directory that still does not exist after the creation
            // attempt. Only an existing directory is stored and also pushed into
            // FileLogging.Directory.
            if (value == null)
            {
                return;
            }
            if (!value.Exists)
            {
                value.EnsureCreated(null, (CreateFlags)30064780199ul, false, (DeleteOptions)512);
            }
            if (!value.Exists)
            {
                return;
            }
            _logDirectory = value;
            FileLogging.Directory = EntryPath.FromDirectory(value);
        }
    }

    [OptionAttribute("", "", "")]
    public string LogDirCliOverride
    {
        get { return _logDirOverride; }
    }

    public virtual DirectoryNode TempDirectory
    {
        get
        {
            // The fallback is the system temp path plus vendor and product folders, or the current
            // directory when no temp path is available.
            return _tempDirectory ?? (_tempDirectory = ResolveDirectory(
                () => new DirectoryNode(DirectoryNode.TryGetTempPath(out string tempPath)
                    ? EntryPath.Combine(EntryPath.Combine(EntryPath.Parse(tempPath), VendorFolderName), ProductName)
                    : EntryPath.Parse(System.IO.Directory.GetCurrentDirectory()), true),
                ref _tempDirOverride, "", "", "", ""));
        }
        protected internal set
        {
            // Only an existing directory replaces the cached one; no directory is created here.
            if (value == null || !value.Exists)
            {
                return;
            }
            _tempDirectory = value;
        }
    }

    [OptionAttribute("", "", "")]
    public string TempDirCliOverride
    {
        get { return _tempDirOverride; }
    }

    public virtual DirectoryNode UserDataDirectory
    {
        get
        {
            // Portable mode places per-user data below the application folder, with a folder per
            // user name. Otherwise it goes under the local application data folder plus vendor and
            // product folders. The first read decides, because the result is cached.
            return _userDataDirectory ?? (_userDataDirectory = ResolveDirectory(
                () => new DirectoryNode(UsePortablePaths
                    ? EntryPath.Combine(EntryPath.Combine(EntryPath.Combine(AppDataDirectory.Path, ""), ""), Environment.UserName)
                    : EntryPath.Combine(EntryPath.Combine(EntryPath.FromSpecialFolder(Environment.SpecialFolder.LocalApplicationData), VendorFolderName), ProductName), true),
                ref _userDataOverride, "", "", "", ""));
        }
    }

    public virtual DirectoryNode RoamingDataDirectory
    {
        get
        {
            // Same layout as UserDataDirectory, except that the non-portable path uses the roaming
            // application data folder.
            return _roamingDirectory ?? (_roamingDirectory = ResolveDirectory(
                () => new DirectoryNode(UsePortablePaths
                    ? EntryPath.Combine(EntryPath.Combine(EntryPath.Combine(AppDataDirectory.Path, ""), ""), Environment.UserName)
                    : EntryPath.Combine(EntryPath.Combine(EntryPath.FromSpecialFolder(Environment.SpecialFolder.ApplicationData), VendorFolderName), ProductName), true),
                ref _roamingOverride, "", "", "", ""));
        }
    }

    public virtual DirectoryNode MachineDataDirectory
    {
        get
        {
            // The portable layout has no user name part, so all users of a portable install share
            // this directory.
            return _machineDirectory ?? (_machineDirectory = ResolveDirectory(
                () => new DirectoryNode(UsePortablePaths
                    ? EntryPath.Combine(EntryPath.Combine(AppDataDirectory.Path, ""), "")
                    : EntryPath.Combine(EntryPath.Combine(EntryPath.FromSpecialFolder(Environment.SpecialFolder.CommonApplicationData), VendorFolderName), ProductName), true),
                ref _machineOverride, "", "", "", ""));
        }
    }

    /// <summary>
    /// Before binding it scans the raw arguments for the three option names; a found value is
    /// written back through cliOverride and joined with subPath. After binding it combines the
    /// bound override with subPath. When that yields null, for example because no override was
    /// given, the fallback is used.
    /// </summary>
    protected DirectoryNode ResolveDirectory(Func<DirectoryNode> fallback, ref string cliOverride, string subPath, string name, string alias, string shortName)
    {
        if (!_isBound)
        {
            if (!CommandLineScanner.TryGetValue(DarkModeSupport.CommandLineArgs, out string value, new[] { name, alias, shortName }))
            {
                return fallback();
            }
            return SpanHelper.ToDirectory(string.Concat(cliOverride = value, "/", subPath), true);
        }
        return SpanHelper.ToDirectory(TextUtil.CombinePath(cliOverride, subPath, EntryPath.Separator), true) ?? fallback();
    }

    /// <summary>
    /// Terminating and non-terminating exceptions are logged at Critical with slightly different
    /// message shapes, and the exception itself is always attached.
    /// </summary>
    protected void LogCriticalException(Exception exception, bool isTerminating = false)
    {
        if (isTerminating)
        {
            LogCritical($"{exception.GetType().Name}{exception.Message}'.", exception: exception);
            return;
        }
        LogCritical($"{exception.GetType().Name}{exception.Message}", exception: exception);
    }

    protected virtual void OnUnhandledException(object sender, UnhandledExceptionInfo info)
    {
        using var scope = CreateScope("", "");
        LogCriticalException(info.Exception, info.IsTerminating);
    }

    public virtual PhysicalFileInfo ExecutableLocation
    {
        // Cached on first read; it is built from Environment.ProcessPath and can be null when that
        // path is unavailable.
        get { return _executable ?? (_executable = PhysicalFileInfo.FromPathOrNull(Environment.ProcessPath)); }
    }

    public virtual LabeledItem AppInfo
    {
        // Built from the executable's file name alone, with no component id, so the vendor,
        // instance and product names derive from that file name unless overridden.
        get { return _appInfo ?? (_appInfo = new LabeledItem(ExecutableLocation.FileNameWithoutExtension, ExecutableLocation.FileNameWithoutExtension, null, (ComponentId)null)); }
    }

    protected virtual string VendorFolderName
    {
        get { return AppInfo?.Details?.Name ?? ""; }
    }

    public virtual string InstanceName
    {
        get { return AppInfo?.Key ?? ExecutableLocation.FileNameWithoutExtension; }
    }

    public string ProductName
    {
        get { return AppInfo?.Suffix ?? ExecutableLocation.FileNameWithoutExtension; }
    }

    public virtual Version AppVersion
    {
        // Uses the assembly that contains this host class, not the entry assembly, and falls back
        // to VersionFallback.Default when no version is found.
        get { return _appVersion ?? (_appVersion = Assembly.GetExecutingAssembly()?.GetName().Version ?? VersionFallback.Default); }
    }

    /// <summary>
    /// Reads the run counter that InvokeAsync increments; see the example there.
    /// </summary>
    public virtual bool IsInitialStart
    {
        get { return HostSettings.User.SchemaVersion < 2; }
    }

    public bool? IsPrimaryInstance
    {
        get { return _instanceCheck; }
    }

    public LoggerHub LoggerFactory
    {
        get { return s_loggerHub; }
    }

    [OptionAttribute("", "", "")]
    public LogLevel? LogLevelCliOverride
    {
        get { return _logLevelOverride; }
    }

    [OptionAttribute("", "", "")]
    public string LogCliOverride
    {
        get { return _logOverride; }
    }

    /// <summary>
    /// A file level below None is required first. A null CLI level passes the next check because
    /// GetValueOrDefault yields Trace, while an explicit None fails it. A log override text, or a
    /// CLI level below None, gives true. For example, with no CLI options at all, the result is
    /// whether the user's saved FileLevel is below None.
    /// </summary>
    protected bool HasLogLevelOverride
    {
        get
        {
            if (HostOptions.Logging.FileLogger.Level < LogLevel.None)
            {
                if (LogLevelCliOverride.GetValueOrDefault() != LogLevel.None)
                {
                    if (!TextUtil.HasText(LogCliOverride))
                    {
                        if (!(LogLevelCliOverride < LogLevel.None))
                        {
                            return HostSettings.User.LoggingOptions.FileLevel < LogLevel.None;
                        }
                    }
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Controls the file logger; forcing it in the options enables it even without any level
    /// override.
    /// </summary>
    protected bool ShouldUseConsoleLogging
    {
        get { return HostOptions.Logging.FileLogger.ForceEnabled || HasLogLevelOverride; }
    }

    /// <summary>
    /// Provider filters go first, then configuration rules, then the overrides. Among logging
    /// filter rules of equal specificity the last one added wins, so the overrides take precedence
    /// over configuration. Providers are added last.
    /// </summary>
    protected void ConfigureLogging(ILoggingBuilder builder, IConfiguration configuration = null)
    {
        using var scope = CreateScope("", "");
        AddConsoleLoggingProviders(builder);
        if (configuration != null)
        {
            builder.AddConfiguration(configuration);
        }
        ApplyLevelOverrides(builder);
        AddLoggingProviders(builder);
    }

    protected virtual void AddConsoleLoggingProviders(ILoggingBuilder builder)
    {
        using var scope = CreateScope("", "");
        LoggingConfiguration logging = HostOptions.Logging;
        LogLevel minimumLevel = logging.MinimumLevel;
        // A category-less minimum-level rule applies to every provider before the
        // provider-specific filters.
        builder.AddFilter((string)null, minimumLevel);
        if (logging.Console.Enabled)
        {
            logging.Console.ApplyFilters<ZLoggerConsoleLoggerProvider>(builder);
        }
        if (ShouldUseConsoleLogging)
        {
            logging.FileLogger.ApplyFilters<FileLoggerProvider>(builder);
        }
        if (logging.EventSource.Enabled)
        {
            logging.EventSource.ApplyFilters<EventSourceLoggerProvider>(builder);
        }
        if (DarkModeSupport.IsWindows)
        {
            if (logging.EventLog.Enabled)
            {
                logging.EventLog.ApplyFilters<EventLogLoggerProvider>(builder);
            }
        }
        if (logging.Extra.Enabled)
        {
            logging.Extra.ApplyFilters<ExtraLoggerProvider>(builder);
        }
    }

    protected virtual void ApplyLevelOverrides(ILoggingBuilder builder)
    {
        using var scope = CreateScope("", "");
        LoggingConfiguration logging = HostOptions.Logging;
        // An explicit CLI level applies to every enabled provider and as a general category rule,
        // and the user-settings branch is skipped entirely.
        if (LogLevelCliOverride.HasValue)
        {
            if (logging.Console.Enabled)
            {
                builder.AddFilter<ZLoggerConsoleLoggerProvider>("", LogLevelCliOverride.Value);
            }
            if (HasLogLevelOverride)
            {
                builder.AddFilter<FileLoggerProvider>("", LogLevelCliOverride.Value);
            }
            if (logging.EventSource.Enabled)
            {
                builder.AddFilter<EventSourceLoggerProvider>("", LogLevelCliOverride.Value);
            }
            if (DarkModeSupport.IsWindows)
            {
                if (logging.EventLog.Enabled)
                {
                    builder.AddFilter<EventLogLoggerProvider>("", LogLevelCliOverride.Value);
                }
            }
            if (logging.Extra.Enabled)
            {
                builder.AddFilter<ExtraLoggerProvider>("", LogLevelCliOverride.Value);
            }
            builder.AddFilter("", LogLevelCliOverride.Value);
            return;
        }

        UserLogLevels levels = HostSettings.User.LoggingOptions;
        if (logging.Console.Enabled)
        {
            builder.AddFilter<ZLoggerConsoleLoggerProvider>("", levels.ConsoleLevel);
        }
        if (HasLogLevelOverride)
        {
            // Without log override text the CLI term is None. Otherwise it is the configured file
            // level, and EnumUtil.Min combines it with the user's file level and None.
            LogLevel cliLevel = !TextUtil.HasText(LogCliOverride) ? LogLevel.None : logging.FileLogger.Level;
            builder.AddFilter<FileLoggerProvider>("", EnumUtil.Min(levels.FileLevel, LogLevel.None, cliLevel));
        }
        if (logging.Extra.Enabled)
        {
            builder.AddFilter<ExtraLoggerProvider>("", levels.ExtraLevel);
        }
    }

    protected virtual void AddLoggingProviders(ILoggingBuilder builder)
    {
        using var scope = CreateScope("", "");
        LoggingConfiguration logging = HostOptions.Logging;
        if (ConsoleHelper.IsConsoleAvailable)
        {
            // Each ShouldAdd receives a predicate that reads s_instance when evaluated, so it
            // reflects the CLI level and user settings of the current host.
            if (logging.Console.ShouldAdd(() => s_instance.LogLevelCliOverride.GetValueOrDefault() != LogLevel.None && s_instance.HostSettings.User.LoggingOptions.ConsoleLevel < LogLevel.None))
            {
                builder.AddZLoggerConsole(ConfigureZLoggerConsole);
            }
        }
        if (ShouldUseConsoleLogging)
        {
            CustomLoggerExtensions.AddFileLogger(builder, ConfigureEventSourceFormatter);
        }
        if (logging.EventSource.ShouldAdd(() => s_instance.LogLevelCliOverride.GetValueOrDefault() != LogLevel.None))
        {
            builder.AddEventSourceLogger();
        }
        if (DarkModeSupport.IsWindows)
        {
            if (logging.EventLog.ShouldAdd(() => s_instance.LogLevelCliOverride.GetValueOrDefault() != LogLevel.None))
            {
                builder.AddEventLog(ConfigureEventLog);
            }
        }
        if (logging.Extra.ShouldAdd(() => s_instance.LogLevelCliOverride.GetValueOrDefault() != LogLevel.None && s_instance.HostSettings.User.LoggingOptions.ExtraLevel < LogLevel.None))
        {
            CustomLoggerExtensions.AddExtraLogger(builder, ConfigureEventSourceProvider);
        }
    }

    /// <summary>
    /// Builds a temporary service provider only to obtain the ILoggerFactory, then derives the
    /// static host logger and hub from it. GlobalLog.Logger is replaced only when DefaultLoggerName
    /// is set: "inherit" reuses the host logger, "default" uses the hub, and other names get a
    /// logger of that category.
    /// </summary>
    private void InitializeLogging(IConfiguration configuration)
    {
        using var scope = CreateScope("", "");
        ServiceCollection services = _services ?? (_services = new ServiceCollection());
        services.AddLogging(builder =>
        {
            ConfigureLogging(builder, configuration?.GetSection(""));
        });

        ILoggerFactory factory = _loggerFactory = services.BuildServiceProvider().GetRequiredService<ILoggerFactory>();
        s_logger = factory.CreateLogger("");
        s_loggerHub = new LoggerHub(factory);

        string defaultLogger = HostOptions.Logging.DefaultLoggerName;
        if (defaultLogger != null)
        {
            GlobalLog.Logger = defaultLogger switch
            {
                "inherit" => s_logger,
                "default" => s_loggerHub,
                "" => NullLogger.Instance,
                _ => factory.CreateLogger(defaultLogger),
            };
        }
    }

    /// <summary>
    /// Installs the prefix and suffix formatters. A positive buffer capacity switches the
    /// background buffer to blocking mode with that size; zero or a negative value leaves the
    /// library defaults.
    /// </summary>
    protected virtual void ConfigureZLoggerConsole(ZLoggerConsoleOptions options, IServiceProvider services)
    {
        using var scope = CreateScope("", "");
        options.UsePlainTextFormatter(formatter =>
        {
            formatter.SetPrefixFormatter($"{0}{1}{2}{3}{4}\r\n", FormatLogPrefix);
            formatter.SetSuffixFormatter($"{0}\r\n", FormatLogSuffix);
        });
        int capacity = HostOptions.Logging.BufferCapacity;
        if (capacity > 0)
        {
            options.FullMode = BackgroundBufferFullMode.Block;
            options.BackgroundBufferCapacity = capacity;
        }
    }

    /// <summary>
    /// Picks a color by level: Error and above, Warning, and Debug or below each get their own
    /// color. Information in a "CHO" category is highlighted, and other Information uses the
    /// default. "CHO" categories also lose the prefix plus one separator when longer than that; for
    /// example "CHO.Net" (7 characters, more than 4) becomes "Net".
    /// </summary>
    private static void FormatLogPrefix(in MessageTemplate template, in LogInfo info)
    {
        string color = null;
        CategoryName category = CategoryName.From(info.Category.Name);
        if (info.LogLevel >= LogLevel.Error)
        {
            color = AnsiColor.Error;
        }
        else if (info.LogLevel == LogLevel.Warning)
        {
            color = AnsiColor.Warning;
        }
        else if (info.LogLevel <= LogLevel.Debug)
        {
            color = AnsiColor.Default;
        }
        else if (TextUtil.StartsWith(info.Category.Name, "CHO"))
        {
            color = AnsiColor.Highlight;
        }
        if (TextUtil.StartsWith(info.Category.Name, "CHO"))
        {
            if (color == null)
            {
                color = AnsiColor.Plain;
            }
            if (category.Length > "CHO".Length + 1)
            {
                category = category.Slice("CHO".Length + 1);
            }
        }
        else if (color == null)
        {
            color = AnsiColor.Default;
        }
        template.Format(color, info.Timestamp, info.LogLevel, category, info.EventId);
    }

    private static void FormatLogSuffix(in MessageTemplate template, in LogInfo info)
    {
        template.Format("");
    }

    /// <summary>
    /// Configures the file logger. Reading LogDirectory here resolves and caches it. Categories are
    /// checked against the first matching prefix: the first two prefixes are gated by the file
    /// logger minimum level and HasLogLevelOverride, and all other categories by FallbackLevel.
    /// </summary>
    protected virtual void ConfigureEventSourceFormatter(FileLoggerOptions<FileLogFormatter> options, IServiceProvider services)
    {
        using var scope = CreateScope("", "");
        FileLogging.Directory = LogDirectory.Path;
        options.CategoryFilter = category =>
        {
            if (TextUtil.StartsWith(category, ""))
            {
                return HostOptions.Logging.FileLogger.MinimumLevel < LogLevel.None;
            }
            if (TextUtil.StartsWith(category, ""))
            {
                return HasLogLevelOverride;
            }
            return HostOptions.Logging.FileLogger.FallbackLevel < LogLevel.None;
        };
        options.FormatterFactory = LogFormatters.Create;
    }

    protected virtual void ConfigureEventSourceProvider(ExtraLoggerOptions options, IServiceProvider services)
    {
        using var scope = CreateScope("", "", "-");
    }

    protected virtual void ConfigureEventLog(EventLogSettings settings)
    {
        using var scope = CreateScope("", "");
        // Levels come from LoggingConfiguration.Default, not from HostOptions. An event passes
        // when its level reaches the category level. Restricted categories also need the CLI
        // override to be absent or not above the event level. For example, a CLI level of Warning
        // blocks a restricted Information event.
        settings.Filter = (category, level) =>
        {
            if (LoggingConfiguration.Default.EventLog.GetLevel(category, out bool restricted) <= level)
            {
                if (restricted)
                {
                    return !(Instance.LogLevelCliOverride > level);
                }
                return true;
            }
            return false;
        };
    }

    public void LogInterpolated(LogLevel level, [InterpolatedStringHandlerArgument("", "level")] ref ZLoggerInterpolatedStringHandler message, EventId eventId = default, object context = null, Exception exception = null, [CallerMemberName] string memberName = null, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNumber = 0)
    {
        s_logger.ZLog(level, eventId, exception, ref message, context, memberName, filePath, lineNumber);
    }

    public void LogMessage(string message, LogLevel level = LogLevel.Information, EventId eventId = default, object context = null, Exception exception = null, [CallerMemberName] string memberName = null, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNumber = 0)
    {
        // Messages without text are skipped, so no empty entries reach the log; LogError and
        // LogWarning follow the same rule.
        if (TextUtil.HasText(message))
        {
            s_logger.ZLog(level, eventId, exception, $"{message}", context, memberName, filePath, lineNumber);
        }
    }

    public void LogError(string message, EventId eventId = default, Exception exception = null, object context = null, [CallerMemberName] string memberName = null, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNumber = 0)
    {
        if (TextUtil.HasText(message))
        {
            s_logger.ZLog(LogLevel.Error, eventId, exception, $"{message}", context, memberName, filePath, lineNumber);
        }
    }

    /// <summary>
    /// Unlike the string overloads, this has no text check and writes the inner handler's buffer
    /// straight to the host logger.
    /// </summary>
    public void LogCritical([InterpolatedStringHandlerArgument("")] ref ZLoggerCriticalInterpolatedStringHandler message, EventId eventId = default, Exception exception = null, object context = null, [CallerMemberName] string memberName = null, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNumber = 0)
    {
        s_logger.ZLog(LogLevel.Critical, eventId, exception, ref message.InnerHandler, context, memberName, filePath, lineNumber);
    }

    public void LogWarning(string message, EventId eventId = default, Exception exception = null, object context = null, [CallerMemberName] string memberName = null, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNumber = 0)
    {
        if (TextUtil.HasText(message))
        {
            s_logger.ZLog(LogLevel.Warning, eventId, exception, $"{message}", context, memberName, filePath, lineNumber);
        }
    }

    /// <summary>
    /// A message counts as handled only when it was logged and a console is available at or above
    /// the console minimum level. Otherwise it is written directly to the console, attaching one
    /// first if the host supports consoles. For example, passing log false always writes directly,
    /// with the header first when it has text.
    /// </summary>
    public virtual void LogOrWriteConsole(string message, LogLevel level, bool log = true, string header = null, EventId eventId = default, object context = null, Exception exception = null)
    {
        log &= TextUtil.HasText(message);
        bool handled = log;
        if (log)
        {
            handled = ConsoleHelper.IsConsoleAvailable && !(level < HostOptions.Logging.Console.MinimumLevel);
            LogMessage(message, level, eventId, context, exception);
        }
        if (!handled)
        {
            if (!ConsoleHelper.IsConsoleAvailable && HostOptions.SupportsConsole)
            {
                AttachConsole("");
            }
            if (ConsoleHelper.IsConsoleAvailable)
            {
                if (TextUtil.HasText(header))
                {
                    System.Console.WriteLine(header);
                }
                System.Console.WriteLine(message);
            }
        }
    }

    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
    {
        s_logger.Log(logLevel, eventId, state, exception, formatter);
    }

    bool ILogger.IsEnabled(LogLevel logLevel)
    {
        return s_logger.IsEnabled(logLevel);
    }

    IDisposable ILogger.BeginScope<TState>(TState state)
    {
        return s_logger.BeginScope(state);
    }

    /// <summary>
    /// Base implementation discards the entry.
    /// </summary>
    public virtual void WriteLogEntry(string message, LogLevel level = LogLevel.Debug)
    {
    }

    /// <summary>
    /// Only the shared depth counter reaches the token; the name, detail, prefix, suffix, enabled
    /// and color arguments are not passed on.
    /// </summary>
    public static ProgressToken CreateScope(string name, string detail = null, string prefix = null, string suffix = null, bool enabled = true, ConsoleColor? foreground = default, ConsoleColor? background = default)
    {
        return new ProgressToken(ref s_scopeDepth, true);
    }

    public static ProfilingScope CreateProfilingScope(string name, string detail = null, string prefix = null, string suffix = null, bool enabled = true, ConsoleColor? foreground = default, ConsoleColor? background = default)
    {
        return new ProfilingScope(() => ref s_scopeDepth, true);
    }

    /// <summary>
    /// Adds Stopping, and gives OnStopping cancel arguments only when Cancelable is requested. A
    /// cancelled request removes Stopping again and returns. Otherwise settings are persisted
    /// through OnStarted before the process is killed (Kill flag) or exited with the given code.
    /// </summary>
    public virtual void RequestExit(ExitCode2 exitCode = default, ExitArgs options = ExitArgs.None)
    {
        using var scope = CreateScope("", "");
        RunState |= ShutdownKind.Stopping;
        CancelEventArgs args = EnumUtil.HasFlags(options, ExitArgs.Cancelable) ? new CancelEventArgs() : null;
        OnStopping(args);
        if (args?.Cancel == true)
        {
            RunState &= ~ShutdownKind.Stopping;
            return;
        }
        MarkExiting();
        OnStarted();
        if (EnumUtil.HasFlags(options, ExitArgs.Kill))
        {
            Process.GetCurrentProcess().Kill();
            return;
        }
        ExitProcess(exitCode);
    }

    protected void ExitProcess(ExitCode2 exitCode)
    {
        using var scope = CreateScope("", "");
        Environment.Exit(ExitCode2.ToInt(exitCode));
    }

    /// <summary>
    /// Starts the executable again through the shell. When arguments is null, the current
    /// command-line arguments are joined instead. A null elevated flag follows the current
    /// process's elevation, and true always requests it. If the start throws, the method returns
    /// quietly without exiting the current process.
    /// </summary>
    public virtual void RestartProcess(bool? elevated = null, string arguments = "", bool exit = true, EntryPath workingDirectory = default, ProcessStartInfo startInfo = null)
    {
        if (startInfo == null)
        {
            startInfo = new ProcessStartInfo
            {
                UseShellExecute = true,
                ErrorDialog = true,
            };
        }
        startInfo.FileName = PhysicalFileInfo.ToPathString(ExecutableLocation);
        startInfo.Arguments = arguments ?? StringHelpers.JoinRange(Environment.GetCommandLineArgs(), " ", default(IntegerRange<int>));
        if (!elevated.HasValue && DarkModeSupport.IsElevated || CollectionHelpers.ValueOr(elevated, false))
        {
            startInfo.Verb = "";
        }
        startInfo.WorkingDirectory = workingDirectory.IsEmpty ? Environment.CurrentDirectory : workingDirectory.ToString();
        try
        {
            Process.Start(startInfo);
        }
        catch
        {
            return;
        }
        if (exit)
        {
            RequestExit(default, ExitArgs.Restart);
        }
    }

    /// <summary>
    /// Runs reset, then load options, then the exit hook, skipping any step passed as None; calling
    /// it with no arguments applies all three to every scope.
    /// </summary>
    public void ApplyOverrides(SettingsScope load = SettingsScope.All, SettingsScope reset = SettingsScope.All, SettingsScope exit = SettingsScope.All)
    {
        if (reset != SettingsScope.None)
        {
            ResetSettings(reset);
        }
        if (load != SettingsScope.None)
        {
            AppSettings.SetLoadOptions(load);
        }
        if (exit != SettingsScope.None)
        {
            OnExitRequested(exit);
        }
    }

    public OutputMode LogOverrideMode
    {
        get { return _logOverrideMode; }
        protected set
        {
            // Each assignment opens a scope carrying the new mode, even when the value does not
            // change.
            using var scope = CreateScope("", "", null, $"({value})");
            _logOverrideMode = value;
        }
    }

    public static OutputMode DefaultLogMode
    {
        get
        {
            if (!ConsoleHelper.HasConsoleWindow)
            {
                return OutputMode.Hidden;
            }
            return OutputMode.Console;
        }
    }

    public OutputMode? RunMode
    {
        get
        {
            // Stays null and uncached until binding. From then on it is computed once: headless
            // runs use Console when a console redirect succeeded or a window exists, and Hidden
            // otherwise; other runs map the window mode given to the constructor.
            return _runMode ??= _isBound
                ? (HeadlessMode
                    ? (_consoleProcessId.HasValue || ConsoleHelper.HasConsoleWindow ? OutputMode.Console : OutputMode.Hidden)
                    : (OutputMode)CancelCheck.ToOutputMode(_windowMode))
                : null;
        }
        protected set { _runMode = value; }
    }

    [OptionAttribute("", "", "")]
    public bool SafeMode
    {
        get
        {
            if (!_isBound)
            {
                // Before binding, the raw arguments are scanned for the switch names, including
                // "sm", and the result is cached; after binding only the bound field counts.
                // PortableMode and SingleInstanceMode follow the same pattern.
                return _safeModeArg ??= CommandLineScanner.HasSwitch(DarkModeSupport.CommandLineArgs, false, new[] { "", "", "sm" });
            }
            return _safeMode;
        }
    }

    public virtual bool IsSafeModeActive
    {
        get { return SafeMode; }
    }

    [OptionAttribute("", "", "")]
    public bool SilentMode
    {
        // Only the bound value exists; when set, Shutdown skips its pause for Enter.
        get { return _silentMode; }
    }

    [OptionAttribute("", "", "")]
    public bool PortableMode
    {
        get
        {
            if (!_isBound)
            {
                return _portableModeArg ??= CommandLineScanner.HasSwitch(DarkModeSupport.CommandLineArgs, false, new[] { "", "", "pm" });
            }
            return _portableMode;
        }
    }

    public virtual bool UsePortablePaths
    {
        // ForcePortable wins outright; otherwise portable paths need both AllowPortable and the
        // switch. For example, the "pm" switch with AllowPortable off still gives false.
        get { return HostOptions.ForcePortable || HostOptions.AllowPortable && PortableMode; }
    }

    [OptionAttribute("", "", "")]
    public bool SingleInstanceMode
    {
        get
        {
            if (!_isBound)
            {
                return _singleInstanceModeArg ??= CommandLineScanner.HasSwitch(DarkModeSupport.CommandLineArgs, false, new[] { "", "", "om" });
            }
            return _singleInstanceMode;
        }
    }

    [OptionAttribute("", "", "")]
    public bool HeadlessMode
    {
        get { return _headlessMode; }
    }

    protected virtual string InstanceMutexName
    {
        get { return string.Concat(ProductName, ""); }
    }

    /// <summary>
    /// The lock is taken when the host policy asks for single-instance handling or the switch is
    /// set, and it is held until DisposeResources. When another process owns the lock,
    /// HandleDuplicateInstance decides whether this run may continue.
    /// </summary>
    private bool CheckSingleInstance()
    {
        using var scope = CreateScope("", "");
        if (HostOptions.SingleInstance != SingleInstancePolicy.None || SingleInstanceMode)
        {
            _instanceLock = SingleInstanceLock.Acquire(InstanceMutexName, true);
            bool isDuplicate = !_instanceLock.IsOwned;
            _instanceCheck = !isDuplicate;
            return !isDuplicate || HandleDuplicateInstance();
        }
        return true;
    }

    protected virtual bool HandleDuplicateInstance()
    {
        using var scope = CreateScope("", "");
        // The Exclusive policy or the command-line switch reports the duplicate as an error and
        // refuses the run; any other policy lets the duplicate continue.
        if (HostOptions.SingleInstance == SingleInstancePolicy.Exclusive || SingleInstanceMode)
        {
            LogOrWriteConsole(string.Concat(InstanceName, "", SingleInstanceMode ? "" : "", ""), LogLevel.Error, true, null, default, null, null);
            return false;
        }
        return true;
    }

    public virtual ClipboardProvider HostBuilder
    {
        // The base host has no builder and throws NotSupportedException on every read.
        get { throw new NotSupportedException(); }
    }

    public virtual AppSettings HostSettings
    {
        // Loaded once on first read and cached for the lifetime of the host.
        get { return _settings ?? (_settings = AppSettings.Load<AppSettings, UserSettings, RoamingSettings, MachineSettings>(true, null, null, null, null)); }
    }

    protected virtual void OnExitRequested(SettingsScope scopes)
    {
    }

    public static void Exit(ExitCode2 exitCode = default)
    {
        // Ends the process immediately with the converted code, without running any of the host's
        // stop hooks.
        Environment.Exit(ExitCode2.ToInt(exitCode));
    }
}
