/*
 * Describes an expiry either as a fixed TimeSpan or, when Span is negative, as a calendar unit
 * held in Bound. The TimeSpan constructor leaves Bound at default, and the Tier5 constructor sets
 * Span to TimeSpan.MinValue, so IsAbsolute tells the two forms apart. Add and Subtract use
 * DateTimeUtil Floor or Ceiling with the span, or Truncate or CeilingToNext with the unit.
 * Duration turns a unit into a length for the minimum check.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using static System.Runtime.CompilerServices.MethodImplOptions;

/// <summary>
/// 期間、または時間の単位で表す有効期限。
/// </summary>
public readonly struct ExpirationSpan : Checkable, IDefaultProvider<ExpirationSpan>, IEquatable<ExpirationSpan>
{
  /// <summary>
  /// Average month and year lengths in ticks, handed to GetUnitSpan when Duration converts a unit
  /// into a length.
  /// </summary>
  const long AverageMonthTicks = 26297460000000L;
  const long AverageYearTicks = 315569520000000L;

  readonly TimeSpan StartTime;
  readonly Tier5 Accuracy;

  public static ExpirationSpan CreateDefault()
    => default;

  static ExpirationSpan IDefaultProvider<ExpirationSpan>.Default => CreateDefault();

  public static ExpirationSpan Forever
    => new(Tier5.Forever);

  [MethodImpl(AggressiveInlining)]
  public ExpirationSpan(TimeSpan span)
  {
    Span = span;
    Bound = default;
  }

  [MethodImpl(AggressiveInlining)]
  public ExpirationSpan(Tier5 bound)
  {
    Span = TimeSpan.MinValue;
    Bound = bound;
  }

  [JsonPropertyName("")] public TimeSpan Span { get => StartTime; init => StartTime = value; }

  [JsonPropertyName("")] public Tier5 Bound { get => Accuracy; init => Accuracy = value; }

  /// <summary>
  /// Zero counts as absolute, so a default value is an absolute zero span and IsZero is also true.
  /// </summary>
  public bool IsAbsolute
  {
    [MethodImpl(AggressiveInlining)]
    get => Span.Ticks >= 0;
  }

  public bool IsZero
  {
    [MethodImpl(AggressiveInlining)]
    get => Span.Ticks == 0;
  }

  bool Checkable.IsEmpty => IsZero;

  public TimeSpan Duration
  {
    [MethodImpl(AggressiveInlining)]
    get => Span.Ticks < 0 ? DateTimeUtil.GetUnitSpan(Bound, AverageMonthTicks, AverageYearTicks) : Span;
  }

  public DateTime Add(DateTime time, TimeSpan minimum = default)
  {
    // minimum is ignored unless it is above one tick; when the expiry is shorter than it, time is
    // returned unchanged.
    if (minimum.Ticks > 1 && Duration < minimum)
    {
      return time;
    }

    return IsAbsolute ? DateTimeUtil.Floor(time, Span) : DateTimeUtil.Truncate(time, Bound);
  }

  public DateTime Subtract(DateTime time, TimeSpan minimum = default)
  {
    if (minimum.Ticks > 1 && Duration < minimum)
    {
      return time;
    }

    return IsAbsolute ? DateTimeUtil.Ceiling(time, Span) : DateTimeUtil.CeilingToNext(time, Bound);
  }

  [MethodImpl(AggressiveInlining)]
  public bool Equals(ExpirationSpan other)
  {
    // If either side is absolute, only the ticks are compared; Bound matters only when both are
    // units, which matches GetHashCode.
    if (Span.Ticks >= 0 || other.Span.Ticks >= 0)
    {
      return Span.Ticks == other.Span.Ticks;
    }

    return Bound == other.Bound;
  }

  [MethodImpl(AggressiveInlining)]
  public override bool Equals(object? obj)
    => obj is ExpirationSpan other && Equals(other);

  [MethodImpl(AggressiveInlining)]
  public override int GetHashCode()
    => Span.Ticks >= 0 ? Span.GetHashCode() : (byte)Bound;

  [MethodImpl(AggressiveInlining)]
  public static bool Equal(ExpirationSpan left, ExpirationSpan right)
    => left.Equals(right);

  [MethodImpl(AggressiveInlining)]
  public static bool NotEqual(ExpirationSpan left, ExpirationSpan right)
    => !(left.Equals(right));

  [MethodImpl(AggressiveInlining)]
  public static ExpirationSpan FromTimeSpan(TimeSpan span)
    => new(span);

  [MethodImpl(AggressiveInlining)]
  public static ExpirationSpan FromBound(Tier5 bound)
    => new(bound);

  [MethodImpl(AggressiveInlining)]
  public static TimeSpan ToTimeSpan(ExpirationSpan value)
    => value.Duration;
}
