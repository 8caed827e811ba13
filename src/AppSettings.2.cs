/*
 * Loads and saves the application's settings, split into a root object and user, roaming and
 * machine scopes, each stored in its own JSON file. Load works out which scopes to skip from safe
 * mode, the command line and SetLoadOptions; each scope is then either read from its file or
 * created fresh, attached to the root, and announced through the caller's callback and a virtual
 * hook, in the order user, roaming, machine, root. The loaded root becomes Current, and a reset
 * delegate is stored so later SetLoadOptions calls act at once instead of being queued.
 * ValidateAll writes every scope back to its file.
 */
using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

/// <summary>
/// Main application settings container that aggregates the user, roaming and machine settings and handles loading/saving
/// </summary>
public partial class AppSettings : PersistentSettingsBase, IRequireInitialization, ISettingsRoot, IJsonOnSerializing, IJsonOnSerialized
{
    /// <summary>
    /// Set by Load or by the protected constructor; the parameterless constructor leaves them null
    /// until Load assigns them.
    /// </summary>
    private UserSettings user;
    private RoamingSettings roaming;
    private MachineSettings machine;
    private static AppSettings current;
    /// <summary>
    /// Cache for LoadOptions, filled on its first read and never recomputed.
    /// </summary>
    private static SettingsMode? defaultSettingsMode;
    /// <summary>
    /// Cache for the requested mode, holding either the parsed command-line value or a value stored
    /// by SetLoadOptions before Load has finished.
    /// </summary>
    private static SettingsMode? requestedSettingsMode;
    /// <summary>
    /// Holds the ResetDefaults instantiation captured at the end of Load, so later resets use the
    /// same generic settings types.
    /// </summary>
    private static Action<SettingsMode>? settingsModeSet;

    /// <summary>
    /// File holding the application level settings
    /// </summary>
    public static PhysicalFileInfo RootSettingsFile =>
        PhysicalFileInfo.Wrap (EntryPath.Combine (((PathNode)(CancelCheck.OrNull (TraceFactory.Instance.HostOptions.Settings.RootScope, null) ?? TraceFactory.Instance.WorkDirectory)).Path, string.Concat (TraceFactory.Instance.HostOptions.Settings.FileName, Localizer.Get (""))));

    /// <summary>
    /// Property for access to a static instance of the application settings
    /// </summary>
    public static AppSettings Current
    {
        get { return current; }
        private set { current = value; }
    }

    /// <summary>
    /// Settings scopes that start with defaults, taken from safe mode and the command line
    /// </summary>
    public static SettingsMode LoadOptions
    {
        get
        {
            // Example: with safe mode active and no argument the result is ResettableSettings;
            // with neither it is None.
            if (defaultSettingsMode == null)
            {
                // A missing command-line argument contributes None to the combined flags.
                defaultSettingsMode =
                    (TraceFactory.Instance.IsSafeModeActive ? SettingsMode.ResettableSettings : SettingsMode.None) |
                    (CommandLineArgs.TryGetValue (DarkModeSupport.Arguments, Localizer.Get (""), out var mask, [Localizer.Get (""), Localizer.Get (""), Localizer.Get ("")]) ? EnumUtil.Parse<SettingsMode> (mask, SettingsMode.None, true, NumberStyles.None, null) : SettingsMode.None);
            }

            return (SettingsMode)defaultSettingsMode;
        }
    }

    public virtual UserSettings User => user;

    public virtual RoamingSettings Roaming => roaming;

    public virtual MachineSettings Machine => machine;

