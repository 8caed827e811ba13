using System.Text.Json.Serialization;

/// <summary>
/// Defines configurations for Windows Forms-specific behaviors.
/// </summary>
public class AppOptions : AppSettings3
{
    /// <summary>
    /// Configures whether controls render text with GDI+ by default.
    /// </summary>
    [JsonPropertyName("UseCompatibleTextRendering")]
    public bool CompatibleTextRendering
    {
        get;
        init;
    }

    /// <summary>
    /// Configures the DPI-awareness mode of the application.
    /// </summary>
    [JsonPropertyName("HighDpiMode")]
    public System.Windows.Forms.HighDpiMode HighDpi
    {
        get;
        init;
    }

    /// <summary>
    /// Gets the font used to render text in a Windows Forms application.
    /// </summary>
    /// <remarks>
    /// This is the default font used by all new forms, unless they specify another font.
    /// </remarks>
    [JsonPropertyName("DefaultFont")]
    public Measurement FontSettingsValue
    {
        get;
        init;
    } = new(Keyword.FromTextValue(""), 8.25f, CodeKind2.Point, FontStyle2.Regular);

    internal void ApplyDpiSettings(System.Windows.Forms.HighDpiMode? HighDpiMode = null)
    {
        // Apply compatible text rendering
        if (CompatibleTextRendering)
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(true);
        System.Windows.Forms.Application.SetHighDpiMode(HighDpiMode ?? HighDpi);
    }

    internal void ApplyDefaultFont(Measurement? Font)
    {
        System.Windows.Forms.Application.SetDefaultFont(Font?.IsNegativeAmount == true
            ? GraphicsHelpers.CreateFont(Font.Value, FontSettingsValue.Target, System.Drawing.Text.GenericFontFamilies.SansSerif,
                FontSettingsValue.Amount.ToPoints(null, null))
            : GraphicsHelpers.CreateFont(FontSettingsValue, default, System.Drawing.Text.GenericFontFamilies.SansSerif, null));
    }
}
