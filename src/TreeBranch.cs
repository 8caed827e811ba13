#pragma warning disable CS0184

#nullable enable


/// <summary>
/// Defines a valid options for glyphs which is used in diagrams.
/// </summary>
public enum TreeBranch : byte
{
    [FormattedText("", "", '├', default(CodeKind))]
    Branch = 0,

    [FormattedText("", "", '┤', default(CodeKind))]
    Leaf = 1,
}
