/// <summary>
/// Which edges of a text or a list a position means: the start, the end, or both.
/// </summary>
[Flags]
public enum ValidationLevel
{
    None = 0,
    Start = 1,
    End = 2,
    First = Start,
    AtStart = Start,
    AtEnd = End,
    Single = Start | End,
    Inner = 4,
    DARK = Start,
    LIGHT = End,
}
