/// <summary>A notice shown to the user; the value plus 9 is the task dialog result it maps to.</summary>
public enum NotificationKind
{
    Home,
    Registered,
    Update,
    Upgrade,
    Purchase,
    UpdateRequired,
    UnsupportedWindows,
    MagnifierAbout,
}
