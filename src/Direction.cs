/*
 * Names three sbyte values, 0, 1 and -1, under many aliases. Only None, Up and Left carry
 * FormattedText attributes, so every other name has none of its own. Because opposites are 1 and
 * -1, negating the underlying value swaps them: Up is 1, and -1 is Left, Down and their aliases.
 */
#pragma warning disable 1591


/// <summary>
/// Defines a direction.
/// </summary>
public enum Direction : sbyte
{
    /// <summary>
    /// None uses the shorter three-argument attribute form with '-', and Neutral shares its 0.
    /// </summary>
    [FormattedText("", '-', default(CodeKind))]
    None = 0,

    Neutral = 0,

    /// <summary>
    /// Up holds thirteen attributes whose glyphs pair up, position by position, with the thirteen
    /// on Left: ↑ with ↓, + with -, &gt; with &lt;, → with ←, ⭮ with ↺, and four zero-width spaces
    /// with four more.
    /// </summary>
    [FormattedText("", "", "", '↑', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '↑', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '+', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '>', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '↑', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '→', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '→', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '↑', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '⭮', "", "", "", default(CodeKind))]
    Up = 1,

    /// <summary>
    /// Right and the names below it alias Up at 1 and carry no attributes.
    /// </summary>
    Right = 1,

    Forward = 1,

    Next = 1,

    Positive = 1,

    Increase = 1,

    Ascending = 1,

    Rise = 1,

    Higher = 1,

    Above = 1,

    After = 1,

    Clockwise = 1,

    Plus = 1,

    More = 1,

    Upward = 1,

    Onward = 1,

    [FormattedText("", "", "", '↓', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '↓', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '-', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '<', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '↓', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '←', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '←', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '↓', "", "", "", default(CodeKind))]
    [FormattedText("", "", "", '↺', "", "", "", default(CodeKind))]
    Left = -1,

    Down = -1,

    Backward = -1,

    Previous = -1,

    Negative = -1,

    Decrease = -1,

    Descending = -1,

    Fall = -1,

    Lower = -1,

    Below = -1,

    Before = -1,

    CounterClockwise = -1,

    Minus = -1,

    Less = -1,

    Downward = -1,

    Reverse = -1,

    Back = -1,

    /// <summary>
    /// Step is declared after the negative group, yet it equals Up at 1.
    /// </summary>
    Step = 1,
}
