/*
 * Serializable user settings that add refresh options and an auto-reconnect switch to the shared
 * application settings.
 */
using System.Text.Json.Serialization;

public class ClientSettings : AppSettings
{
    private RefreshOptions details;
    private bool autoReconnect;

    [JsonPropertyName("")]
    public RefreshOptions Details
    {
        // Created on first read, so the getter never returns null, even after null is assigned.
        get { return details ?? (details = new RefreshOptions()); }
        set { details = value; }
    }

    [JsonPropertyName("")]
    public bool AutoReconnect
    {
        get { return autoReconnect; }
        set { autoReconnect = value; }
    }

    public ClientSettings()
    {
    }
}
