/// <summary>
/// Which enum fields a listing takes.
/// </summary>
[Flags]
public enum PriorityLevel
{
    Special = 1,
    NoAliases = 2,
    OnlySupported = 4,
    NotSupportedOnly = 8,
}
