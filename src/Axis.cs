/*
 * Maps many names onto just two byte values, 0 and 1, with each member tagged by a FormattedText
 * attribute holding one glyph character.
 */
#pragma warning disable CS0184

#nullable enable


/// <summary>
/// Defines a valid options for glyphs which is used in diagrams.
/// </summary>
public enum Axis : byte
{
    /// <summary>
    /// Cross shares 0 with the Horizontal members, so a stored 0 cannot show whether 'X' or '↔' was
    /// meant.
    /// </summary>
    [FormattedText("", "", "", 'X', "", "", "", default(CodeKind))]
    Cross = 0,

    [FormattedText("", "", "", '↔', "", "", "", default(CodeKind))]
    Horizontal = 0,

    [FormattedText("", "", "", '↔', "", "", "", default(CodeKind))]
    Horizontal2 = 0,

    [FormattedText("", "", "", '↔', "", "", "", default(CodeKind))]
    Horizontal3 = 0,

    [FormattedText("", "", "", 'Y', "", "", "", default(CodeKind))]
    Vertical = 1,

    [FormattedText("", "", "", '↕', "", "", "", default(CodeKind))]
    Vertical2 = 1,

    [FormattedText("", "", "", '↕', "", "", "", default(CodeKind))]
    Vertical3 = 1,

    [FormattedText("", "", "", '↕', "", "", "", default(CodeKind))]
    Vertical4 = 1,
}
