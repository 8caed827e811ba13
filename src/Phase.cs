/// <summary>
/// Ordered phases from Init (0) to Final (4), where every member except Final carries
/// FormattedText.
/// </summary>
public enum Phase : int {
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Init = 0,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Start = 1,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Middle = 2,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    End = 3,
    /// <summary>
    /// Final has no attribute, so an attribute lookup on this member finds nothing.
    /// </summary>
    Final = 4,
}
