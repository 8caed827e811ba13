/*
 * Holds the command-line and JSON options of an abstract logger and resolves file paths from a
 * known root or from a command-line option. It also handles unhandled exceptions and builds the
 * logging pipeline. A domain-level unhandled exception goes to OnDomainUnhandledException, which
 * wraps a real Exception in ErrorInfo2 and passes it through HandleUnhandledException to the
 * overridable OnUnhandledException; that logs it as critical and records the UnhandledException
 * state. ConfigureLogging first calls ConfigureProviders for the base rules, then adds any
 * configuration, then calls ConfigureFilters, so filter rules come after the provider rules.
 * Identity, product and version values are computed on first access and then cached in fields.
 */
#pragma warning disable SA1400
#pragma warning disable IDE1006
#pragma warning disable CA2254 // Definitely correct, but constant messages are intended!
#pragma warning disable SA1601

using System;
using System.Reflection;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

public abstract partial class AppLogger : IHostConfiguration, Microsoft.Extensions.Logging.ILogger
{
    [CliOption("", "", "")]
    [JsonPropertyName(nameof(Tag))]
    public string Tag
    {
        get => tag;
        set => tag = value;
    }

    /// <summary>
    /// Without a known root, the directory comes from the first of the three option names found on
    /// the command line, and that option's value is also written back through rootDirectory. If
    /// none is found, supplyDefault is called.
    /// </summary>
    protected DirectoryEntry ResolvePath(
        Func<DirectoryEntry> supplyDefault,
        ref string rootDirectory,
        string fileName,
        string optionName,
        string optionAlias,
        string optionShortAlias)
    {
        if (!hasKnownRoot)
        {
            if (!OptionMatcher.TryGetOptionValue(PlatformInfo.CommandLine, out var optionValue, new[] { optionName, optionAlias, optionShortAlias }))
                return supplyDefault.Invoke();

            // This joins with a literal "/" rather than FilePath.DirectorySeparatorString.
            return MatchFlagHelpers.GetDirectory(string.Concat(rootDirectory = optionValue, "/", fileName), true);
        }

        // With a known root, the root and file name are joined with the separator, skipping empty
        // parts; if GetDirectory returns null, the default is used.
        return MatchFlagHelpers.GetDirectory(StringHelpers.JoinNonEmpty(rootDirectory, fileName, FilePath.DirectorySeparatorString), true) ?? supplyDefault.Invoke();
    }

    protected void LogCriticalException(Exception ex, bool fatalCondition = false)
    {
        // The two messages differ only in the trailing period. Through OnUnhandledException,
        // fatalCondition is error.IsHandled, which is set from IsTerminating.
        if (fatalCondition)
            this.LogCritical($"Critical exception '{ex.GetType().Name}' thrown with message: '{ex.Message}'.", exception: ex);
        else
            this.LogCritical($"Critical exception '{ex.GetType().Name}' thrown with message: '{ex.Message}'", exception: ex);
    }

    protected void HandleUnhandledException(object sender, ErrorInfo2 error)
    {
        using var __ = EnterLogScope();

        OnUnhandledException(sender, error);
    }

    protected virtual void OnUnhandledException(object sender, ErrorInfo2 error)
    {
        LogCriticalException(error.Error, error.IsHandled);
        AddState(global::Options.UnhandledException);
    }

    private void OnDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        using var __ = EnterLogScope();

        if (e.ExceptionObject is Exception ex)
        {
            // IsHandled carries the runtime's IsTerminating flag into ErrorInfo2.
            HandleUnhandledException(sender, new ErrorInfo2(ex) { IsHandled = e.IsTerminating });
            return;
        }

        // ExceptionObject need not be an Exception, so this path logs a fixed message instead.
        LogCriticalMessage("Unhandled exception of unknown type was thrown.");
        AddState(global::Options.UnhandledException);

