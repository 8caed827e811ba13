/*
 * Root settings type that builds two folder paths from the user's roaming and local
 * application-data folders. It exposes the sections held in efx, efy and efz as StyleSettings,
 * TooltipSettings and DefaultOptions.
 */
using System;

public class ServiceRegistry : SettingsBase
{
    /// <summary>
    /// The path is recomputed on every read. No separator is inserted between the folder and the
    /// appended text.
    /// </summary>
    public static EntryPath RoamingDataFolder => EntryPath.qwu(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Localizer.bkj("⨧⬮⬯⨀"));
    public static EntryPath LocalDataFolder => EntryPath.qwu(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Localizer.bkj("⭴⠝⠀"));
    public ServiceRegistry()
    {
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    public override StyleSettings GetStateModel()
    {
        // This is a direct cast: a section of another type throws InvalidCastException, and null
        // stays null.
        return (StyleSettings)efx;
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    public override TooltipSettings __nc3a016bcacf007aee717c7eb()
    {
        return (TooltipSettings)efy;
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    public override DefaultOptions GetOutputModel()
    {
        return (DefaultOptions)efz;
    }
}
