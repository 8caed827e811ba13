public partial class TooltipSettings : ConfigEntries
{
    /// <summary>
    /// Tooltips start enabled and pinnable with a delay value of 700, in units this code does not
    /// set. Each instance gets its own two FontSetting objects, and Position is a 10-point, bold,
    /// scaled font.
    /// </summary>
    public TooltipSettings()
    {
        gip = true;
        giq = true;
        gir = 700;
        Anchor = new FontSetting(FontFamilyName.njp, FontSetting.nic, FontUnit.Point);
        Position = new FontSetting(FontFamilyName.njs, 10f, FontStyleFlags.Bold | FontStyleFlags.Scaled, FontUnit.Point);
    }
    /// <summary>
    /// This and the next five properties pass straight through to their fields with no validation,
    /// so any int, including a negative one, reaches gir.
    /// </summary>
    public bool TooltipsEnabled
    {
        get => gip;
        set => gip = value;
    }
    public bool TooltipsPinnable
    {
        get => giq;
        set => giq = value;
    }
    public int TooltipsDelay
    {
        get => gir;
        set => gir = value;
    }
    [System.Text.Json.Serialization.JsonPropertyName("")]
    public bool TooltipAutoHide
    {
        get => gis;
        set => gis = value;
    }
    [System.Text.Json.Serialization.JsonPropertyName("")]
    public bool TooltipAnimated
    {
        get => git;
        set => git = value;
    }
    [System.Text.Json.Serialization.JsonPropertyName("")]
    public mw.my TooltipPlacement
    {
        get => giu;
        set => giu = value;
    }
}
