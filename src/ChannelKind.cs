/// <summary>
/// Defines two enums whose values are used as plain tags. RecordKind is backed by a byte and names
/// eight values from 0 to 7, and each one carries a single FormattedText attribute with the same
/// arguments. ChannelKind is backed by an int and holds several groups of names whose values
/// overlap, so different names can be equal.
/// </summary>
public enum RecordKind : byte {
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Empty = 0,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Primary = 1,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Secondary = 2,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Tertiary = 3,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Quaternary = 4,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Quinary = 5,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Senary = 6,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Septenary = 7,
}

public enum ChannelKind : int {
    /// <summary>
    /// Using FormattedText twice on one member compiles only if its AttributeUsage allows multiple
    /// uses. Only Primary, Alternate and Fourth carry it.
    /// </summary>
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind), Key = "")]
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind), Key = "")]
    Primary = 0,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind), Key = "")]
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind), Key = "")]
    Alternate = 1,
    /// <summary>
    /// This has the same value as Alternate, so the two compare equal and a cast from 1 can't tell
    /// them apart.
    /// </summary>
    AlternateAlias = 1,
    Third = 2,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind), Key = "")]
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind), Key = "")]
    Fourth = 3,
    FourthAlias = 3,
    /// <summary>
    /// From here the values restart at 0, so ThrowOnOverflow equals Primary, Inclusive equals 4,
    /// and a ChannelKind value alone doesn't show which group it came from.
    /// </summary>
    ThrowOnOverflow = 0,
    ClampToOffsets = 1,
    ReturnSameValueOnOverflow = 2,
    SwapToWorkingRange = 3,
    Inclusive = 4,
    Length = 5,
    EndIndex = 6,
    EndExclusive = 7,
    Propagate = 8,
    IgnoreError = 9,
    ActionOnException = 10,
}
