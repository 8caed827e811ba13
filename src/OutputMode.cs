global using LogMode = OutputMode;

/// <summary>
/// Where the log output goes: nowhere visible, or to a console (one the process has, or one attached to it).
/// </summary>
public enum OutputMode
{
    Hidden = 0,
    Console = 1,
    Attached = 2,
}
