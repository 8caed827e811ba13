// The rest of FlagChoiceList (src/FlagChoiceList.cs): the appearance settings its designer code sets (src/DirectionEditor.cs).
public sealed partial class FlagChoiceList
{
    public bool DrawBorder { get; set; }
    public bool DrawShadow { get; set; }
    public bool AutoAdjustDropDown { get; set; }
    public bool ShowSeparator { get; set; }
    public bool HighlightFocus { get; set; }
    public string SeparatorText { get; set; }
    public int TextIndent { get; set; }
    public bool ShowCheckMarks { get; set; }
    public bool IsReadOnly { get; set; }
    public bool HideIncompatible { get; set; }
    public int ItemSpacing { get; set; }
    public bool DisableReferences { get; set; }
    public string HeaderText { get; set; }
    public bool ShowHeader { get; set; }
    public bool ShowFooter { get; set; }
    public bool ShowGroups { get; set; }
    public bool ShowTooltips { get; set; }
    public bool CheckBaseColor { get; set; }
    public bool AutoAdjustColorSpaceWidth { get; set; }
    public string ColorSpaceRepresented { get; set; }
    public string ColorSpaceMenuHighlightColor { get; set; }
}
