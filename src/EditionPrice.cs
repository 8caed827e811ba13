/*
 * Holds one price per edition and resolves the price for a requested edition by falling back to
 * lower tiers when a higher tier has none. Every formatting override reads through that
 * resolution, so Base, Pro and Enterprise requests always land on a set price, while any other
 * edition gets the separate default price.
 */
using System;
using System.Text.Json.Serialization;

public class EditionPrice : ValueEntryBase
{
  public EditionPrice
      (ushort id,
       string title,
       string name,
       string description,
       ErrorDetail defaultPrice,
       ErrorDetail basePrice,
       ErrorDetail? proPrice = default,
       ErrorDetail? enterprisePrice = default,
       ProcessingOptions options = default)
      : base(id, title, name, description,
             options,
             default(MajorMinor?), default(MajorMinor?))
  {
    DefaultPrice = defaultPrice;
    BasePrice = basePrice;
    ProPrice = proPrice;
    EnterprisePrice = enterprisePrice;
  }

  public sealed override Tier2 ValueType => Tier2.Price;

   [JsonPropertyName("")]
  public ErrorDetail DefaultPrice { get; init; }

   [JsonPropertyName("")]
  public ErrorDetail BasePrice { get; init; }

   [JsonPropertyName("")]
  public ErrorDetail? ProPrice { get; init; }

   [JsonPropertyName("")]
  public ErrorDetail? EnterprisePrice { get; init; }

  /// <summary>
  /// Enterprise tries its own price, then Pro, then Base. For example, with only Base and Pro set,
  /// Enterprise returns the Pro price. Any edition outside these three reads DefaultPrice, which
  /// has no fallback.
  /// </summary>
  public ErrorDetail this[Stage4 edition] =>
              edition switch { Stage4.Base => BasePrice,
                               Stage4.Pro => ProPrice ?? BasePrice,
                               Stage4.Enterprise => EnterprisePrice ?? ProPrice ?? BasePrice,
                               _ => DefaultPrice,
                               };

  public override string FormatValue(Stage4 edition, string? format = null, IFormatProvider? provider = null)
      => this[edition].ToString();
   /// <summary>
   /// Prefers the resolved detail's Text and uses its Code when Text is null.
   /// </summary>
   public override string FormatPlain 
    (Stage4 edition)
      => this[edition].Text ?? this[edition].Code;
   public override string UnformattedOrDefault(Stage4 edition, string? format = null, IFormatProvider? provider = null)
      => this[edition].Code;
}
