/// <summary>
/// Counts slots from Empty (0) to Quintuple (5), each name matching its number.
/// </summary>
public enum SlotKind2 : int {
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Empty = 0,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Single = 1,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Double = 2,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Triple = 3,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Quad = 4,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Quintuple = 5,
    /// <summary>
    /// Right, at 6, breaks the counting pattern and carries no FormattedText attribute.
    /// </summary>
    Right = 6,
}
