/*
 * Adds an optional serialized label to a per-edition value of a comparable type. Its kind defaults
 * to Number, and it exposes the base Name through INamed.
 */
using System;
using System.Text.Json.Serialization;

public class LabeledValue<T>
    : EditionValue<T>, INamed
  where T : IComparable<T>
{
  public LabeledValue
      (ushort id,
       string title,
       string name,
       string description,
       LocalizedValue<T> defaultValue,
       LocalizedValue<T> baseValue,
       LocalizedValue<T>? proValue = default,
       LocalizedValue<T>? enterpriseValue = default,
       ProcessingOptions options = default,
       Tier2 valueType = Tier2.Number)
    : base(id, title, name, description, defaultValue, baseValue, proValue, enterpriseValue, options, valueType)
  {
  }

  [JsonPropertyName("")]
  public string? Label4 { get; init; }

  string INamed.Name3 => Name!;
}
