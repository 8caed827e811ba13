/*
 * Defines the application's settings object graph, which is filled from JSON by System.Text.Json
 * or by object initializers. AppSettings4 is the root: its child settings objects are created
 * lazily with ??= on first read, and its flags are mostly init-only, so they are fixed once
 * construction or deserialization ends. The first AppSettings4 and the first LoggingSettings
 * constructed are kept as static Instance values. SerializationSettings supplies one shared
 * JsonSerializerOptions that sets how these classes are read and written.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

public class AppSettings4 : IEnumeratorSource<AppSettings4> {
    /// <summary>
    /// Instance reads null until the first constructor call, whatever the null-forgiving
    /// initializer suggests.
    /// </summary>
    private static AppSettings4 instance = null!;
    public static AppSettings4 Instance {
        get => instance;
        private set => instance = value;
    }
    protected LoadOptions loadOptions = null!;
    protected SerializationSettings serializationSettings = null!;
    protected OutputOptions outputOptions = null!;
    protected LoggingSettings loggingSettings = null!;
    /// <summary>
    /// Both locales are computed once per object; Defaults can never be replaced, while Overrides
    /// can be set by an initializer or the deserializer through its init accessor.
    /// </summary>
    private readonly Locale defaults = Locale.FromCulture(Locale.Invariant);
    private readonly Locale overrides = Locale.FromCulture(Locale.InstalledUi);
    public AppSettings4() {
        // Only the first object constructed is recorded, and a derived HostingSettings counts too
        // because this constructor runs for it; later objects leave Instance pointing at the first
        // one.
        if (Instance == null) Instance = this;
    }

    public Locale Defaults => defaults;

    [JsonPropertyName("Name")]
    public Locale Overrides {
        get => overrides;
        init => overrides = value;
    }

    /// <summary>
    /// The protected field lets a subclass preset the object; otherwise the first read creates one
    /// LoadOptions and every later read returns that same object.
    /// </summary>
    public LoadOptions Load => loadOptions ??= new LoadOptions();

    [JsonPropertyName("Log")]
    public SerializationSettings Serialization {
        // If init assigns null, the next read replaces it with a fresh SerializationSettings, so
        // this getter never hands out null.
        get => serializationSettings ??= new SerializationSettings();
        init => serializationSettings = value;
    }

    public OutputOptions Configuration => outputOptions ??= new OutputOptions();

    public LoggingSettings Logging => loggingSettings ??= new LoggingSettings();

    private CommandLineSettings commandLine;
    /// <summary>
    /// Created on first read like the other children; Parsing below returns this same object rather
    /// than a second one.
    /// </summary>
    public CommandLineSettings CommandLine => commandLine ??= new CommandLineSettings();
    public CommandLineSettings Parsing => CommandLine;

    /// <summary>
    /// UseDialogs and the three *OptionEnabled flags default to true, while IsDeveloper and
    /// AllowsDeveloper default to false unless an initializer or the JSON sets them.
    /// </summary>
    public bool UseDialogs { get; init; } = true;
    public bool IsDeveloper { get; init; }
    public bool AllowsDeveloper { get; init; }
    public bool ConfigFileOptionEnabled { get; init; } = true;
    public bool EnvironmentOptionEnabled { get; init; } = true;
    public bool DebugOptionEnabled { get; init; } = true;

    private readonly bool isStrict;
    public bool IsStrict => isStrict;

    private readonly bool isVerbose;
    [JsonPropertyName("DryRun")]
    public bool IsVerbose {
        get => isVerbose;
        init => isVerbose = value;
    }

    private readonly bool isInteractive;
    [JsonPropertyName("IsService")]
    public bool IsInteractive {
        get => isInteractive;
        init => isInteractive = value;
    }

    private readonly bool isReady;
    public bool IsReady => isReady;

    /// <summary>
    /// True only when both hold: for example IsInteractive = true on a platform where
    /// PlatformInfo.Windows is false gives false.
    /// </summary>
    public bool IsInteractiveMode => IsInteractive && PlatformInfo.Windows;

    private readonly bool isEnabled;
    [JsonPropertyName("UnitTesting")]
    public bool IsEnabled {
        get => isEnabled;
        init => isEnabled = value;
    }

    private readonly ProcessState host;
    public ProcessState InstanceState {
        get => host;
    }

    private readonly bool isDesignTime = false;
    public bool IsDesignTime => isDesignTime;

    private string label = null!;
    public string Label => label;

    private bool isActive = false;

    [JsonPropertyName("RunningAsRootUser")]
    public bool IsActive {
        get => isActive;
        set => isActive = value;
    }
}

/// <summary>
/// Mutable load options: Kind starts as AccessFlags.Default, IsRecursive and IsCached start true,
/// IsIncluded starts false, and Mode is fixed at Sequence.All.
/// </summary>
public class LoadOptions {
    [JsonPropertyName("HideFlags")]
    public AccessFlags Kind {
        get => kind;
        set => kind = value;
    }

    private AccessFlags kind = AccessFlags.Default;

    private bool isRecursive = true;
    [JsonPropertyName("UseCustomConfigDirIfPossible")]
    public bool IsRecursive {
        get => isRecursive;
        set => isRecursive = value;
    }

    private bool isCached = true;
    /// <summary>
    /// No setter exists in this class, so IsCached stays true for every object.
    /// </summary>
    public bool IsCached => isCached;

    private bool isFiltered;
    public bool IsFiltered => isFiltered;

    private bool isIncluded;
    [JsonPropertyName("UseCustomMessagePoolIfPossible")]
    public bool IsIncluded {
        get => isIncluded;
        set => isIncluded = value;
    }

    private string[] paths = null!;
    public string[] Paths => paths;

    private string[] patterns = null!;
    public string[] Patterns => patterns;

    private readonly Sequence mode = Sequence.All;
    public Sequence Mode => mode;
    private global::System.Reflection.Assembly[] assemblies = null!;
    [JsonPropertyName("AssembliesToScan")]
    public global::System.Reflection.Assembly[] Assemblies {
        get => assemblies;
        set => assemblies = value;
    }
}

/// <summary>
/// Read-only output defaults; none of these properties has a setter, so each keeps its initializer
/// value for the object's lifetime.
/// </summary>
public class OutputOptions {
    private string prefix = "Serilog-{Date}.log";
    public string FileName => prefix;

    /// <summary>
    /// Plain concatenation, not interpolation: the braces stay literal, giving
    /// "Serilog-{Date}.log_{Progress}.json".
    /// </summary>
    public string FolderName => FileName + "_{Progress}.json";

    /// <summary>
    /// Four of the five ErrorLevel values start at Warning; WorkDirFile has no initializer, so it
    /// reads null.
    /// </summary>
    private System.Nullable<ErrorLevel> foregroundColor = ErrorLevel.Warning;
    public System.Nullable<ErrorLevel> AppDirFile => foregroundColor;

    private System.Nullable<ErrorLevel> backgroundColor = ErrorLevel.Warning;
    public System.Nullable<ErrorLevel> MachineFile => backgroundColor;

    private System.Nullable<ErrorLevel> highlightColor = ErrorLevel.Warning;
    public System.Nullable<ErrorLevel> RoamingFile => highlightColor;

    private System.Nullable<ErrorLevel> errorColor = ErrorLevel.Warning;
    public System.Nullable<ErrorLevel> UserFile => errorColor;

    private System.Nullable<ErrorLevel> warningColor;
    public System.Nullable<ErrorLevel> WorkDirFile => warningColor;

    /// <summary>
    /// UseEnvironmentFiles, UseEnvironmentVariables, UseDirectives and UseCommandLine all read
    /// true; EnvironmentVariablePrefix below reads null because its field has no initializer.
    /// </summary>
    private bool isColored = true;
    public bool UseEnvironmentFiles => isColored;

    private bool isPlain = true;
    public bool UseEnvironmentVariables => isPlain;

    private string text;
    public string EnvironmentVariablePrefix => text;

    private bool isWrapped = true;
    public bool UseDirectives => isWrapped;

    private readonly bool isTrimmed = true;
    public bool UseCommandLine => isTrimmed;
}

public class LoggingSettings : IEnumeratorSource<LoggingSettings> {
    private static LoggingSettings instance = null!;
    public static LoggingSettings Instance {
        get => instance;
        private set => instance = value;
    }
    public LoggingSettings() {
        // Same first-constructed-wins rule as AppSettings4.Instance.
        if (Instance == null) Instance = this;
    }

    /// <summary>
    /// MinLevel starts at Information, while DefaultLevel is fixed at Debug and cannot be changed.
    /// </summary>
    private Microsoft.Extensions.Logging.LogLevel minLevel = Microsoft.Extensions.Logging.LogLevel.Information;
    [JsonPropertyName("ConsoleLogLevel")]
    public Microsoft.Extensions.Logging.LogLevel MinLevel {
        get => minLevel;
        set => minLevel = value;
    }

    private readonly Microsoft.Extensions.Logging.LogLevel defaultLevel = Microsoft.Extensions.Logging.LogLevel.Debug;
    public Microsoft.Extensions.Logging.LogLevel DefaultLevel => defaultLevel;

    private readonly string name;
    public string Name => name;

    /// <summary>
    /// ConsoleSink starts at None and FileSink at Information; EventSink, DebugSink and ErrorSink
    /// also start at None, and only DebugSink of those three can be reassigned.
    /// </summary>
    private LevelSet consoleSink = LevelSet.FromLevel(Microsoft.Extensions.Logging.LogLevel.None);
    [JsonPropertyName("FileLogLevel")]
    public LevelSet ConsoleSink {
        get => consoleSink;
        set => consoleSink = value;
    }

    /// <summary>
    /// An alias rather than a copy: assigning ConsoleSink changes what Levels returns.
    /// </summary>
    public LevelSet Levels => ConsoleSink;

    private LevelSet fileSink = LevelSet.FromLevel(Microsoft.Extensions.Logging.LogLevel.Information);
    public LevelSet FileSink {
        get => fileSink;
        set => fileSink = value;
    }

    private readonly int capacity;
    public int Capacity => capacity;

    private readonly LevelSet eventSink = LevelSet.FromLevel(Microsoft.Extensions.Logging.LogLevel.None);
    public LevelSet EventSink => eventSink;

    private LevelSet debugSink = LevelSet.FromLevel(Microsoft.Extensions.Logging.LogLevel.None);
    [JsonPropertyName("EventViewerLogLevel")]
    public LevelSet DebugSink {
        get => debugSink;
        set => debugSink = value;
    }

    private readonly LevelSet errorSink = LevelSet.FromLevel(Microsoft.Extensions.Logging.LogLevel.None);
    public LevelSet ErrorSink => errorSink;
}

public class SerializationSettings {
    private string title = "";
    public string Name => title;

    /// <summary>
    /// Location defaults to StorageLocation.User and TrackChanges to false.
    /// </summary>
    private StorageLocation role = StorageLocation.User;
    [JsonPropertyName("LogDir")]
    public StorageLocation Location {
        get => role;
        set => role = value;
    }

    private System.Func<bool> shouldRetry;

    public System.Func<bool> ShouldSave => shouldRetry;

    private bool allowComments;
    [JsonPropertyName("CreateSeparateLogFilePerProcess")]
    public bool TrackChanges {
        get => allowComments;
        set => allowComments = value;
    }

    /// <summary>
    /// Every object returns the same static options instance, so a change made through one is seen
    /// by all; System.Text.Json locks options after their first use, and later edits then throw
    /// InvalidOperationException.
    /// </summary>
    private readonly JsonSerializerOptions jsonOptions = defaultJsonOptions;
    public JsonSerializerOptions SerializerOptions => jsonOptions;

    /// <summary>
    /// Reading accepts trailing commas and skips comments but rejects numbers written as strings;
    /// names must match case exactly with no naming policy; nulls are omitted on write; get-only
    /// properties and fields are not written; non-nullable references reject null; untyped values
    /// become JsonNode; Populate lets the deserializer fill an existing object instead of replacing
    /// it.
    /// </summary>
    private static readonly JsonSerializerOptions defaultJsonOptions = new () {
        AllowTrailingCommas = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        IgnoreReadOnlyFields = true,
        IgnoreReadOnlyProperties = true,
        IncludeFields = false,
        NumberHandling = JsonNumberHandling.Strict,
        PropertyNameCaseInsensitive = false,
        ReadCommentHandling = JsonCommentHandling.Skip,
        UnknownTypeHandling = JsonUnknownTypeHandling.JsonNode,
        WriteIndented = true,
        PropertyNamingPolicy = null,
        RespectNullableAnnotations = true,
        PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate,
    };
    public static JsonSerializerOptions DefaultJsonOptions => defaultJsonOptions;
}
