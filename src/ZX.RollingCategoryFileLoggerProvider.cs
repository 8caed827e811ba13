using System.Collections.Concurrent;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using ZLogger;

/// <summary>
/// Provides a factory for creating loggers that write log entries to plain text files, with support for custom file
/// naming patterns based on category and date.
/// </summary>
/// <param name="options">
/// Configuration settings that control how and where log files are written, including category and date-based file
/// naming.
/// </param>
[ProviderAlias("RollingCategoryPlainTextFileLogger")]
public class RollingCategoryFileLoggerProvider(OptionsSource<RollingFileLoggerOptions> options) : FileLoggerProviderBase<TimeWindowFileProvider, RollingFileLoggerOptions>(options)
{
    protected sealed override Stream CreateStream(string name, string? extension, FilePath? fileNameOverride, RollingFileLoggerOptions loggerOptions)
        => new TimeWindowFileProvider(
            (date, index) => ResolveFilePath(loggerOptions, name, extension, fileNameOverride, date, index),
            CreateFileStreamOpener(loggerOptions),
            loggerOptions.RollingInterval,
            loggerOptions.RollingSizeLimit,
            loggerOptions.TimeProvider,
            loggerOptions.FileShared);

    FilePath ResolveFilePath(RollingFileLoggerOptions loggerOptions, string name, string? extension, FilePath? fileNameOverride, DateTime date, int index)
    {
        var fileName = loggerOptions.FileNameFactory(name, extension, date, index);
        if (fileName.IsHomeRelative)
        {
            return fileName;
        }

        var directory = fileNameOverride ?? loggerOptions.CategoryFilePathFactory?.Invoke(name) ?? FileLoggerOptions.DefaultFilePath;
        return FilePath.Concat(directory, fileName);
    }
}

/// <summary>
/// Provides an abstract base class for logger providers that manage logger creation and disposal, serving as the
/// foundation for custom logger provider implementations.
/// </summary>
/// <remarks>
/// Derive from this class to implement custom logger providers with specialized logger creation and filtering logic.
/// </remarks>
public abstract class LoggerProviderBase : ILoggerProvider
{
    /// <summary>
    /// Creates a new logger instance for the specified category.
    /// </summary>
    /// <param name="category">
    /// The name of the logger category to associate with the created logger instance.
    /// </param>
    /// <returns>A logger instance for the specified category, or a null logger if the category is not enabled.</returns>
    public ILogger CreateLogger(string category)
        => IsCategoryEnabled(category) ? CreateLoggerCore(category) : NullLogger.Instance;

    /// <summary>
    /// Releases all resources used by the current instance of the class.
    /// </summary>
    /// <remarks>
    /// Call this method when the object is no longer needed to free unmanaged resources and perform other
    /// cleanup operations. After calling Dispose, the object should not be used further.
    /// </remarks>
    public abstract void Dispose();

    /// <summary>
    /// Creates a new logger instance for the specified category.
    /// </summary>
    /// <param name="category">The name of the logger category to create.</param>
    /// <returns>An ILogger instance that writes log messages to the appropriate destinations for the specified category.</returns>
    protected abstract ILogger CreateLoggerCore(string category);

    /// <summary>
    /// Determines whether a logger instance should be created for the specified category.
    /// </summary>
    /// <param name="category">The name of the logging category for which to determine logger creation.</param>
    /// <returns>True if a logger should be created for the specified category; otherwise, false.</returns>
    protected virtual bool IsCategoryEnabled(string category) => true;
}

/// <summary>
/// Provides options for filtering loggers in a logging provider.
/// </summary>
/// <remarks>If the filter is not set, all loggers are included.</remarks>
public abstract class CategoryFilterBase
{
    /// <summary>
    /// Gets or sets the filter predicate used to determine whether a specific logger should record log entries.
    /// </summary>
    [JsonPropertyName("")]
    public Func<string, bool>? CategoryFilter { get; set; }
}

public class FilteredNullLoggerProvider : LoggerProviderBase
{
    readonly CategoryFilterSettings options;

    public FilteredNullLoggerProvider(CategoryFilterSettings options)
    {
        this.options = options;
    }

    protected override sealed bool IsCategoryEnabled(string category) => options.CategoryFilter?.Invoke(category) ?? true;

    protected override ILogger CreateLoggerCore(string category) => NullLogger.Instance;

    public override void Dispose()
    {
    }
}

public class CategoryFilterSettings : CategoryFilterBase
{
}

