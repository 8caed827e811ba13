// The rest of TooltipManager (src/TooltipManager.cs): the colour style its tooltips are drawn in.
public sealed partial class TooltipManager
{
    /// <summary>The style of the tooltips when a manager sets none (0: the plain colours of ColorScheme).</summary>
    public static ColorStyle DefaultStyle;

    /// <summary>This manager's style; 0 takes <see cref="DefaultStyle"/>.</summary>
    private ColorStyle colorStyle;
}
