/*
 * Pairs a value with an optional text template and formats the value through that template.
 * Equality and hashing cover both parts, so the same value with different text is a different
 * entry; the feature flag visibility check depends on this.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

public struct LocalizedValue<T>
    : IValueHolder<T>, IEquatable<LocalizedValue<T>>
{
  /// <summary>
  /// Carries non-null text, so it does not equal Of(default), whose text is null.
  /// </summary>
  public static LocalizedValue<T> Empty => new LocalizedValue<T>(default!, "");

  public LocalizedValue(T value, string? text = null)
  {
    Value = value;
    Text = text;
  }

  [JsonPropertyName("")]
  public T Value { get; init; }

  [JsonPropertyName("")]
  public string? Text { get; init; }

  /// <summary>
  /// When Text is set, the value is passed as the sole argument to FormatUtil.FormatInvariant with
  /// Text as the template. Otherwise the value's own string is used, and a null value gives an
  /// empty string.
  /// </summary>
  public override string ToString()
    => (Text is null ? null : FormatUtil.FormatInvariant(Text, new object[] { Value! }))
       ?? Value?.ToString()
       ?? "";

  /// <summary>
  /// Values that are not IFormattable go through ToString. Formattable values are first formatted
  /// with format and provider, and that string is what the template receives.
  /// </summary>
  public string Format(string? format, IFormatProvider? provider = null)
  {
    if (Value is not IFormattable formattable)
      return ToString();
    return (Text is null ? null : FormatUtil.FormatInvariant(Text, new object[] { formattable.ToString(format, provider) }))
           ?? formattable.ToString(format, provider)
           ?? "";
  }

  public void Deconstruct(out T value, out string? text)
  {
    value = Value;
    text = Text;
  }

  public static T GetValue(LocalizedValue<T> localized) => localized.Value;

  public static LocalizedValue<T> Of(T value) => new LocalizedValue<T>(value, null);

  public static LocalizedValue<T> FromTuple((T Value, string Text) tuple)
    => new LocalizedValue<T>(tuple.Value, tuple.Text);

  public static bool NotEquals(LocalizedValue<T> left, LocalizedValue<T> right) => !AreEqual(left, right);

  public static bool AreEqual(LocalizedValue<T> left, LocalizedValue<T> right) => left.Equals(right);

  public override int GetHashCode()
    => EqualityComparer<T>.Default.GetHashCode(Value!) * -1521134295
       + EqualityComparer<string>.Default.GetHashCode(Text!);

  public override bool Equals(object? obj)
    => obj is LocalizedValue<T> other && Equals(other);

  public bool Equals(LocalizedValue<T> other)
    => EqualityComparer<T>.Default.Equals(Value, other.Value)
       && EqualityComparer<string>.Default.Equals(Text, other.Text);
}
