/*
 * Names byte values 0 through 10, each tagged with a FormattedText attribute giving one character,
 * plus untagged aliases that reuse those values.
 */
#pragma warning disable 1591


public enum HexDigit : byte
{
    [FormattedText("", "", "", '0', "", "", "", default(CodeKind))]
    Zero = 0,

    [FormattedText("", "", "", '1', "", "", "", default(CodeKind))]
    One = 1,

    [FormattedText("", "", "", '2', "", "", "", default(CodeKind))]
    Two = 2,

    [FormattedText("", "", "", '3', "", "", "", default(CodeKind))]
    Three = 3,

    [FormattedText("", "", "", '4', "", "", "", default(CodeKind))]
    Four = 4,

    [FormattedText("", "", "", '5', "", "", "", default(CodeKind))]
    Five = 5,

    [FormattedText("", "", "", '6', "", "", "", default(CodeKind))]
    Six = 6,

    [FormattedText("", "", "", '7', "", "", "", default(CodeKind))]
    Seven = 7,

    [FormattedText("", "", "", '8', "", "", "", default(CodeKind))]
    Eight = 8,

    [FormattedText("", "", "", '9', "", "", "", default(CodeKind))]
    Nine = 9,

    /// <summary>
    /// Ten is the only value above 9, and it is tagged 'X' rather than a digit.
    /// </summary>
    [FormattedText("", "", "", 'X', "", "", "", default(CodeKind))]
    Ten = 10,

    /// <summary>
    /// Min and First are 0, Low is 2, Mid and Middle are 5, High is 8, and Max, Last, Top and End
    /// are 10.
    /// </summary>
    Min = 0,

    Mid = 5,

    Max = 10,

    First = 0,

    Low = 2,

    Middle = 5,

    High = 8,

    Last = 10,

    Top = 10,

    End = 10,
}
