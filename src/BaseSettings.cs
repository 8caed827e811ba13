using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

/// <summary>
/// Base class providing the JSON serialization options for settings
/// </summary>
public abstract class JsonSettingsBase : HandlerBase, ISettingsData, IJsonHandler, IJsonOnDeserialized, IJsonOnDeserializing
{
    /// <summary>
    /// Serializer options shared by all settings
    /// </summary>
    public static JsonSerializerOptions JsonOptions => AppHost.Options.Settings.SerializerOptions;

    protected override IJsonTypeInfoResolver TypeInfoResolver => SettingsJsonContext.TypeResolver;

    protected override JsonSerializerOptions SerializerOptions => JsonOptions;

    protected override HandlerBase.SettingsPolicy PolicyState
    {
        get
        {
            if (!AppHost.Options.Settings.IsLocked)
                return HandlerBase.SettingsPolicy.None;

            return HandlerBase.SettingsPolicy.Locked;
        }
    }

    protected JsonSettingsBase ()
    {
    }
}

/// <summary>
/// Base class for settings that are persisted to a file.
/// Provides typed value stores that are serialized with the settings.
/// </summary>
public abstract class PersistentSettingsBase : JsonSettingsBase, IPlaceable
{
    private SettingLists<List<string>> stringListValues;

    /// <summary>
    /// Gets or sets the stored string list values.
    /// </summary>
    [JsonPropertyName ("")]
    public SettingLists<List<string>> StringListValues
    {
        get => stringListValues ??= new SettingLists<List<string>> ();
        set => stringListValues = value;
    }

    /// <summary>
    /// Gets or sets the stored string values.
    /// </summary>
    [JsonIgnore]
    public SettingValues<string> StringValues
    {
        get => StringValuesStorage ??= new SettingValues<string> ();
        set => StringValuesStorage = value;
    }

    /// <summary>
    /// Backing storage for StringValues, exposed for JSON serialization.
    /// </summary>
    [JsonPropertyName ("")]
    [JsonInclude]
    protected internal SettingValues<string> StringValuesStorage { get; set; }

    /// <summary>
    /// Gets or sets the stored boolean values.
    /// </summary>
    [JsonIgnore]
    public SettingValues<bool> BoolValues
    {
        get => BoolValuesStorage ??= new SettingValues<bool> ();
        set => BoolValuesStorage = value;
    }

    /// <summary>
    /// Backing storage for BoolValues, exposed for JSON serialization.
    /// </summary>
    [JsonPropertyName ("")]
    [JsonInclude]
    protected internal SettingValues<bool> BoolValuesStorage { get; set; }

    /// <summary>
    /// Gets or sets the stored integer values.
    /// </summary>
    [JsonIgnore]
    public SettingValues<int> IntValues
    {
        get => IntValuesStorage ??= new SettingValues<int> ();
        set => IntValuesStorage = value;
    }

    /// <summary>
    /// Backing storage for IntValues, exposed for JSON serialization.
    /// </summary>
    [JsonPropertyName ("")]
    [JsonInclude]
    protected internal SettingValues<int> IntValuesStorage { get; set; }

    /// <summary>
    /// Gets or sets the stored double values.
    /// </summary>
    [JsonIgnore]
    public SettingValues<double> DoubleValues
    {
        get => DoubleValuesStorage ??= new SettingValues<double> ();
        set => DoubleValuesStorage = value;
    }

    /// <summary>
    /// Backing storage for DoubleValues, exposed for JSON serialization.
    /// </summary>
    [JsonPropertyName ("")]
    [JsonInclude]
    protected internal SettingValues<double> DoubleValuesStorage { get; set; }

    /// <summary>
    /// Writes these settings to the given file.
    /// </summary>
    /// <param name="file">Target file</param>
    /// <returns>False if there is no file or writing failed, true otherwise</returns>
    protected bool TryPopulateFrom (PhysicalFileInfo? file)
    {
        if (file == null)
            return false;

        try
        {
            JsonFileStore.Save (this, file, TypeInfoLookup<JsonSerializerOptions, JsonTypeInfo>.Resolve (ResolvedSerializerOptions), true, true);
        }
        catch
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Applies the delete options to a settings file and to the content of its directory
    /// </summary>
    /// <param name="file">Settings file</param>
    /// <param name="directory">Directory whose subdirectories and files are marked as well</param>
    /// <returns>The result of marking the settings file</returns>
    protected static bool ApplyAttributes (PhysicalFileInfo file, DirectoryNode? directory)
    {
        var result = file.SetDeleteOptions (DeleteOptions.Persistent);

        if (directory != null)
        {
            var subdirectories = directory.Subdirectories;
            var excluded = TraceFactory.Instance.HostOptions.Storage.ExcludedFileName;
            var files = directory.Files.Where (c => !NameComparer.AreEqual (((PathNode)c).Name, excluded));

            EnumerableHelper.ForEach (subdirectories, c => c.SetDeleteOptions (DeleteOptions.Persistent | DeleteOptions.Recursive));
            EnumerableHelper.ForEach (files, c => c.SetDeleteOptions (DeleteOptions.Persistent));
        }

        return result;
    }

    protected PersistentSettingsBase ()
    {
    }
}
