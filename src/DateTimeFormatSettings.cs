using System;
using System.Text.Json.Serialization;

/// <summary>
/// Configuration settings for date and time formatting used throughout the application
/// </summary>
public class DateTimeFormatSettings : JsonSettingsBase
{
    /// <summary>
    /// Gets or sets the first day of the week for calendar display and date calculations
    /// </summary>
    [JsonPropertyName ("")]
    public DayOfWeek FirstDayOfWeek { get; set; } = DayOfWeek.Monday;

    /// <summary>
    /// Gets or sets the long time format string
    /// </summary>
    [JsonPropertyName ("")]
    public string LongTimeFormat { get; set; } = AppLogger.Current.Options.Defaults.DateFormat.LongTimePattern;

    /// <summary>
    /// Gets or sets the short time format string
    /// </summary>
    [JsonPropertyName ("")]
    public string ShortTimeFormat { get; set; } = AppLogger.Current.Options.Defaults.DateFormat.ShortTimePattern;

    /// <summary>
    /// Gets or sets the long date format string
    /// </summary>
    [JsonPropertyName ("")]
    public string LongDateFormat { get; set; } = AppLogger.Current.Options.Defaults.DateFormat.LongDatePattern;

    /// <summary>
    /// Gets or sets the short date format string
    /// </summary>
    [JsonPropertyName ("")]
    public string ShortDateFormat { get; set; } = AppLogger.Current.Options.Defaults.DateFormat.ShortDatePattern;

    /// <summary>
    /// Gets or sets the full date and time format string combining date and time
    /// </summary>
    [JsonPropertyName ("")]
    public string FullDateTimeFormat { get; set; } = AppLogger.Current.Options.Defaults.DateFormat.FullDateTimePattern;

    /// <summary>
    /// Gets or sets the short date format string followed by a fixed suffix
    /// </summary>
    [JsonPropertyName ("")]
    public string ShortDateWithSuffix { get; set; } = $@"{AppLogger.Current.Options.Defaults.DateFormat.ShortDatePattern}{Localizer.Get ("")}";
}
