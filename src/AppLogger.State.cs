using System;
using System.Collections.Generic;
using System.CommandLine;
using System.CommandLine.Invocation;
using System.CommandLine.Parsing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

// The fields of AppLogger that its parts use, the console attach the command line asks for (ConfigureHost), and the
// names its parts read what others set under.
public abstract partial class AppLogger
{
    private static AppLogger current;
    private static string[] arguments;
    private static UnixTimestamp startTime;
    private static bool isStarted;
    private static ILogger logger;
    private static NullCategoryLogger wrappedLogger;
    private static ILoggerFactory loggerFactory;
    private static int scopeCounter;
    private static int logCallCount;

    private readonly Lock syncRoot;
    private SyncState mode;
    private AppSettings4 settings;
    private HostServices hostServices;
    private Options state;
    private Tier minimumLevel;
    private AppHost commandLine;
    private RootCommand rootCommand;
    private InvocationContext invocationContext;
    private ParseResult parseResult;
    private IReadOnlyList<string> unmatchedTokens;
    private ServiceCollection services;
    private ConfigurationManager configuration;
    private AppHostEnvironment hostEnvironment;
    private protected IDisposable disposableHost;
    private AppSettings5 factory;
    private ValueSettingBase host;
    private bool isBound;

    private string tag;
    private LogLevel? minimumLevelOverride;
    private string categoryFilter;
    private AppPath processIdentity;
    private DisplayItem productInfo;
    private Version assemblyVersion;
    private bool isLoaded;
    private bool isPromptEnabled;
    private bool? cachedPromptEnabled;
    private bool isQuiet;
    private bool? cachedQuiet;
    private bool isStrict;
    private ulong flags;
    private SingleInstanceLock instanceLock;
    private bool? isDuplicateInstance;
    private StorageLocation primaryTarget;
    private StorageLocation secondaryTarget;
    private string label;
    private Tier? cachedLevel;
    private int? consoleOverride;
    private bool consoleChecked;
    private bool? cachedFlag;
    private bool outputFlag;
    private string resolvedSettingsPath;
    private bool? settingsPathFound;

    private static AppLogger instance => current;

    private static UnixTimestamp startedAt => startTime;

    private bool isConfigured => isBound;

    private bool settingsPathFixed => isBound;

    private SyncState sourceKind => mode;

    private bool hasKnownRoot => isBound;

    private bool? isEnabledOverride => isDuplicateInstance;

    private int? exitCode => consoleOverride;

    public bool IsInitialized => isBound;

    private string[] commandLineArgs => arguments;

    public AppHostEnvironment HostEnvironment => hostEnvironment;

    private static ConfigurationManager sharedConfiguration => current?.configuration;

    public virtual DirectoryEntry ContentRoot => BaseDirectory;

    IDisposable ILogger.BeginScope<TState>(TState state) => logger.BeginScope(state);

    // Attaches the console the command line asks for (a process id, or the parent's when empty).
    private void ConfigureHost(string request)
    {
        using var scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, string.Concat("(", request, ")"));
        bool firstCall = !consoleChecked;
        consoleChecked = true;
        if (!(firstCall || request != null))
            return;
        request ??= ResolvedSettingsPath;
        if (request == null || ConsoleHelper.HasConsoleWindow)
            return;
        int processId = -1;
        bool attached = StringHelpers.IsNullOrEmptyText(request)
            ? ConsoleHelper.TryRedirectConsole(processId, true, OnConsoleAttachFailed) || ConsoleHelper.TryRedirectConsole(processId = 0, true, OnConsoleAttachFailed)
            : int.TryParse(request, out processId) && ConsoleHelper.TryRedirectConsole(processId, true, OnConsoleAttachFailed);
        consoleOverride = attached ? processId : null;
    }

    private void OnConsoleAttachFailed(Exception exception)
    {
        LogError(Decoder2.Decode(""), default, exception);
    }
}
