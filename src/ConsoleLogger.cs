/*
 * Writes each log entry to standard output as a header line of UTC timestamp, level, category and
 * event id, followed by the formatted message on the next line. The shared Default instance logs
 * every level and is what LoggerBase.Current picks when a console is present.
 */
using System;
using Microsoft.Extensions.Logging;

public sealed class ConsoleLogger : LoggerBase, IEnumeratorSource<ConsoleLogger>
{
    /// <summary>
    /// default console logger
    /// </summary>
    private static ConsoleLogger? _default;

    private readonly bool _flash;

    /// <summary>
    /// default console logger
    /// </summary>
    public static ConsoleLogger Default => _default ??= new ConsoleLogger(null, LogLevel.Trace, true);

    public ConsoleLogger(string? categoryName = null, LogLevel minimumLevel = LogLevel.Trace, bool flash = false) : base(categoryName, minimumLevel)
    {
        _flash = flash;
    }

    public override void Log<T>(LogLevel level, EventId eventId, T state, Exception? exception, Func<T, Exception?, string> formatter)
    {
        // The "u" format prints UTC in a sortable form ending in Z. The CRLF keeps the message
        // apart from its header.
        Console.WriteLine($"{DateTime.UtcNow:u}\t{level}\t{categoryName}\t{eventId}\r\n{formatter(state, exception)}");
    }
}
