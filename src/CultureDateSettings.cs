/*
 * Date and time format settings. The constructor seeds every pattern from the current logger's
 * override date format, then tries to take the first day of the week from that locale or from the
 * current UI culture. Each property setter passes its property name to SetEnumField or
 * SetReferenceField.
 */
using System;
using System.Globalization;
using System.Text.Json.Serialization;

public class CultureDateSettings : CoreJsonSettings
{
  private DayOfWeek firstDayOfWeek;
  private string? customFormat;
  private string longTimeFormat;
  private string shortTimeFormat;
  private string longDateFormat;
  private string shortDateFormat;
  private string fullDateTimeFormat;
  private string shortDateTimeFormat;

  public CultureDateSettings()
  {
    // Monday remains the value whenever the lookup in the try block below throws.
    firstDayOfWeek = DayOfWeek.Monday;
    longTimeFormat = AppLogger.Current.Options.Overrides.DateFormat.LongTimePattern;
    shortTimeFormat = AppLogger.Current.Options.Overrides.DateFormat.ShortTimePattern;
    longDateFormat = AppLogger.Current.Options.Overrides.DateFormat.LongDatePattern;
    shortDateFormat = AppLogger.Current.Options.Overrides.DateFormat.ShortDatePattern;
    fullDateTimeFormat = AppLogger.Current.Options.Overrides.DateFormat.FullDateTimePattern;
    // The short date-time pattern is the short date pattern followed by the string from
    // Decoder2.Decode.
    shortDateTimeFormat = AppLogger.Current.Options.Overrides.DateFormat.ShortDatePattern + Decoder2.Decode("");
    // The catch is empty, so a failed lookup is silent and the constructor still completes with
    // the defaults above.
    try
    {
      // When no override locale is available, a locale built from the current UI culture is used
      // instead.
      Locale? locale = AppLogger.Current?.Options?.Overrides;
      // This assigns through the property rather than the field, so the value passes through
      // SetEnumField like any later change.
      FirstDayOfWeek = (locale ?? Locale.FromCulture(CultureInfo.CurrentUICulture)).DateFormat.FirstDayOfWeek;
    }
    catch
    {
    }
  }

  [JsonPropertyName("FirstDayOfWeek")]
  public DayOfWeek FirstDayOfWeek
  {
    get => firstDayOfWeek;
    set => SetEnumField(ref firstDayOfWeek, ref value, null, ChangeFlags.None, nameof(FirstDayOfWeek), 0u);
  }

  [DefaultRootCommand]
  [JsonPropertyName("CustomFormat")]
  public string? CustomFormat
  {
    // CustomFormat is the one nullable format, and the constructor leaves it null.
    get => customFormat;
    set => SetReferenceField(ref customFormat, value, null, ChangeFlags.None, nameof(CustomFormat), 0);
  }

  [JsonPropertyName("LongTimeFormat")]
  public string LongTimeFormat
  {
    get => longTimeFormat;
    set => SetReferenceField(ref longTimeFormat, value, null, ChangeFlags.None, nameof(LongTimeFormat), 0);
  }

  [JsonPropertyName("ShortTimeFormat")]
  public string ShortTimeFormat
  {
    get => shortTimeFormat;
    set => SetReferenceField(ref shortTimeFormat, value, null, ChangeFlags.None, nameof(ShortTimeFormat), 0);
  }

  [JsonPropertyName("LongDateFormat")]
  public string LongDateFormat
  {
    get => longDateFormat;
    set => SetReferenceField(ref longDateFormat, value, null, ChangeFlags.None, nameof(LongDateFormat), 0);
  }

  [JsonPropertyName("ShortDateFormat")]
  public string ShortDateFormat
  {
    get => shortDateFormat;
    set => SetReferenceField(ref shortDateFormat, value, null, ChangeFlags.None, nameof(ShortDateFormat), 0);
  }

  [JsonPropertyName("FullDateTimeFormat")]
  public string FullDateTimeFormat
  {
    get => fullDateTimeFormat;
    set => SetReferenceField(ref fullDateTimeFormat, value, null, ChangeFlags.None, nameof(FullDateTimeFormat), 0);
  }

  [JsonPropertyName("ShortDateTimeFormat")]
  public string ShortDateTimeFormat
  {
    get => shortDateTimeFormat;
    set => SetReferenceField(ref shortDateTimeFormat, value, null, ChangeFlags.None, nameof(ShortDateTimeFormat), 0);
  }
}
