/// <summary>
/// Four ordered stages numbered 0 to 3; Ignore and UpdateAlways reuse the values 1 and 2.
/// </summary>
public enum Stage : int
{
    First = 0,
    Second = 1,
    Third = 2,
    Fourth = 3,
    Ignore = 1,
    UpdateAlways = 2,
}
