using Microsoft.Extensions.Logging;

namespace ColorPickerPro.Rpc.Contracts;

/// <summary>Base of the program's option sets: the log filter they start with and whether they log to the console.</summary>
public abstract class OptionsBase
{
    public LogFilter DefaultLevel { get; set; }

    public bool UseConsole { get; set; }
}

/// <summary>The lowest level a log entry needs to be written.</summary>
public sealed record LogFilter( LogLevel MinLevel )
{
    public const LogLevel Default = LogLevel.Information;

    public static LogFilter Create( LogLevel minLevel ) => new( minLevel );
}

/// <summary>The names the options are stored under.</summary>
public static class args
{
    public static class Options
    {
        public const string AutoStart = "autoStart";
        public const string AllowRestart = "allowRestart";
        public const string ShowDialogs = "showDialogs";
        public const string ConfirmClose = "confirmClose";
        public const string UseDefaults = "useDefaults";
    }
}
