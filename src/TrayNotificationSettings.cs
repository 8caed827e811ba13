/*
 * Serializable tray-notification options: an on/off flag and a reminder interval, each with a
 * JSON-ignored alias, plus a snooze duration. The interval defaults to thirty minutes and the
 * snooze to thirty seconds.
 */
using System.Text.Json.Serialization;

public class TrayNotificationSettings : CoreJsonSettings
{
    [JsonPropertyName("")]
    public bool TrayNotificationsStored { get; set; }
    [JsonIgnore]
    public bool TrayNotificationsDB
    {
        get => TrayNotificationsStored;
        set => TrayNotificationsStored = value;
    }

    [JsonPropertyName("")]
    public TimeSpan TrayNotificationIntervalStored { get; set; } = DateTimeUtil.ThirtyMinutes;
    [JsonIgnore]
    public int TrayNotificationIntervalMinutes
    {
        // The getter truncates to whole minutes.
        get => (int)TrayNotificationIntervalStored.TotalMinutes;
        set => TrayNotificationIntervalStored = TimeSpan.FromMinutes(value);
    }

    [JsonPropertyName("")]
    public TimeSpan TrayNotificationSnooze { get; set; } = DateTimeUtil.ThirtySeconds;
}
