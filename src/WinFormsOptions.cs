/*
 * Holds display options read from JSON (compatible text rendering, high-DPI mode and the
 * application font) and applies them to Windows Forms. The Application-wide setters used here are
 * accepted only before the first window is created.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Text.Json.Serialization;
using System.Windows.Forms;

public class WinFormsOptions : HostOptions
{
    public WinFormsOptions()
    {
        DefaultFont = new FontSetting(FontFamilyName.Parse(""), 8.25f, FontStyleFlags.Regular | FontStyleFlags.Inherit, FontUnit.Point);
    }

    /// <summary>
    /// The JSON name "DisableHighDpi" binds to this rendering flag.
    /// </summary>
    [JsonPropertyName("DisableHighDpi")]
    public bool UseCompatibleTextRendering { get; init; }

    [JsonPropertyName("SetHighDpi")]
    public HighDpiMode HighDpi { get; init; }

    [JsonPropertyName("ApplicationFont")]
    public FontSetting DefaultFont { get; init; }

    internal void ApplyDisplaySettings(HighDpiMode? highDpiMode=null)
    {
        using var _ = TraceFactory.CreateScope("", "", null, null, true, null, null);
        if (UseCompatibleTextRendering)
        {
            // The flag can only turn compatible rendering on. When false, the current default is
            // left as it is.
            Application.SetCompatibleTextRenderingDefault(true);
        }
        
        // A mode passed in overrides the configured HighDpi, and null falls back to it.
        Application.SetHighDpiMode(highDpiMode.GetValueOrDefault(HighDpi));
    }

    internal void ApplyDefaultFont(FontSetting? defaultFont)
    {
        using var _ = TraceFactory.CreateScope("", "", null, null, true, null, null);

        Font applicationFont;
        // A set font is built with DefaultFont's family and size as fallbacks. An absent or unset
        // font builds from DefaultFont itself.
        if (defaultFont.HasValue && defaultFont.Value.IsSet)
        {
            applicationFont = FontFactory.Create(defaultFont.Value, DefaultFont.FamilyName, GenericFontFamilies.SansSerif, DefaultFont.Size.ToPoints(null, null));
        }
        else
        {
            applicationFont = FontFactory.Create(DefaultFont, default, GenericFontFamilies.SansSerif, null);
        }

        Application.SetDefaultFont(applicationFont);
    }
}
