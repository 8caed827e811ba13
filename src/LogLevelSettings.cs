/*
 * Log-level settings with an optional file logger configuration. The derived default variant
 * copies two levels from the logging sinks' defaults when it is constructed.
 */
using System.Text.Json.Serialization;
using Microsoft.Extensions.Logging;

public class LogLevelSettings : CoreJsonSettings
{
  [DefaultRootCommand]
  [JsonPropertyName("FileLog>")]
  public FileLoggerConfig? Options { get; set; }

  [DefaultRootCommand]
  [JsonPropertyName("ShowConsole>")]
  public LogLevel DefaultLevel { get; set; } = LogLevel.None;

  [DefaultRootCommand]
  [JsonPropertyName("EventLog>")]
  public LogLevel MicrosoftLevel { get; set; } = LogLevel.Critical;

  [DefaultRootCommand]
  [JsonPropertyName("SystemLevel")]
  public LogLevel SystemLevel { get; set; } = LogLevel.Information;

  [JsonPropertyName("EnableTrace>")]
  public bool IsEnabled { get; set; }
}

//------------------------------------------------------------------------------

public class DefaultLogLevels : LogLevelSettings
{
  public DefaultLogLevels()
  {
    DefaultLevel = LogLevel.None;
    // LogLevel is an enum, so these are copied once; later changes to the sinks' levels do not
    // reach this instance.
    MicrosoftLevel = LoggingSettings.Instance.FileSink.DefaultLevel;
    SystemLevel = LoggingSettings.Instance.ErrorSink.DefaultLevel;
  }
}
