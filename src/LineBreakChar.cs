/// <summary>
/// Lists line-break characters by their Unicode code point: CR 13, LF 10, VT 11, FF 12 and NEL 133,
/// with U+2028 and U+2029 as 8232 and 8233. Every member carries the same FormattedText arguments.
/// </summary>
public enum LineBreakChar : uint {
    /// <summary>
    /// Sentinel, 851978, is the only value above 65535.
    /// </summary>
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind), Secondary = "")]
    Sentinel = 851978u,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind), Secondary = "")]
    CarriageReturn = 13u,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind), Secondary = "")]
    LineFeed = 10u,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind), Secondary = "")]
    VerticalTab = 11u,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind), Secondary = "")]
    FormFeed = 12u,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind), Secondary = "")]
    NextLine = 133u,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind), Secondary = "")]
    LineSeparator = 8232u,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind), Secondary = "")]
    ParagraphSeparator = 8233u,
}
