/*
 * Builds ZLogger rolling-file options from these settings. GetOptions keeps two cached option
 * objects, one for categories that match a prefix and one for all others. Each is built once from
 * the configured log-level settings or from Default. ConfigureOptions sets rolling limits,
 * truncation, the clock, the formatter, and the factories for directory and file name. Those
 * factories read AppLogger.Current again on each call.
 */
using System;
using System.Text.Json.Serialization;
using ZLogger;

public class FileLoggerConfig : CoreJsonSettings
{
  /// <summary>
  /// These static caches are filled by GetOptions and never reset in this class, so later changes
  /// to settings do not reach options that are already built.
  /// </summary>
  private static RollingFileLoggerOptions? defaultOptions;
  private static RollingFileLoggerOptions? categoryOptions;

  /// <summary>
  /// A shared instance, created on first use, that serves when no configured instance is available.
  /// </summary>
  public static FileLoggerConfig Default => field ??= new FileLoggerConfig();

  [JsonPropertyName("FileName")]
  public Template FileNamePattern { get; set; } = global::Template.FromString(Decoder2.Decode(""));

  [JsonPropertyName("BufferEnabled")]
  public bool BufferEnabled { get; set; } = true;

  [JsonPropertyName("RollingSize")]
  public ByteSize RollingSize { get; set; } = ByteSize.FromLong(0L);

  [JsonPropertyName("RollingInterval")]
  public ExpirationSpan RollingInterval { get; set; } = ExpirationSpan.FromBound(Tier5.Day);

  [JsonPropertyName("OutputFormat")]
  public Priority2 OutputFormat { get; set; }

  [JsonIgnore]
  private Priority2 EffectiveFormat
  {
    get
    {
      Priority2 format = OutputFormat;
      // Any value other than Json or PlainText falls back to PlainText, for example an undefined
      // enum value read from JSON.
      if (format != Priority2.Json && format != Priority2.PlainText)
        format = Priority2.PlainText;
      return format;
    }
  }

  [JsonPropertyName("IncludedProperties")]
  public ViewOptions IncludedProperties { get; set; } = ViewOptions.All;

  [JsonPropertyName("Template")]
  public string Template { get; set; } = Decoder2.Decode("");

  [JsonPropertyName("UseUtcTimestamp")]
  public bool UseUtcTimestamp { get; set; }

  [JsonPropertyName("KeySeparator")]
  public string KeySeparator { get; set; } = "\t";

  [JsonPropertyName("ValueSeparator")]
  public string ValueSeparator { get; set; } = "\t";

  //----------------------------------------------------------------

  public void ConfigureOptions(RollingFileLoggerOptions options, bool fileShared = true, BackgroundBufferFullMode fullMode = BackgroundBufferFullMode.Grow, bool forCategory = false)
  {
    // Category mode needs both the caller's flag and a non-empty category filter; otherwise the
    // rolling size is zero and the interval is the default span.
    bool useCategory = forCategory && StringHelpers.HasText(AppLogger.Current.CategoryFilter);
    options.RollingSizeLimit = useCategory ? RollingSize : ByteSize.FromInt(0);
    options.RollingInterval = useCategory ? RollingInterval : ExpirationSpan.CreateDefault();
    // Truncation is on in category mode, and also outside it whenever buffering is disabled.
    options.Truncate = useCategory || !BufferEnabled;
    ((ZLoggerOptions)options).TimeProvider = UseUtcTimestamp ? UtcTimeProvider.Default : TimeProvider.System;
    // In category mode the format comes from how the filter path ends, not from OutputFormat.
    ApplyFormatter(options, useCategory
      ? (PatternExtensions.EndsWithSegment(AppLogger.Current.CategoryFilter, Decoder2.Decode(""), null) ? Priority2.Json : Priority2.PlainText)
      : EffectiveFormat);
    // The filter is parsed again on every call, so a later change to CategoryFilter changes the
    // directory chosen.
    options.CategoryFilePathFactory = category =>
    {
      FilePath filter = FilePath.FromString(AppLogger.Current.CategoryFilter);
      // A relative, named path that is not home-relative sends matching categories to the current
      // directory; all other cases use the logger's log directory.
      if (filter.IsRelativeNamed && StringHelpers.StartsWithOrdinal(category, Decoder2.Decode("")) && !filter.IsHomeRelative)
        return DirectoryEntry.CurrentPath;
      return ((PathEntryBase)AppLogger.Current.LogDirectory).PathValue;
    };
    options.FileNameFactory = (category, kind, timestamp, sequence) =>
    {
      // When a filter is set, matching categories write straight to the filter path; other names
      // are built from FileNamePattern with an extension taken from EffectiveFormat.
      if (StringHelpers.HasText(AppLogger.Current.CategoryFilter) && StringHelpers.StartsWithOrdinal(category, Decoder2.Decode("")))
        return FilePath.FromString(AppLogger.Current.CategoryFilter);
      return RecordFactory.CreateRecordFrom(FileNamePattern, category, kind, timestamp, sequence, PatternExtensions.UnpackOr(LoggerFormatting.ToStorageKind(EffectiveFormat), ""));
    };
    options.FileShared = fileShared;
    ((ZLoggerOptions)options).FullMode = fullMode;
  }

  private void ApplyFormatter(RollingFileLoggerOptions options, Priority2 format)
  {
    // JSON output receives the UTC flag and the included properties; plain text receives the
    // included properties, the template and the value separator.
    if (format == Priority2.Json)
    {
      options.UseJsonFormatter(formatter =>
      {
        formatter.UseUtcTimestamp = UseUtcTimestamp;
        formatter.IncludeProperties = LoggerFormatting.GetIncludeProperties(IncludedProperties);
      });
      return;
    }
    ((ZLoggerOptions)options).UsePlainTextFormatter(formatter => LoggerFormatting.ConfigureFormatter(formatter, IncludedProperties, Template, ValueSeparator));
  }

  //================================================================

  public static RollingFileLoggerOptions GetOptions(string category)
  {
    bool forCategory = StringHelpers.StartsWithOrdinal(category, Decoder2.Decode(""));
    // This is a reference to the chosen static slot, so the assignment below fills that cache.
    ref RollingFileLoggerOptions? cached = ref forCategory ? ref categoryOptions : ref defaultOptions;
    if (cached != null)
      return cached;
    // Category options come from the log-level settings in RecentFolders, and fall back to Default
    // when any link in that chain is null.
    FileLoggerConfig config = (forCategory ? AppLogger.Current.Factory.RecentFolders.LogLevels?.Options : Default) ?? Default;
    cached = new RollingFileLoggerOptions();
    // forCategory is passed on, so only category options can receive the rolling limits.
    config.ConfigureOptions(cached, true, BackgroundBufferFullMode.Grow, forCategory);
    return cached;
  }
}