    /// <summary>
    /// Initializes a new application settings instance by loading from all available scopes.
    /// </summary>
    /// <param name="applyOverrides">If true, scopes requested on the command line or by safe mode start with defaults</param>
    /// <param name="onSettingsLoaded">Optional callback invoked after the application settings are loaded or created</param>
    /// <param name="onUserSettingsLoaded">Optional callback invoked after user settings are loaded or created</param>
    /// <param name="onRoamingSettingsLoaded">Optional callback invoked after roaming settings are loaded or created</param>
    /// <param name="onMachineSettingsLoaded">Optional callback invoked after machine settings are loaded or created</param>
    /// <returns>The loaded or newly created application settings instance</returns>
    public static TSettingsData Load<TSettingsData, TUserSettings, TRoamingSettings, TMachineSettings> (
        bool applyOverrides = true,
        Action<TSettingsData, bool>? onSettingsLoaded = null,
        Action<TUserSettings, bool>? onUserSettingsLoaded = null,
        Action<TRoamingSettings, bool>? onRoamingSettingsLoaded = null,
        Action<TMachineSettings, bool>? onMachineSettingsLoaded = null)
        where TSettingsData : AppSettings, IRequireInitialization, new ()
        where TUserSettings : UserSettings, IRequireInitialization, new ()
        where TRoamingSettings : RoamingSettings, IRequireInitialization, new ()
        where TMachineSettings : MachineSettings, IRequireInitialization, new ()
    {
        ProgressToken scope = TraceFactory.CreateScope (Localizer.Get (""), Localizer.Get (""), null, null, true, null, null);

        try
        {
            // Starts as All, so without overrides every scope is read from disk.
            SettingsMode mode = SettingsMode.All;

            if (applyOverrides)
            {
                TryGetLoadOptions (out SettingsMode requested);

                // Every flag that was requested or forced by LoadOptions is cleared from mode, so
                // those scopes skip their file. Example: requested = User leaves mode without
                // User, and a new TUserSettings is used instead of the user file.
                mode = ~(requested | LoadOptions);

                // ResetDefaults runs only when all ResettableSettings flags are requested, and it
                // runs before any file is read.
                if (EnumUtil.HasAllFlags (requested, SettingsMode.ResettableSettings))
                    ResetDefaults<TSettingsData, TUserSettings, TRoamingSettings, TMachineSettings> (requested);
            }

            var settingsLoaded = false;
            TSettingsData settings;

            // The root file is read only if mode keeps a flag of the host's root scope; a failed
            // TryLoad also falls back to a new instance and leaves settingsLoaded false.
            if (!EnumUtil.HasAnyFlag (mode, TraceFactory.Instance.HostOptions.Settings.RootScope) ||
                !(settingsLoaded = JsonFileStore.TryLoad (RootSettingsFile, out TSettingsData loadedSettings, TypeInfoLookup<JsonSerializerOptions, JsonTypeInfo<TSettingsData>>.From (JsonOptions))))
                settings = new TSettingsData ();
            else
                settings = loadedSettings;

            // The flag tells the callback whether the instance came from disk or was created new.
            onSettingsLoaded?.Invoke (settings, settingsLoaded);

            AppSettings appSettings = settings;

            var userLoaded = false;
            TUserSettings userSettings;

            if (!EnumUtil.HasAnyFlag (mode, SettingsMode.User) ||
                !(userLoaded = JsonFileStore.TryLoad (UserSettings.UserFile, out TUserSettings loadedUser, TypeInfoLookup<JsonSerializerOptions, JsonTypeInfo<TUserSettings>>.From (JsonOptions))))
                userSettings = new TUserSettings ();
            else
                userSettings = loadedUser;

            // The scope is attached before its callback and hook run, so both can already reach it
            // through User.
            appSettings.user = userSettings;

            onUserSettingsLoaded?.Invoke (userSettings, userLoaded);
            appSettings.OnUserLoaded (userLoaded);

            var roamingLoaded = false;
            TRoamingSettings roamingSettings;

            if (!EnumUtil.HasAnyFlag (mode, SettingsMode.Roaming) ||
                !(roamingLoaded = JsonFileStore.TryLoad (RoamingSettings.RoamingFile, out TRoamingSettings loadedRoaming, TypeInfoLookup<JsonSerializerOptions, JsonTypeInfo<TRoamingSettings>>.From (JsonOptions))))
                roamingSettings = new TRoamingSettings ();
            else
                roamingSettings = loadedRoaming;

            appSettings.roaming = roamingSettings;

            onRoamingSettingsLoaded?.Invoke (roamingSettings, roamingLoaded);
            appSettings.OnRoamingLoaded (roamingLoaded);

            var machineLoaded = false;
            TMachineSettings machineSettings;

            if (!EnumUtil.HasAnyFlag (mode, SettingsMode.Machine) ||
                !(machineLoaded = JsonFileStore.TryLoad (MachineSettings.MachineFile, out TMachineSettings loadedMachine, TypeInfoLookup<JsonSerializerOptions, JsonTypeInfo<TMachineSettings>>.From (JsonOptions))))
                machineSettings = new TMachineSettings ();
            else
                machineSettings = loadedMachine;

            appSettings.machine = machineSettings;

            onMachineSettingsLoaded?.Invoke (machineSettings, machineLoaded);
            appSettings.OnMachineLoaded (machineLoaded);

            // The root hook runs last, after all three scopes are attached, so an override can
            // read any of them.
            appSettings.OnRootLoaded (settingsLoaded);

            // From this point SetLoadOptions calls ResetDefaults directly instead of storing the
            // mode.
            settingsModeSet = ResetDefaults<TSettingsData, TUserSettings, TRoamingSettings, TMachineSettings>;
            Current = settings;

            return settings;
        }
        finally
        {
            // The trace scope is completed even when a load, a reset or a callback throws.
            scope.Complete ();
        }
    }

