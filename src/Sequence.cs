/// <summary>
/// Defines a position in a sequence.
/// </summary>
public enum Sequence : int
{
    First = 0,

    Second = 1,

    Third = 2,

    Fifth = 4,

    Seventh = 6,

    Eighth = 7,

    Fourth = 3,

    All = 7,

    Declared = 1,

    Referenced = 2,

    Custom = 4,
}
