/*
 * Number and calendar format choices, which start from the override locale's region and language.
 */
using System.Text.Json.Serialization;

public class CultureFormatSettings : CoreJsonSettings
{
  [JsonPropertyName("NumberFormat")]
  public ZoneId NumberFormat { get; set; } = AppLogger.Current.Options.Overrides.Region;

  [JsonPropertyName("CalendarFormat")]
  public CodeKind CalendarFormat { get; set; } = AppLogger.Current.Options.Overrides.Language;
}
