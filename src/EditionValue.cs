/*
 * Stores one localized value per edition plus a default, resolves an edition with the same
 * Enterprise, then Pro, then Base fallback, and formats the resolved value in three ways. The
 * value kind reported to the base class is chosen at construction and defaults to Boolean, so
 * subclasses pass their own kind through.
 */
using System;
using System.Text.Json.Serialization;

public class
EditionValue
    <T>
    : ValueEntryBase, IRowSource<T>, IValueEntry, IColorAdjustment, ILabelled, IBaseLabel, IDescribed,
      IAlternated, IDescribable, IIdentified<ushort>, IIndexed<string>, IDefaultable<Tier3>
{
  /// <summary>
  /// Backs the sealed ValueType override, so each instance can report its own kind; it cannot
  /// change after construction.
  /// </summary>
  private readonly Tier2 valueType;

  public EditionValue
    (ushort id,
     string title,
     string name,
     string description,
     LocalizedValue<T> defaultValue,
     LocalizedValue<T> baseValue,
     LocalizedValue<T>? proValue = default,
     LocalizedValue<T>? enterpriseValue = default,
     ProcessingOptions options = default,
     Tier2 valueType = Tier2.Boolean
    )
    : base(id, title, name, description, options, default(MajorMinor?), default(MajorMinor?))
  {
    DefaultValue = defaultValue;
    BaseValue = baseValue;
    ProValue = proValue;
    EnterpriseValue = enterpriseValue;
    this.valueType = valueType;
  }

  public sealed override Tier2 ValueType => valueType;

  public LocalizedValue<T> DefaultValue { get; protected set; }

  public LocalizedValue<T> BaseValue { get; protected set; }

  public LocalizedValue<T>? ProValue { get; protected set; }

  public LocalizedValue<T>? EnterpriseValue { get; protected set; }

  [JsonPropertyName("")]
  public LocalizedValue<T>? Fallback { get; init; }

  /// <summary>
  /// Only Base, Pro and Enterprise fall back. Any other edition reads DefaultValue directly.
  /// </summary>
  public LocalizedValue<T> this[Stage4 edition] =>
          edition switch { Stage4.Base => BaseValue,
                           Stage4.Pro => ProValue ?? BaseValue,
                           Stage4.Enterprise => EnterpriseValue ?? ProValue ?? BaseValue,
                            _ => DefaultValue,
                           };

  public override string FormatValue
    (Stage4 edition, string? format = null, IFormatProvider? provider = null)
      => this[edition].Format(format, provider);

  public override string FormatPlain
      (Stage4 edition) => this[edition].Text ?? "";

  /// <summary>
  /// Ignores the localized Text and formats only the raw value. IFormattable values honour format
  /// and provider, other values use ToString, and a null value yields an empty string.
  /// </summary>
  public override string UnformattedOrDefault
    (Stage4 edition, string? format = null, IFormatProvider? provider = null)
  {
    T value = this[edition].Value;
    if (value is IFormattable formattable)
      return formattable.ToString(format, provider) ?? "";
    return value?.ToString() ?? "";
  }

  [JsonPropertyName("")]
  public Func<IRowSource<T>, object, T>? Selector
  { get; set; }
}
