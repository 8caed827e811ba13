/*
 * Defines integer codes 0, 1 and 2 plus numbered runs starting at 32, 64, 160 and 192, each tagged
 * with a FormattedText attribute holding six empty strings, one character and the zero value of
 * CodeKind. A member without an explicit value takes the previous value plus one, so each run's
 * explicit start fixes the numbers after it. Most attributes carry the zero-width space U+200B;
 * Code37 carries a double quote and Code64 a percent sign.
 */
#region Radix
#pragma warning disable
public enum CodeKind2 : int
{
    /// <summary>
    /// None is 0, which is also default(CodeKind2), so an unset field of this type reads as None.
    /// </summary>
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    None = 0,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Number = 1,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code2 = 2,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code32 = 0b10_0000,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code33,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Point, // 34: 1/72 inch
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code35,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code36,
    [FormattedText("", "", "", '"', "", "", "", default(CodeKind))]
    Code37,
    [FormattedText("", "", "", '%', "", "", "", default(CodeKind))]
    Code64 = 0b100_0000, // 40 = 64
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code65,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code66,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Monospace, // 67: the advance of a monospace character
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code68,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code69,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code70,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code71,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code72,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code73,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code74,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code75,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code76,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Pixel = 0b1010_0000,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    ScaledPixel,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code162,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code163,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code164,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code165,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code192 = 0b1100_0000,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code193,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code194,
    // C2
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code195,
    // C3
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code196,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code197,
    // C5
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code198,
    //C6
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code199,
    //C7
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Code200,
    //C8
}

#pragma warning restore

#endregion
