using System;
using System.Text.Json.Serialization;

// The parts of the settings classes of SettingsClasses.cs that were missing: their fields, the user/roaming/machine
// accessors the derived containers override, and the reset of the stores named by the reset flags.
public partial class AppSettings5
{
    private System.Version version;
    protected UserSettings user;
    protected RoamingSettings roaming;
    protected MachineSettings machine;
    private static AppSettings5 instance;
    private static StorageLocation? activeFlags;
    private static StorageLocation? pendingFlags;
    private static Action<StorageLocation> flagsHandler;

    public static void Initialize()
    {
    }

    public virtual UserSettings GetUserOptions() => user;

    public virtual RoamingSettings GetServerOptions() => roaming;

    public virtual MachineSettings GetTransportOptions() => machine;

    /// <summary>The user store: its folders, its revision and its log levels.</summary>
    public UserSettings RecentFolders => User;

    // Starts the stores named in flags afresh: their files are deleted and, once the settings are loaded,
    // their parts are replaced by new default instances.
    private static void ApplyFlags<T0, T1, T2, T3>(StorageLocation flags) where T0 : AppSettings5, IInitializable2, new() where T1 : UserSettings, IInitializable2, new() where T2 : RoamingSettings, IInitializable2, new() where T3 : MachineSettings, IInitializable2, new()
    {
        var current = Instance;
        if (EnumHelpers.HasFlag<StorageLocation>(flags, AppLogger.Current.Options.Serialization.Location))
        {
            Persist();
        }
        if (EnumHelpers.HasFlag<StorageLocation>(flags, StorageLocation.User))
        {
            UserSettings.EnsureUserStore();
            if (current != null)
            {
                current.user = new T1();
                current.OnUserLoaded(false);
            }
        }
        if (EnumHelpers.HasFlag<StorageLocation>(flags, StorageLocation.Roaming))
        {
            RoamingSettings.EnsureRoamingStore();
            if (current != null)
            {
                current.roaming = new T2();
                current.OnRoamingLoaded(false);
            }
        }
        if (EnumHelpers.HasFlag<StorageLocation>(flags, StorageLocation.Machine))
        {
            MachineSettings.EnsureMachineStore();
            if (current != null)
            {
                current.machine = new T3();
                current.OnMachineLoaded(false);
            }
        }
    }
}

public partial class MachineSettings
{
    public static void Initialize()
    {
    }
}

public partial class RoamingSettings
{
    private CultureDateSettings profile;
    private TutorProgress display;
    private CultureFormatSettings options;

    public static void Initialize()
    {
    }
}

public partial class UserSettings
{
    private int revision;
    private UnixTimestamp theme;
    private UnixTimestamp fontStyle;
    private DirectoryEntry documentsFolder;
    private DirectoryEntry primaryFolder;
    private DefaultLogLevels filters;
    private OrdinalInstanceDictionary<ValueEntry<string>> folderOverrides;

    /// <summary>The log levels of the user store (<see cref="Filters"/>).</summary>
    public DefaultLogLevels LogLevels => Filters;

    public static void Initialize()
    {
    }
}

public partial class TutorProgress
{
    private bool showTutorial;
}
