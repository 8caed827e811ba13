/// <summary>
/// Static lookups that turn enum values into decisions: whether an export mode is usable, which
/// tier a sync state maps to, and which folder of AppLogger.Current a storage location names.
/// </summary>
public static class FolderMapping
{
    public static bool IsUsable(ExportMode mode)
    {
        // Suppressed wins over Enabled, so a mode with both flags is not usable, and neither is
        // one with no Enabled flag.
        return !EnumHelpers.HasFlag(mode, ExportMode.Suppressed) && EnumHelpers.HasFlag(mode, ExportMode.Enabled);
    }

    public static Tier MapSourceKind(SyncState state)
    {
        // Idle alone maps to Primary; Syncing, Paused and Resuming share Secondary, and any other
        // value, undefined ones included, gets Fallback.
        return state switch
        {
            SyncState.Idle => Tier.Primary,
            SyncState.Syncing => Tier.Secondary,
            SyncState.Paused => Tier.Secondary,
            SyncState.Resuming => Tier.Secondary,
            _ => Tier.Fallback,
        };
    }

    public static DirectoryEntry GetFolderPath(StorageLocation location, DirectoryEntry fallback = null)
    {
        // Locations outside the six listed return the caller's fallback, which is null when none
        // is passed.
        return location switch
        {
            StorageLocation.User => AppLogger.Current.UserFolder,
            StorageLocation.Roaming => AppLogger.Current.RoamingFolder,
            StorageLocation.Machine => AppLogger.Current.MachineFolder,
            StorageLocation.WorkDir => AppLogger.Current.WorkFolder,
            StorageLocation.AppDir => AppLogger.Current.BaseDirectory,
            StorageLocation.Temp => AppLogger.Current.TempFolder,
            _ => fallback,
        };
    }
}
