/*
 * Builds the host's logging pipeline and offers logging, exit and restart helpers on top of it.
 * ApplyConfiguration adds logging to a service collection and builds a provider from it. From that
 * provider it takes the logger factory, creates the instance's logger and a wrapper, and may
 * install one of them as LoggerBase.Current. The sink callbacks (console formatter, rolling-file
 * options, event-log filter) are handed to the logging builder and run when the providers are
 * created. The Log* and ILogger members forward to the stored logger, so ApplyConfiguration must
 * run before them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Logging.EventLog;
using ZLogger;
using ZLogger.Formatters;
using ZLogger.Providers;

public abstract partial class AppLogger : IHostConfiguration, ILogger
{
    /// <summary>
    /// Each sink is added only when its LevelSet's IsEnabled accepts the predicate given. Every
    /// predicate requires the instance's MinimumLevel to differ from None. A null MinimumLevel
    /// counts as Trace here, because GetValueOrDefault on a null LogLevel? yields 0.
    /// </summary>
    protected virtual void ConfigureLogging(ILoggingBuilder builder)
    {
        // Released in the finally block so the scope ends even when a provider registration
        // throws.
        RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""));
        try
        {
            LoggingSettings settings = Options.Logging;
            LevelSet sink;
            // The console provider also needs a console and a user filter level below None. With a
            // level of None the console is skipped even when the sink reports enabled.
            if (ConsoleHelper.IsConsoleAvailable)
            {
                sink = settings.FileSink;
                if (sink.IsEnabled(() => instance.MinimumLevel.GetValueOrDefault() != LogLevel.None
                                         && instance.Factory.User.Filters.MicrosoftLevel < LogLevel.None))
                {
                    builder.AddZLoggerConsole(ConfigureConsoleOptions);
                }
            }

            if (ShouldFilter)
            {
                // Only the callback is registered here. ConfigureFileOptions runs later, when the
                // provider builds its options.
                LoggerFormatting.AddZLoggerProviderWith(builder, new Action<OptionsSource<RollingFileLoggerOptions>, IServiceProvider>(ConfigureFileOptions));
            }

            sink = settings.EventSink;
            if (sink.IsEnabled(() => instance.MinimumLevel.GetValueOrDefault() != LogLevel.None))
            {
                builder.AddEventSourceLogger();
            }

            // The EventLog provider writes to the Windows Event Log, so it is registered only on
            // Windows.
            if (PlatformInfo.Windows)
            {
                sink = settings.DebugSink;
                if (sink.IsEnabled(() => instance.MinimumLevel.GetValueOrDefault() != LogLevel.None))
                {
                    builder.AddEventLog(ConfigureEventLogFilter);
                }
            }

            sink = settings.ErrorSink;
            if (sink.IsEnabled(() => instance.MinimumLevel.GetValueOrDefault() != LogLevel.None
                                     && instance.Factory.User.Filters.SystemLevel < LogLevel.None))
            {
                // Registered only when the system filter level is below None, in addition to the
                // MinimumLevel check.
                LoggerFormatting.AddZLoggerProvider(builder, new Action<CategoryFilterSettings, IServiceProvider>(ConfigureUnusedSink));
            }
        }
        finally
        {
            scope.Release();
        }
    }

    private void ApplyConfiguration(IConfiguration configuration)
    {
        RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""));
        try
        {
            // The field is reused once set, so a repeated call adds a second logging registration
            // to the same collection but builds a fresh provider and factory.
            ServiceCollection serviceCollection = services ??= new ServiceCollection();
            serviceCollection.AddLogging(builder => ConfigureLogging(builder, configuration?.GetSection(Decoder2.Decode(""))));

            // The factory is kept in the loggerFactory field as well as the local, so the loggers
            // created below share its lifetime.
            ILoggerFactory factory = loggerFactory = serviceCollection.BuildServiceProvider().GetRequiredService<ILoggerFactory>();
            logger = factory.CreateLogger(Decoder2.Decode(""));
            wrappedLogger = new NullCategoryLogger(factory);

            // A null Name leaves LoggerBase.Current as it was. Two specific names pick the stored
            // logger or the wrapper. Any other text creates a new logger with that category.
            string name = Options.Logging.Name;
            if (name != null)
            {
                ILogger selected;
                if (name == Decoder2.Decode(""))
                {
                    selected = logger;
                }
                else if (name == Decoder2.Decode(""))
                {
                    selected = wrappedLogger;
                }
                else if (name == "")
                {
                    selected = NullLogger.Instance;
                }
                else
                {
                    selected = factory.CreateLogger(name);
                }

                LoggerBase.Current = selected;
            }
        }
        finally
        {
            scope.Release();
        }
    }

    protected virtual void ConfigureConsoleOptions(ZLoggerConsoleOptions options, IServiceProvider serviceProvider)
    {
        RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""));
        try
        {
            // The prefix template has five placeholders, indexed 0 to 4, with literals between
            // them and a line break at the end. FormatLogLine fills them per entry. The suffix has
            // one placeholder, filled by FormatSuffix.
            options.UsePlainTextFormatter(formatter =>
            {
                var prefix = new MessageTemplateHandler(11, 5);
                prefix.AppendFormatted(0, 0, null);
                prefix.AppendFormatted(1, 0, Decoder2.Decode(""));
                prefix.AppendLiteral(Decoder2.Decode(""));
                prefix.AppendFormatted(2, 0, Decoder2.Decode(""));
                prefix.AppendLiteral(Decoder2.Decode(""));
                prefix.AppendFormatted(3, 0, null);
                prefix.AppendLiteral(Decoder2.Decode(""));
                prefix.AppendFormatted(4, 0, null);
                prefix.AppendLiteral("\r\n");
                formatter.SetPrefixFormatter(prefix, new MessageTemplateFormatter(FormatLogLine));

                var suffix = new MessageTemplateHandler(2, 1);
                suffix.AppendFormatted(0, 0, null);
                suffix.AppendLiteral("\r\n");
                formatter.SetSuffixFormatter(suffix, new MessageTemplateFormatter(FormatSuffix));
            });

            // With a positive capacity, a full background buffer makes the writer wait instead of
            // dropping entries. Zero or a negative value keeps ZLogger's default buffer behaviour.
            int capacity = Options.Logging.Capacity;
            if (capacity > 0)
            {
                options.FullMode = BackgroundBufferFullMode.Block;
                options.BackgroundBufferCapacity = capacity;
            }
        }
        finally
        {
            scope.Release();
        }
    }

    protected virtual void ConfigureFileOptions(OptionsSource<RollingFileLoggerOptions> options, IServiceProvider serviceProvider)
    {
        RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""));
        try
        {
            // DefaultFilePath is static, so this path applies to every FileLoggerOptions created
            // afterwards, not just this provider.
            FileLoggerOptions.DefaultFilePath = LogDirectory.PathValue;
            options.CategoryFilter = IsCategoryEnabled;
            options.Factory = FileLoggerConfig.GetOptions;
        }
        finally
        {
            scope.Release();
        }
    }

    /// <summary>
    /// Prefixes are tested in order with ordinal comparison, and the first match decides. A
    /// category matching neither prefix uses FallbackLevel. For example, a FallbackLevel of None
    /// rejects it and Warning accepts it.
    /// </summary>
    private bool IsCategoryEnabled(string category)
    {
        if (StringHelpers.StartsWithOrdinal(category, Decoder2.Decode("")))
        {
            return Options.Logging.ConsoleSink.DefaultLevel < LogLevel.None;
        }

        if (StringHelpers.StartsWithOrdinal(category, Decoder2.Decode("")))
        {
            return ShouldFilterLevel;
        }

        return Options.Logging.ConsoleSink.FallbackLevel < LogLevel.None;
    }

    protected virtual void ConfigureUnusedSink(CategoryFilterSettings settings, IServiceProvider serviceProvider)
    {
        RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), "-");
        try
        {
        }
        finally
        {
            scope.Release();
        }
    }

    protected virtual void ConfigureEventLogFilter(EventLogSettings settings)
    {
        RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""));
        try
        {
            // A message passes when its category's configured DebugSink level is at or below the
            // message level. If that level is the default, MinimumLevel must also not exceed it.
            // Example: default Information, MinimumLevel Warning, message Information gives true,
            // isDefault, then Warning > Information, so it is rejected. An unset MinimumLevel lets
            // it pass.
            settings.Filter = (category, level) =>
            {
                if (global::LoggingSettings.Instance.DebugSink.GetLevel(category, out bool isDefault) <= level)
                {
                    if (isDefault)
                    {
                        LogLevel? minimum = Current.MinimumLevel;
                        return !(minimum.HasValue && minimum.GetValueOrDefault() > level);
                    }

                    return true;
                }

                return false;
            };
        }
        finally
        {
            scope.Release();
        }
    }

    /// <summary>
    /// The empty-string argument to InterpolatedStringHandlerArgument names the receiver. The
    /// handler is therefore built from this instance and level before the body runs. The caller
    /// attributes fill in member, file and line.
    /// </summary>
    public void LogInterpolated(LogLevel level, [InterpolatedStringHandlerArgument("", "level")] ref ZLoggerInterpolatedStringHandler message, EventId eventId = default, object context = null, Exception exception = null,
        [CallerMemberName] string memberName = null, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNumber = 0)
    {
        logger.ZLog(level, eventId, exception, ref message, context, memberName, filePath, lineNumber);
    }

    public void LogInformation(string message, LogLevel level = LogLevel.Information, EventId eventId = default, object context = null, Exception exception = null,
        [CallerMemberName] string memberName = null, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNumber = 0)
    {
        // Messages for which HasText is false are dropped. The text is passed as a single
        // interpolated value, so any braces in it are not parsed as a template.
        if (StringHelpers.HasText(message))
        {
            logger.ZLog(level, eventId, exception, $"{message}", context, memberName, filePath, lineNumber);
        }
    }

    public void LogError(string message, EventId eventId = default, Exception exception = null, object context = null,
        [CallerMemberName] string memberName = null, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNumber = 0)
    {
        if (StringHelpers.HasText(message))
        {
            logger.ZLog(LogLevel.Error, eventId, exception, $"{message}", context, memberName, filePath, lineNumber);
        }
    }

    public void LogCritical([InterpolatedStringHandlerArgument("")] ref ZLoggerCriticalInterpolatedStringHandler message, EventId eventId = default, Exception exception = null, object context = null,
        [CallerMemberName] string memberName = null, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNumber = 0)
    {
        // The critical handler wraps an inner ZLogger handler, which is passed on by reference so
        // the formatted parts are not copied.
        logger.ZLog(LogLevel.Critical, eventId, exception, ref message.InnerHandler, context, memberName, filePath, lineNumber);
    }

    public void LogCriticalMessage(string message, EventId eventId = default, Exception exception = null, object context = null,
        [CallerMemberName] string memberName = null, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNumber = 0)
    {
        if (StringHelpers.HasText(message))
        {
            logger.ZLog(LogLevel.Critical, eventId, exception, $"{message}", context, memberName, filePath, lineNumber);
        }
    }

    /// <summary>
    /// Sketch: handled becomes true only when log is requested, the message has text, a console
    /// exists and level is not below FileSink.DefaultLevel. Example: Debug against a default of
    /// Information is logged and then also printed to the console. With no console and dialogs
    /// enabled, ConfigureHost runs, and nothing is printed.
    /// </summary>
    public virtual void WriteLogWithFallback(string message, LogLevel level, bool log = true, string header = null, EventId eventId = default, object context = null, Exception exception = null)
    {
        log &= StringHelpers.HasText(message);
        bool handled = log;
        if (log)
        {
            handled = ConsoleHelper.IsConsoleAvailable && !(level < Options.Logging.FileSink.DefaultLevel);
            LogInformation(message, level, eventId, context, exception);
        }

        if (!handled)
        {
            // This branch also runs when log is false, so a message that was never logged can
            // still reach the console.
            if (!ConsoleHelper.IsConsoleAvailable && Options.UseDialogs)
            {
                ConfigureHost(Decoder2.Decode(""));
            }

            if (ConsoleHelper.IsConsoleAvailable)
            {
                if (StringHelpers.HasText(header))
                {
                    Console.WriteLine(header);
                }

                Console.WriteLine(message);
            }
        }
    }

    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
    {
        logger.Log(logLevel, eventId, state, exception, formatter);
    }

    bool ILogger.IsEnabled(LogLevel logLevel)
    {
        return logger.IsEnabled(logLevel);
    }

    public virtual void LogDebug(string message, LogLevel level = LogLevel.Debug)
    {
    }

    /// <summary>
    /// All parameters are ignored. Each call returns a new RefCursor over the shared static
    /// scopeCounter, so the caller must Release it.
    /// </summary>
    public static RefCursor EnterLogScope(string name = null, string category = null, string suffix = null, string details = null, bool enabled = true,
        ConsoleColor? foreground = null, ConsoleColor? background = null)
    {
        return new RefCursor(ref scopeCounter, true);
    }

    public static CounterScope CreateCounterScope(string name = null, string category = null, string suffix = null, string details = null, bool enabled = true,
        ConsoleColor? foreground = null, ConsoleColor? background = null)
    {
        // Like EnterLogScope, the arguments are ignored. The scope works on the counter reached
        // through LogCallCountRef.
        return new CounterScope(new RefReturnFunc<int>(LogCallCountRef), true);
    }

    /// <summary>
    /// Exiting is set before OnStopping so handlers can see it. Cancel is offered only with the
    /// Cancelable flag. A cancel clears the flag and returns with the process still running.
    /// </summary>
    public virtual void RequestExit(ResultCode2 code = default, ExportMode mode = default)
    {
        RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""));
        try
        {
            State |= global::Options.Exiting;
            CancelEventArgs args = EnumHelpers.HasFlag(mode, ExportMode.Cancelable) ? new CancelEventArgs() : null;
            OnStopping(args);
            if (args?.Cancel == true)
            {
                State &= ~global::Options.Exiting;
                return;
            }

            // MarkStopping and Shutdown both run before the process ends, whether it is killed or
            // exited.
            MarkStopping();
            Shutdown();
            if (EnumHelpers.HasFlag(mode, ExportMode.Immediate))
            {
                // Immediate mode kills the process after Shutdown instead of exiting with the
                // result code.
                Process.GetCurrentProcess().Kill();
                return;
            }

            ExitProcess(code);
        }
        finally
        {
            scope.Release();
        }
    }

    protected void ExitProcess(ResultCode2 code)
    {
        RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""));
        try
        {
            // The ResultCode2 value is converted to the integer exit code that Environment.Exit
            // needs.
            Environment.Exit(ResultCode2.ToInt(code));
        }
        finally
        {
            scope.Release();
        }
    }

    public virtual void RestartApplication(bool? elevated = null, string arguments = "", bool exitCurrent = true, FilePath workingDirectory = default, ProcessStartInfo startInfo = null)
    {
        if (startInfo == null)
        {
            // UseShellExecute must be true for the Verb set below to take effect when the process
            // starts.
            startInfo = new ProcessStartInfo { UseShellExecute = true, ErrorDialog = true };
        }

        startInfo.FileName = AppPath.ToPathString(ProcessIdentity);
        // A null value rebuilds the arguments from the current command line, joined with spaces.
        // The default empty string starts the new process with no arguments.
        startInfo.Arguments = arguments ?? StringHelpers.JoinRange(Environment.GetCommandLineArgs(), " ", default(IntegerRange<int>));
        // With elevated left null, the privileged state of the current process decides. True
        // always sets the verb and false never does.
        if (!elevated.HasValue && PlatformInfo.IsPrivileged || CoreHelpers.ValueOrDefault(elevated, false))
        {
            startInfo.Verb = Decoder2.Decode("");
        }

        startInfo.WorkingDirectory = workingDirectory.IsWorkingDirectory ? Environment.CurrentDirectory : workingDirectory.ToString();
        try
        {
            Process.Start(startInfo);
        }
        catch
        {
            // If the start fails, the method returns before exitCurrent is checked, so the current
            // process keeps running.
            return;
        }

        if (exitCurrent)
        {
            RequestExit(default, ExportMode.Restarting);
        }
    }

    /// <summary>
    /// A zero argument skips its step. The steps run in the order folders, settings, storage.
    /// </summary>
    public void ApplyOptions(StorageLocation settings = StorageLocation.All, StorageLocation folders = StorageLocation.All, StorageLocation storage = StorageLocation.All)
    {
        if (folders != 0)
        {
            EnsureSpecialFolders(folders);
        }

        if (settings != 0)
        {
            AppSettings5.SetFlags(settings);
        }

        if (storage != 0)
        {
            OnHostCompleted(storage);
        }
    }

    public virtual bool TryHandle(bool force)
    {
        return false;
    }

    public Tier MinimumLevel2
    {
        get
        {
            return minimumLevel;
        }
        protected set
        {
            // The new value goes into the scope's details text before it is assigned.
            RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, $"({value})");
            try
            {
                minimumLevel = value;
            }
            finally
            {
                scope.Release();
            }
        }
    }

    public static Tier DefaultLevel
    {
        get
        {
            // Without a console window the default is Silent; with one it is Default.
            if (!ConsoleHelper.HasConsoleWindow)
            {
                return Tier.Silent;
            }

            return Tier.Default;
        }
    }

    public Tier? EffectiveLevel
    {
        get
        {
            // The level is cached once computed. Before initialization the result is null and is
            // stored as null, so the next read computes it again.
            Tier? level = cachedLevel;
            if (!level.HasValue)
            {
                Tier? computed = null;
                if (IsInitialized)
                {
                    // In strict mode a console override or a console window gives Default, and
                    // otherwise Silent. In non-strict mode the level is mapped from sourceKind.
                    computed = IsStrict
                        ? (consoleOverride.HasValue || ConsoleHelper.HasConsoleWindow ? Tier.Default : Tier.Silent)
                        : (Tier)FolderMapping.MapSourceKind(sourceKind);
                }

                cachedLevel = computed;
                return computed;
            }

            return level;
        }
        // Setting null clears the cache and makes the next read compute the level again.
        protected set
        {
            cachedLevel = value;
        }
    }

    [CliOption("", "", "")]
    [JsonPropertyName("")]
    public bool ShouldWriteOutput
    {
        get
        {
            // Before initialization the command line is checked once for the listed flags and the
            // result is cached. After initialization the value last assigned through the setter is
            // returned instead.
            if (!IsInitialized)
            {
                // Read before the HasValue test, but used only when a cached value exists.
                bool flag = cachedFlag.GetValueOrDefault();
                if (!cachedFlag.HasValue)
                {
                    flag = OptionMatcher.HasFlag(PlatformInfo.CommandLine, false, new[] { Decoder2.Decode(""), Decoder2.Decode(""), "" });
                    cachedFlag = flag;
                    return flag;
                }

                return flag;
            }

            return outputFlag;
        }
        set
        {
            outputFlag = value;
        }
    }

    /// <summary>
    /// Derived classes can override this; here it just follows ShouldWriteOutput.
    /// </summary>
    public virtual bool IsActive
    {
        get
        {
            return ShouldWriteOutput;
        }
    }
}