        // When the runtime is terminating the process, only the exit code is set; otherwise a
        // normal exit is requested with the same code.
        if (e.IsTerminating)
            Environment.ExitCode = ResultCode2.ToInt(ResultCode2.Two);
        else
            RequestExit(ResultCode2.Two);
    }

    public virtual AppPath ProcessIdentity => processIdentity ?? (processIdentity = AppPath.FromNullablePath(Environment.ProcessPath));

    public virtual DisplayItem ProductInfo => productInfo ?? (productInfo = new DisplayItem(ProcessIdentity.NameWithoutExtension, ProcessIdentity.NameWithoutExtension, null, null));

    protected virtual string ApplicationName2 => ProductInfo?.Spec?.PackageName ?? "";
    public virtual string ExecutablePath => ProductInfo?.Name ?? ProcessIdentity.NameWithoutExtension;

    public string RootName => ProductInfo?.Suffix ?? ProcessIdentity.NameWithoutExtension;

    public virtual string FullVersionString
        => StringHelpers.JoinSpan(" ", [ProductInfo?.Spec?.PackageName ?? "", ExecutablePath, "v.", AssemblyVersion.ToString(4)]);

    /// <summary>
    /// If the executing assembly has no version, VersionBounds.MaxVersion is used and cached.
    /// </summary>
    public virtual Version AssemblyVersion => assemblyVersion ?? (assemblyVersion = Assembly.GetExecutingAssembly()?.GetName().Version ?? VersionBounds.MaxVersion);
    /// <summary>
    /// Stages 0 and 1, and any negative stage, count as production.
    /// </summary>
    public virtual bool IsProduction => Factory.RecentFolders.Stage < 2;

    public bool? IsEnabledOverride => isEnabledOverride;
    public static Microsoft.Extensions.Logging.ILoggerFactory LoggerFactory => loggerFactory;
    public NullCategoryLogger LoggingSettings => wrappedLogger;

    [CliOption("", "", "")]
    [JsonPropertyName(nameof(MinimumLevel))]
    public LogLevel? MinimumLevel
    {
        get => minimumLevelOverride;
        set => minimumLevelOverride = value;
    }

    [CliOption("", "", "")]
    [JsonPropertyName(nameof(CategoryFilter))]
    public string CategoryFilter
    {
        get => categoryFilter;
        set => categoryFilter = value;
    }

    /// <summary>
    /// True only if the console sink filter is below None, MinimumLevel is not None, and there is a
    /// reason to filter: category text, a MinimumLevel below None, or a default level below None.
    /// With MinimumLevel null, null != None holds but null &lt; None is false. For example, with no
    /// category filter and DefaultLevel None, the result is false.
    /// </summary>
    protected bool ShouldFilterLevel
        => ((Options.Logging.ConsoleSink.FilterLevel < LogLevel.None)
        && (MinimumLevel != LogLevel.None)
        && (StringHelpers.HasText(CategoryFilter)
        || (MinimumLevel < LogLevel.None)
        || (Factory.RecentFolders.LogLevels.DefaultLevel < LogLevel.None)));
    protected bool ShouldFilter => (Options.Logging.ConsoleSink.IsDefaultEnabled || ShouldFilterLevel);

    /// <summary>
    /// Microsoft.Extensions.Logging picks the last of equally specific rules, so rules from
    /// ConfigureFilters take precedence over same-provider rules from ConfigureProviders and the
    /// configuration.
    /// </summary>
    protected void ConfigureLogging(ILoggingBuilder builder, IConfiguration? baseConfigurationToUse = null)
    {
        using var __ = EnterLogScope();

        ConfigureProviders(builder);

        if (baseConfigurationToUse != null)
            builder.AddConfiguration(baseConfigurationToUse);

        ConfigureFilters(builder);
        ConfigureLogging(builder);
    }
    protected virtual void ConfigureProviders(ILoggingBuilder loggingBuilder)
    {
        using var __ = EnterLogScope();

        var ___runTimeDefinitions = Options.Logging;
        var ___minimumLevel = ___runTimeDefinitions.MinLevel;
        var ___fallback = ___runTimeDefinitions.DefaultLevel;

        // Configure base logging functionality.
        loggingBuilder.AddFilter(null, ___minimumLevel);

        if (___runTimeDefinitions.FileSink.AnyEnabled)
            ___runTimeDefinitions.FileSink.AddFilters<ZLogger.Providers.ZLoggerConsoleLoggerProvider>(loggingBuilder);
        // The console sink's rules are added when it is enabled by default or when
        // ShouldFilterLevel holds.
        if (ShouldFilter)
            ___runTimeDefinitions.ConsoleSink.AddFilters<RollingCategoryFileLoggerProvider>(loggingBuilder);
        if (___runTimeDefinitions.EventSink.AnyEnabled)
            ___runTimeDefinitions.EventSink.AddFilters<Microsoft.Extensions.Logging.EventSource.EventSourceLoggerProvider>(loggingBuilder);

        if (PlatformInfo.Windows)
            if (___runTimeDefinitions.DebugSink.AnyEnabled)
                ___runTimeDefinitions.DebugSink.AddFilters<Microsoft.Extensions.Logging.EventLog.EventLogLoggerProvider>(loggingBuilder);

        if (___runTimeDefinitions.ErrorSink.AnyEnabled)
            ___runTimeDefinitions.ErrorSink.AddFilters<FilteredNullLoggerProvider>(loggingBuilder);
    }
}
