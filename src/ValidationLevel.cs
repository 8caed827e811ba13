using System;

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
    T0}.Position"/>, NavigableList, StringHelpers, FilePath). Its two lowest flags
/// also read as dark and light (CoreHelpers.DecodeFlags).
/// </summary>
[Flags]
public enum ValidationLevel
{
    None = 0,
    Start = 1 << 0,
    End = 1 << 1,
    DARK = Start,
    LIGHT = End,
    First = Start,
    AtStart = Start,
    AtEnd = End,
    Single = Start | End,
    Inner = 1 << 2,
}
