/// <summary>
/// Auto aliases Low at 0, and the values jump from Fallback (5) to Default (7).
/// </summary>
public enum Tier : int {
    Low = 0,
    Mid = 1,
    High = 2,
    Primary = 3,
    Secondary = 4,
    Fallback = 5,
    Auto = 0,
    Default = 7,
    Silent = 8,
    Standard = 9,
    Active = 10,
}
