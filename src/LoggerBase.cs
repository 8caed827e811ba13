/*
 * Base for the project's loggers. It stores a category name and a minimum level, answers IsEnabled
 * against that level, returns no scope, and leaves Log to subclasses. Current lazily picks one
 * process-wide logger and caches it: the console logger when console output exists, otherwise the
 * null logger.
 */
using System;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

public abstract class LoggerBase : ILogger
{
    private static ILogger? _current;

    protected readonly string? categoryName;
    protected readonly LogLevel minimumLevel;

    protected LoggerBase(string? categoryName = null, LogLevel minimumLevel = LogLevel.Trace)
    {
        this.categoryName = categoryName;
        this.minimumLevel = minimumLevel;
    }

    /// <summary>
    /// default console logger
    /// </summary>
    public static ILogger Current
    {
        get
        {
            // The first read fixes the choice, and later console changes are not re-checked.
            // Assigning null makes the next read run the selection again.
            switch (_current)
            {
                case not null:
                    return _current;

                case var _ when ConsoleHelper.HasConsoleOutput:
                {
                    var cl = ConsoleLogger.Default;
                    _current = cl;
                    return cl;
                }
                default:
                {
                    var nl = NullLogger.Instance;
                    _current = nl;
                    return nl;
                }
            }
        }
        set => _current = value;
    }

    public bool IsEnabled(LogLevel level) => level >= minimumLevel;

    public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;

    public abstract void Log<T>(LogLevel level, EventId eventId, T state, Exception? exception, Func<T, Exception?, string> formatter);
}
