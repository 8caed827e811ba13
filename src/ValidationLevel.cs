using System;

/// <summary>
/// Where a position stands in a sequence: at its start, at its end, inside, or alone
/// (<see cref="TrackedCollection{T0}.Position"/>, NavigableList, StringHelpers, FilePath). Its two lowest flags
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
