using System;

/// <summary>
/// What a <see cref="DataEntity"/> is doing now; while it defers (deserializing, applying values, suspended) its
/// deferred actions wait.
/// </summary>
[Flags]
public enum StateFlags
{
    Deserializing = 1 << 0,
    ApplyingValues = 1 << 1,
    Suspended = 1 << 2,
    Restoring = 1 << 3,
    Updating = 1 << 4,
    Serializing = 1 << 5,
    Pinned = 1 << 6,
}

/// <summary>
/// What a <see cref="DataEntity"/> supports (its <c>Capabilities</c>).
/// </summary>
[Flags]
public enum CapabilityFlags
{
    None = 0,
    ErrorNotifications = 1 << 0,
    ChangeTracking = 1 << 1,
    PropertyCache = 1 << 2,
    Validation = 1 << 3,
    Tracking = ChangeTracking | PropertyCache,
}
