/*
 * Holds tooltip settings: tooltips enabled and pinnable with a 700 delay, plus two window-bound
 * measurements set in the constructor.
 */
using System.Text.Json.Serialization;

public class TooltipOptions : ServerOptions
{
    public TooltipOptions()
    {
        MainWindowBounds = new Measurement(Keyword.Large, Measurement.DefaultAmount, default(FontStyle2));
        SecondaryWindowBounds = new Measurement(Keyword.XXXLarge, 10f, CodeKind2.Monospace, default(FontStyle2));
    }

    public bool TooltipsEnabled { get; set; } = true;

    public bool TooltipsPinnable { get; set; } = true;

    public int TooltipsDelay { get; set; } = 700;

    /// <summary>
    /// These have no initializer, so they start as false or the enum's zero value.
    /// </summary>
    [JsonPropertyName("")]
    public bool ShowIcon { get; set; }

    [JsonPropertyName("")]
    public bool ShowFooter { get; set; }

    [JsonPropertyName("")]
    public TooltipManager.HotKey Alignment { get; set; }

}