    /// <summary>
    /// Create an empty AppSettings object to use with a serializer
    /// </summary>
    public AppSettings ()
    {
    }

    /// <summary>
    /// Takes ready-made scope instances and runs each scope hook with loaded set to false;
    /// OnRootLoaded is not called on this path.
    /// </summary>
    protected AppSettings (UserSettings user, RoamingSettings roaming, MachineSettings machine)
        : base ()
    {
        this.user = user;
        this.roaming = roaming;
        this.machine = machine;

        OnUserLoaded (false);
        OnRoamingLoaded (false);
        OnMachineLoaded (false);
    }

    protected virtual void OnRootLoaded (bool loaded)
    { }

    protected virtual void OnUserLoaded (bool loaded)
    { }

    protected virtual void OnRoamingLoaded (bool loaded)
    { }

    protected virtual void OnMachineLoaded (bool loaded)
    { }

    /// <summary>
    /// Save all settings to their respective configuration files.
    /// </summary>
    /// <returns>True if all settings saved successfully, false otherwise</returns>
    public bool ValidateAll ()
    {
        // Uses non-short-circuiting & so every scope is still written after an earlier save fails;
        // the result is true only when all four saves succeed.
        return SaveToConfigurationFile () &
            User.SaveToConfigurationFile () &
            Roaming.SaveToConfigurationFile () &
            Machine.SaveToConfigurationFile ();
    }

    /// <summary>
    /// TryPopulateFrom returns false instead of throwing when the write fails.
    /// </summary>
    public override bool SaveToConfigurationFile () => TryPopulateFrom (RootSettingsFile);

    public static bool TryGetLoadOptions (out SettingsMode mode)
    {
        // Once a value is cached it is reused; the method returns true only for a mode other than
        // None.
        if (requestedSettingsMode.HasValue)
        {
            mode = (SettingsMode)requestedSettingsMode;
            return mode != default;
        }

        // The first call parses the argument and caches the result, caching None when it is absent
        // so the command line is not read again.
        if (CommandLineArgs.TryGetValue (DarkModeSupport.Arguments, Localizer.Get (""), out var mask, [Localizer.Get (""), Localizer.Get (""), Localizer.Get ("")]))
            mode = (SettingsMode)(requestedSettingsMode = EnumUtil.Parse<SettingsMode> (mask, SettingsMode.None, true, NumberStyles.None, null));
        else
            mode = (SettingsMode)(requestedSettingsMode = SettingsMode.None);

        return mode != default;
    }

    public static void SetLoadOptions (SettingsMode mode)
    {
        // Before Load has stored its delegate, the mode is only remembered and is picked up by
        // TryGetLoadOptions during the next Load.
        if (settingsModeSet == default || Current == null)
        {
            requestedSettingsMode = mode;
            return;
        }

        settingsModeSet (mode);
    }

    /// <summary>
    /// No directory is passed, so only the root file itself gets the persistent delete option.
    /// </summary>
    public static void ApplyRootAttributes () =>
        ApplyAttributes (RootSettingsFile, null);
}
