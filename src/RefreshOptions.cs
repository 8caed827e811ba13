/// <summary>
/// JSON-backed refresh settings. The enabled, interval and verbose properties route their writes
/// through SetField, while Mode is a plain auto-property compared against UnixTimestamp.Default.
/// </summary>
public class RefreshOptions : CoreJsonSettings
{
    bool enabled;
    int intervalSeconds;
    bool verbose;

    [System.Text.Json.Serialization.JsonPropertyName("")]
    public bool Enabled
    {
        get => enabled;
        // The setter goes through the base SetField with ChangeFlags.None rather than assigning
        // the field directly.
        set => this.SetField<bool>(ref enabled, value, null, ChangeFlags.None, Decoder2.Decode(""));
    }

    [System.Text.Json.Serialization.JsonPropertyName("")]
    public int IntervalSeconds
    {
        get => intervalSeconds;
        set => this.SetField<int>(ref intervalSeconds, value, null, ChangeFlags.None, Decoder2.Decode(""));
    }

    [System.Text.Json.Serialization.JsonPropertyName("")]
    public bool Verbose
    {
        get => verbose;
        set => this.SetField<bool>(ref verbose, value, null, ChangeFlags.None, Decoder2.Decode(""));
    }

    [System.Text.Json.Serialization.JsonPropertyName("")]
    public UnixTimestamp Mode { get; set; }

    /// <summary>
    /// True whenever Mode differs from UnixTimestamp.Default; the constructor sets that default, so
    /// a new instance reports false.
    /// </summary>
    public bool HasCustomMode => UnixTimestamp.NotEqual(Mode, UnixTimestamp.Default);
    public RefreshOptions()
    {
        // Defaults are written to the backing fields directly, bypassing SetField: enabled on, a
        // 30-second interval and verbose on.
        enabled = true;
        intervalSeconds = 30;
        verbose = true;
        Mode = UnixTimestamp.Default;
    }
}