public abstract class CachedLoggerProviderBase : LoggerProviderBase
{
    protected static ConcurrentDictionary<string, FilePath>? FileNameCache;
}

/// <summary>
/// Base class for logger providers that write the log entries of each category to its own file.
/// </summary>
/// <remarks>
/// Log entries are queued and written by a background processor per category. Call DisposeAsync to ensure that all
/// queued log entries are flushed to disk.
/// </remarks>
public abstract class FileLoggerProviderBase<T0, T1>(OptionsSource<T1> c) : CachedLoggerProviderBase, ISupportExternalScope, IAsyncDisposable
    where T0 : Stream
    where T1 : FileLoggerOptions
{
    readonly OptionsSource<T1> options = c;
    protected IExternalScopeProvider? ScopeProvider;
    readonly ConcurrentDictionary<string, (ZLoggerLogger Logger, ChannelLogProcessor Processor, string? FileName)> loggers = new(StringComparer.Ordinal);
    bool shutdown;

    protected abstract Stream CreateStream(string name, string? extension, FilePath? fileNameOverride, T1 options);

    protected T1 ResolveOptions(string category)
        => options.FixedValue ?? options.Factory!.Invoke(category);

    protected FileOpenOptions CreateFileStreamOpener(T1 options)
        => new(
            options.Truncate ? FileMode.Create : FileMode.Append,
            options.Truncate ? FileAccess.ReadWrite : FileAccess.Write,
            FileShare.Read,
            1,
            FileOptions.None,
            default(UnixFileMode?),
            default(ByteSize));

    protected sealed override bool IsCategoryEnabled(string category) => options.CategoryFilter?.Invoke(category) ?? true;

    protected sealed override ILogger CreateLoggerCore(string category)
    {
        if (shutdown)
        {
            throw new InvalidOperationException(); // already shutting down.
        }

        string? fileName = null;
        var provider = ResolveOptions(category);
        var parsed = StringSplitHelpers.SplitLastChar(category, ':', false, false);
        var c2 = parsed.Item1;
        fileName = parsed.Item2;

        ChannelLogProcessor? processor = default;
        ILogger logger;
        lock (options)
        {
            if (loggers.TryGetValue(c2, out var v))
            {
                if (StringHelpers.EqualsWithComparison(v.FileName, fileName, StringComparison.Ordinal, true))
                {
                    return v.Logger;
                }

                processor = v.Processor;
            }

            var tu = CreateLoggerEntry(category, c2, fileName, provider);
            loggers[c2] = tu;
            logger = tu.Logger;
        }

        if (processor != null)
        {
            processor.DisposeAsync().AsTask().Wait();
        }

        return logger;
    }

    (ZLoggerLogger Logger, ChannelLogProcessor Processor, string? FileName) CreateLoggerEntry(string z, string c, string? e, T1 options)
    {
        FilePath? fileNameOverride = null;
        FilePath cached = default;
        if (FileNameCache?.TryRemove(z, out cached) ?? false)
        {
            fileNameOverride = cached;
        }

        var processor = new ChannelLogProcessor(() => CreateStream(c, e, fileNameOverride, options), options);
        var factory = new ZLoggerLogger(c, processor, options, options.IncludeScopes ? ScopeProvider : null);
        return (factory, processor, e);
    }

    public sealed override void Dispose()
    {
        shutdown = true;

        foreach (var item in loggers)
        {
            item.Value.Processor.DisposeAsync().AsTask().Wait();
        }
    }

    public async ValueTask DisposeAsync()
    {
        shutdown = true;

        foreach (var item in loggers)
        {
            await item.Value.Processor.DisposeAsync().ConfigureAwait(false);
        }
    }

    public void SetScopeProvider(IExternalScopeProvider? scopeProvider)
    {
        ScopeProvider = scopeProvider;
    }
}

/// <summary>
/// Base class for configuring logger provider options that control log output to text files.
/// </summary>
/// <remarks>
/// Either a fixed set of options or a factory that selects the options for each category is used.
/// </remarks>
/// <typeparam name="T0"></typeparam>
public class OptionsSource<T0> : CategoryFilterBase
    where T0 : FileLoggerOptions
{
    /// <summary>
    /// Gets the options used for every category, if any.
    /// </summary>
    public T0? FixedValue { get; }

    /// <summary>
    /// Gets or sets the function that selects the options for a category.
    /// </summary>
    [JsonPropertyName("")]
    public Func<string, T0>? Factory { get; set; }
}
