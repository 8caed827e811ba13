using System.Text.Json.Serialization;

#region
/// <summary>
/// Settings at the user scope
/// </summary>
public class UserSettings : PersistentSettingsBase, IRequireInitialization
{
    private DirectoryNode tempDir;
    private DirectoryNode logDir;

    /// <summary>
    /// File holding the user settings
    /// </summary>
    public static PhysicalFileInfo UserFile =>
        PhysicalFileInfo.Wrap (EntryPath.Combine (TraceFactory.Instance.UserDataDirectory.Path, $"{TraceFactory.Instance.HostOptions.Settings.FileName}.{Localizer.Get ("")}.{Localizer.Get ("")}"));

    public override bool SaveToConfigurationFile () => TryPopulateFrom (UserFile);

    public static void ApplyUserAttributes () =>
        ApplyAttributes (UserFile, TraceFactory.Instance.UserDataDirectory);

    [JsonPropertyName ("")]
    public int SchemaVersion { get; set; }

    [JsonPropertyName ("")]
    public DateConverter TempDirKind { get; set; }

    [JsonPropertyName ("")]
    public DateConverter LogDirKind { get; set; }

    /// <summary>
    /// Get/set the temporary directory
    /// </summary>
    [JsonPropertyName ("")]
    public DirectoryNode TempDir
    {
        get => tempDir;
        set
        {
            tempDir = value;

            if (!IsLoading || TextUtil.IsNullOrWhiteSpace (TraceFactory.Instance.TempDirCliOverride))
                TraceFactory.Instance.TempDirectory = value;
        }
    }

    /// <summary>
    /// Get/set the log directory
    /// </summary>
    [JsonPropertyName ("")]
    public DirectoryNode LogDir
    {
        get => logDir;
        set
        {
            logDir = value;

            if (!IsLoading || TextUtil.IsNullOrWhiteSpace (TraceFactory.Instance.LogDirCliOverride))
                TraceFactory.Instance.LogDirectory = value;
        }
    }

    [JsonPropertyName ("")]
    public LoggingSettings LoggingOptions { get; set; }

    /// <summary>
    /// Create a new user settings instance with the current directories
    /// </summary>
    public UserSettings ()
    {
        TempDirKind = DateConverter.Default;
        LogDirKind = DateConverter.Default;
        tempDir = TraceFactory.Instance.TempDirectory;
        logDir = TraceFactory.Instance.LogDirectory;
        LoggingOptions = new LoggingSettings ();
    }
}
#endregion

#region
/// <summary>
/// Settings at the roaming scope
/// </summary>
public class RoamingSettings : PersistentSettingsBase, IRequireInitialization
{
    /// <summary>
    /// File holding the roaming settings
    /// </summary>
    public static PhysicalFileInfo RoamingFile =>
        PhysicalFileInfo.Wrap (EntryPath.Combine (TraceFactory.Instance.RoamingDataDirectory.Path, $"{TraceFactory.Instance.HostOptions.Settings.FileName}.{Localizer.Get ("")}.{Localizer.Get ("")}"));

    public override bool SaveToConfigurationFile () => TryPopulateFrom (RoamingFile);

    public static void ApplyRoamingAttributes () =>
        ApplyAttributes (RoamingFile, TraceFactory.Instance.RoamingDataDirectory);

    /// <summary>
    /// Default settings for all date/time formatting
    /// </summary>
    [JsonPropertyName ("")]
    public DateTimeFormatSettings Culture { get; set; }

    /// <summary>
    /// Create an empty settings object with default date/time formatting.
    /// </summary>
    public RoamingSettings ()
    {
        Culture = new DateTimeFormatSettings ();
    }
}
#endregion

#region
/// <summary>
/// Settings at the machine scope
/// </summary>
public class MachineSettings : PersistentSettingsBase, IRequireInitialization
{
    /// <summary>
    /// File holding the machine settings
    /// </summary>
    public static PhysicalFileInfo MachineFile =>
        PhysicalFileInfo.Wrap (EntryPath.Combine (TraceFactory.Instance.MachineDataDirectory.Path, $"{TraceFactory.Instance.HostOptions.Settings.FileName}.{Localizer.Get ("")}.{Localizer.Get ("")}"));

    public override bool SaveToConfigurationFile () => TryPopulateFrom (MachineFile);

    public static void ApplyMachineAttributes () =>
        ApplyAttributes (MachineFile, TraceFactory.Instance.MachineDataDirectory);

    public MachineSettings ()
    {
    }
}
#endregion
