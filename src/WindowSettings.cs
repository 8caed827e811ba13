/// <summary>
/// Holds window sizing and display settings, serialized under their own property names by
/// System.Text.Json. The constructor supplies defaults of (750, 500), (1050, 800) and (1004, 759)
/// for the standard, large and dialog sizes, and enables resizing, the status bar and position
/// memory. Current is a single shared instance built with those defaults. Only RememberPosition can
/// be changed after initialization.
/// </summary>
public class WindowSettings
{
    public static WindowSettings Current { get; } = new WindowSettings();
    [System.Text.Json.Serialization.JsonPropertyName(nameof(StandardSize))]
    public SizeValue<int> StandardSize { get; init; }
    [System.Text.Json.Serialization.JsonPropertyName(nameof(LargeSize))]
    public SizeValue<int> LargeSize { get; init; }
    [System.Text.Json.Serialization.JsonPropertyName(nameof(DialogSize))]
    public SizeValue<int> DialogSize { get; init; }
    [System.Text.Json.Serialization.JsonPropertyName(nameof(AllowResize))]
    public bool AllowResize { get; init; }
    [System.Text.Json.Serialization.JsonPropertyName(nameof(ShowStatusBar))]
    public bool ShowStatusBar { get; init; }
    [System.Text.Json.Serialization.JsonPropertyName(nameof(RememberPosition))]
    public bool RememberPosition { get; set; }
    public WindowSettings()
    {
        StandardSize = new SizeValue<int>(750, 500);
        LargeSize = new SizeValue<int>(1050, 800);
        DialogSize = new SizeValue<int>(1004, 759);
        AllowResize = true;
        ShowStatusBar = true;
        RememberPosition = true;
    }
}
