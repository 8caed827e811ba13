/*
 * Stores a point in time as signed milliseconds since the Unix epoch in UTC. It converts to and
 * from DateTime, TimeSpan and big-endian bytes, and it parses and formats text. Every comparison
 * and arithmetic member with a DateTime or TimeSpan operand first converts it through FromDateTime
 * or FromTimeSpan, which drops any part below a whole millisecond. A TimeSpan is read as
 * milliseconds from the epoch, so mixing one with a timestamp treats the timestamp as a duration.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using static System.Runtime.CompilerServices.MethodImplOptions;

/// <summary>
/// ユーザーが使いやすいDateTimeの実装を作ります。
/// DateTimeをラップしていますので、良くある変換関数もこちらで実装します。
/// また、他のアプリケーションにもわかりやすいように、unixtimeにあたる仕組みも導入しています。
/// </summary>
public readonly struct UnixTimestamp
  : IOrderable<UnixTimestamp>, IComparable<UnixTimestamp>, IEquatable<UnixTimestamp>,
    IOrderable<DateTime>, IComparable<DateTime>, IEquatable<DateTime>,
    IOrderable<TimeSpan>, IComparable<TimeSpan>, IEquatable<TimeSpan>,
    IFormattable, ISpanFormattable, ITextValue<UnixTimestamp>, IParsable<UnixTimestamp>, IStringBuilderVisitor
{
  /// <summary>
  /// Tick count of the Unix epoch; FromDateTime subtracts it and ToDateTime adds it back.
  /// </summary>
  const long DateTime1970 = 621355968000000000L;
  /// <summary>
  /// Exclusive upper limit for ToDateTime in milliseconds: 253402300800000 * 10000 + DateTime1970
  /// is 3155378976000000000, one tick past DateTime.MaxValue, so every value below it fits.
  /// </summary>
  const long unixtimeMax = 253402300800000L;

  /// <summary> 既定値 </summary>
  public static readonly UnixTimestamp Default;

  /// <summary>
  /// Milliseconds from the epoch, possibly negative; a default value, like Default, is the epoch
  /// itself.
  /// </summary>
  private readonly long milliseconds;

  /// <summary> 現在日時（UTC） </summary>
  public static UnixTimestamp UtcNow
    => FromDateTime(System.DateTime.UtcNow);

  /// <summary> UTC日での引数に対する値自体 </summary>
  public static UnixTimestamp FromTicks(long ticks, DateTimeKind kind = DateTimeKind.Utc)
    => FromDateTime(new DateTime(ticks, kind));

  /// <summary> DateTimeの変換 </summary>
  public DateTime DateTime
    => ToDateTime(this);

  /// <summary> UTC時から換算したミリ秒での値を返す </summary>
  public long Milliseconds
    => milliseconds;

  /// <summary> 現在日時からの経過時間 </summary>
  public TimeSpan Age
    => System.DateTime.UtcNow - ToDateTime(this);

  private UnixTimestamp(long value)
    => milliseconds = value;

  /// <summary>
  /// The value is cast to long; in the default unchecked context, values above long.MaxValue become
  /// negative milliseconds.
  /// </summary>
  [MethodImpl(AggressiveInlining)]
  public static UnixTimestamp FromMilliseconds(ulong value)
    => new((long)value);

  [MethodImpl(AggressiveInlining)]
  public static UnixTimestamp FromMilliseconds(long value)
    => new(value);

  /// <summary>
  /// uint and int widen to long without loss, and negative ints give times before the epoch.
  /// </summary>
  [MethodImpl(AggressiveInlining)]
  public static UnixTimestamp FromMilliseconds(uint value)
    => new(value);

  [MethodImpl(AggressiveInlining)]
  public static UnixTimestamp FromMilliseconds(int value)
    => new(value);

  /// <summary>
  /// このインスタンスの DateTimeKind.Utc で表される DateTime 値。 日付と時刻は DateTime.MinValue から DateTime.MaxValue の範囲にあります。 変換中にオーバー フローが発生したとき、このプロパティが DateTime.MaxValue に等しい場合があります。
  /// </summary>
  [MethodImpl(AggressiveInlining)]
  public static DateTime ToDateTime(UnixTimestamp value)
  {
    // Values at or above unixtimeMax return DateTime.MaxValue instead of letting the tick sum
    // leave the DateTime range; for example, 1000 ms gives DateTime1970 + 10,000,000 ticks, one
    // second after the epoch.
    if (value.Milliseconds < unixtimeMax)
    {
      return new(DateTime1970 + value.Milliseconds * 10000, DateTimeKind.Utc);
    }

    return System.DateTime.MaxValue;
  }

  /// <summary>
  /// 現在日時をこちらの型で表現するため。
  /// </summary>
  [MethodImpl(AggressiveInlining)]
  public static UnixTimestamp FromDateTime(DateTime value)
    => new(((value.Kind is DateTimeKind.Local ? value.ToUniversalTime().Ticks : value.Ticks)
      - DateTime1970) / 10000);

  /// <summary>
  /// TimeSpan
  /// </summary>
  [MethodImpl(AggressiveInlining)]
  public static TimeSpan ToTimeSpan(UnixTimestamp value)
    => TimeSpan.FromTicks(value.Milliseconds * 10000);

  /// <summary>
  /// Truncates toward zero to whole milliseconds: 15,000 ticks give 1 ms and -15,000 give -1 ms,
  /// counted from the epoch, so a one-second span becomes one second after it.
  /// </summary>
  [MethodImpl(AggressiveInlining)]
  public static UnixTimestamp FromTimeSpan(TimeSpan value)
    => new(value.Ticks / 10000);

  /// <summary>
  /// Reads the first eight bytes as a big-endian long, most significant byte first; a shorter array
  /// throws IndexOutOfRangeException and any extra bytes are ignored.
  /// </summary>
  [MethodImpl(AggressiveInlining)]
  public static UnixTimestamp FromBytes(byte[] bytes)
    => new((long)bytes[0] << 56 | (long)bytes[1] << 48 | (long)bytes[2] << 40 | (long)bytes[3] << 32 | (long)bytes[4] << 24 | (long)bytes[5] << 16 | (long)bytes[6] << 8 | bytes[7]);

  /// <summary>
  /// Null gives null instead of throwing; any other array is decoded exactly as in FromBytes.
  /// </summary>
  [MethodImpl(AggressiveInlining)]
  public static UnixTimestamp? TryFromBytes(byte[]? bytes)
   => bytes is null ? null : new UnixTimestamp((long)bytes[0] << 56 | (long)bytes[1] << 48 | (long)bytes[2] << 40 | (long)bytes[3] << 32 | (long)bytes[4] << 24 | (long)bytes[5] << 16 | (long)bytes[6] << 8 | bytes[7]);

  /// <summary>
  /// Writes the same byte order FromBytes reads, so the two round-trip: 1 ms gives seven zero bytes
  /// and then 1, and negative values keep their two's-complement bits.
  /// </summary>
  [MethodImpl(AggressiveInlining)]
  public static byte[] ToBytes(UnixTimestamp value)
    => [(byte)(value.Milliseconds >> 56), (byte)(value.Milliseconds >> 48), (byte)(value.Milliseconds >> 40), (byte)(value.Milliseconds >> 32), (byte)(value.Milliseconds >> 24), (byte)(value.Milliseconds >> 16), (byte)(value.Milliseconds >> 8), (byte)value.Milliseconds];

  [MethodImpl(AggressiveInlining)]
  public override bool Equals(object? obj)
    => obj is UnixTimestamp other && Equals(other);

  [MethodImpl(AggressiveInlining)]
  public override int GetHashCode()
    => Milliseconds.GetHashCode();

  [MethodImpl(AggressiveInlining)]
  public bool Equals(UnixTimestamp other)
    => other.Milliseconds == Milliseconds;

  /// <summary>
  /// Returns only -1, 0 or 1, from a direct comparison of the millisecond counts.
  /// </summary>
  [MethodImpl(AggressiveInlining)]
  public int CompareTo(UnixTimestamp other)
    => Milliseconds != other.Milliseconds ? Milliseconds < other.Milliseconds ? -1 : 1 : 0;

  [MethodImpl(AggressiveInlining)]
  public static bool Equal(UnixTimestamp left, UnixTimestamp right)
    => left.Milliseconds == right.Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public static bool NotEqual(UnixTimestamp left, UnixTimestamp right)
    => left.Milliseconds != right.Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public static bool GreaterThan(UnixTimestamp left, UnixTimestamp right)
    => left.Milliseconds > right.Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public static bool GreaterThanOrEqual(UnixTimestamp left, UnixTimestamp right)
    => left.Milliseconds >= right.Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public static bool LessThan(UnixTimestamp left, UnixTimestamp right)
    => left.Milliseconds < right.Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public static bool LessThanOrEqual(UnixTimestamp left, UnixTimestamp right)
    => left.Milliseconds <= right.Milliseconds;

  /// <summary>
  /// FromDateTime converts a Local value to UTC, uses Utc and Unspecified ticks as they are, and
  /// truncates to whole milliseconds, so a DateTime 0.9 ms after this instant still counts as
  /// equal.
  /// </summary>
  [MethodImpl(AggressiveInlining)]
  public bool Equals(DateTime other)
    => FromDateTime(other).Milliseconds == Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public int CompareTo(DateTime other)
  {
    var value = FromDateTime(other);

    // The same -1, 0 or 1 rule after converting other, so a DateTime within the same truncated
    // millisecond compares as 0.
    return Milliseconds != value.Milliseconds ? Milliseconds < value.Milliseconds ? -1 : 1 : 0;
  }

  [MethodImpl(AggressiveInlining)]
  public static bool Equal(UnixTimestamp left, DateTime right)
    => left.Milliseconds == FromDateTime(right).Milliseconds;

  /// <summary>
  /// Each NotEqual negates the matching equality test, so it agrees with Equal for every input.
  /// </summary>
  [MethodImpl(AggressiveInlining)]
  public static bool NotEqual(UnixTimestamp left, DateTime right)
    => !(left.Milliseconds == FromDateTime(right).Milliseconds);

  [MethodImpl(AggressiveInlining)]
  public static bool GreaterThan(UnixTimestamp left, DateTime right)
    => left.Milliseconds > FromDateTime(right).Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public static bool GreaterThanOrEqual(UnixTimestamp left, DateTime right)
    => left.Milliseconds >= FromDateTime(right).Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public static bool LessThan(UnixTimestamp left, DateTime right)
    => left.Milliseconds < FromDateTime(right).Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public static bool LessThanOrEqual(UnixTimestamp left, DateTime right)
    => left.Milliseconds <= FromDateTime(right).Milliseconds;

  /// <summary>
  /// These mirror the overloads above with the DateTime on the left and the same conversion.
  /// </summary>
  [MethodImpl(AggressiveInlining)]
  public static bool Equal(DateTime left, UnixTimestamp right)
    => FromDateTime(left).Milliseconds == right.Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public static bool NotEqual(DateTime left, UnixTimestamp right)
    => !(FromDateTime(left).Milliseconds == right.Milliseconds);

  [MethodImpl(AggressiveInlining)]
  public static bool GreaterThan(DateTime left, UnixTimestamp right)
    => FromDateTime(left).Milliseconds > right.Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public static bool GreaterThanOrEqual(DateTime left, UnixTimestamp right)
    => FromDateTime(left).Milliseconds >= right.Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public static bool LessThan(DateTime left, UnixTimestamp right)
    => FromDateTime(left).Milliseconds < right.Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public static bool LessThanOrEqual(DateTime left, UnixTimestamp right)
    => FromDateTime(left).Milliseconds <= right.Milliseconds;

  /// <summary>
  /// A 1.5 ms span becomes 1 ms in FromTimeSpan, so it equals a timestamp of 1 ms.
  /// </summary>
  [MethodImpl(AggressiveInlining)]
  public bool Equals(TimeSpan other)
    => FromTimeSpan(other).Milliseconds == Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public int CompareTo(TimeSpan other)
  {
    var value = FromTimeSpan(other);

    return Milliseconds != value.Milliseconds ? Milliseconds < value.Milliseconds ? -1 : 1 : 0;
  }

  [MethodImpl(AggressiveInlining)]
  public static bool Equal(UnixTimestamp left, TimeSpan right)
    => left.Milliseconds == FromTimeSpan(right).Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public static bool NotEqual(UnixTimestamp left, TimeSpan right)
    => !(left.Milliseconds == FromTimeSpan(right).Milliseconds);

  [MethodImpl(AggressiveInlining)]
  public static bool GreaterThan(UnixTimestamp left, TimeSpan right)
    => left.Milliseconds > FromTimeSpan(right).Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public static bool GreaterThanOrEqual(UnixTimestamp left, TimeSpan right)
    => left.Milliseconds >= FromTimeSpan(right).Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public static bool LessThan(UnixTimestamp left, TimeSpan right)
    => left.Milliseconds < FromTimeSpan(right).Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public static bool LessThanOrEqual(UnixTimestamp left, TimeSpan right)
    => left.Milliseconds <= FromTimeSpan(right).Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public static bool Equal(TimeSpan left, UnixTimestamp right)
    => FromTimeSpan(left).Milliseconds == right.Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public static bool NotEqual(TimeSpan left, UnixTimestamp right)
    => !(FromTimeSpan(left).Milliseconds == right.Milliseconds);

  [MethodImpl(AggressiveInlining)]
  public static bool GreaterThan(TimeSpan left, UnixTimestamp right)
    => FromTimeSpan(left).Milliseconds > right.Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public static bool GreaterThanOrEqual(TimeSpan left, UnixTimestamp right)
    => FromTimeSpan(left).Milliseconds >= right.Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public static bool LessThan(TimeSpan left, UnixTimestamp right)
    => FromTimeSpan(left).Milliseconds < right.Milliseconds;

  [MethodImpl(AggressiveInlining)]
  public static bool LessThanOrEqual(TimeSpan left, UnixTimestamp right)
    => FromTimeSpan(left).Milliseconds <= right.Milliseconds;

  /// <summary>
  /// Adds the raw millisecond counts and returns them as a TimeSpan; 1000 and 500 give 1.5 seconds.
  /// </summary>
  [MethodImpl(AggressiveInlining)]
  public static TimeSpan SumToTimeSpan(UnixTimestamp left, UnixTimestamp right)
    => TimeSpan.FromMilliseconds(left.Milliseconds + right.Milliseconds);

  /// <summary>
  /// Negative when right is later: 500 - 1000 gives minus half a second.
  /// </summary>
  [MethodImpl(AggressiveInlining)]
  public static TimeSpan DifferenceToTimeSpan(UnixTimestamp left, UnixTimestamp right)
    => TimeSpan.FromMilliseconds(left.Milliseconds - right.Milliseconds);

  /// <summary>
  /// Both operands are measured from the epoch, so this adds the DateTime's milliseconds since the
  /// epoch, not a duration: 1000 plus a DateTime 500 ms after the epoch gives 1500.
  /// </summary>
  [MethodImpl(AggressiveInlining)]
  public static UnixTimestamp Plus(UnixTimestamp left, DateTime right)
    => new(left.Milliseconds + FromDateTime(right).Milliseconds);

  [MethodImpl(AggressiveInlining)]
  public static UnixTimestamp Minus(UnixTimestamp left, DateTime right)
    => new(left.Milliseconds - FromDateTime(right).Milliseconds);

  [MethodImpl(AggressiveInlining)]
  public static UnixTimestamp PlusFrom(DateTime left, UnixTimestamp right)
    => new(FromDateTime(left).Milliseconds + right.Milliseconds);

  [MethodImpl(AggressiveInlining)]
  public static UnixTimestamp MinusFrom(DateTime left, UnixTimestamp right)
    => new(FromDateTime(left).Milliseconds - right.Milliseconds);

  /// <summary>
  /// The span is truncated to whole milliseconds before the sum, so a 1.9 ms span adds 1.
  /// </summary>
  [MethodImpl(AggressiveInlining)]
  public static UnixTimestamp AddTimeSpan(UnixTimestamp left, TimeSpan right)
    => new(left.Milliseconds + right.Ticks / 10000);

  [MethodImpl(AggressiveInlining)]
  public static UnixTimestamp SubtractTimeSpan(UnixTimestamp left, TimeSpan right)
    => new(left.Milliseconds - right.Ticks / 10000);

  [MethodImpl(AggressiveInlining)]
  public static UnixTimestamp AddTimeSpan(TimeSpan left, UnixTimestamp right)
    => new(FromTimeSpan(left).Milliseconds + right.Milliseconds);

  /// <summary>
  /// Computes the span minus the timestamp, in that order.
  /// </summary>
  [MethodImpl(AggressiveInlining)]
  public static UnixTimestamp SubtractTimeSpan(TimeSpan left, UnixTimestamp right)
    => new(FromTimeSpan(left).Milliseconds - right.Milliseconds);

  [MethodImpl(AggressiveInlining)]
  public static UnixTimestamp Multiply(UnixTimestamp value, int factor)
    => new(value.Milliseconds * factor);

  [MethodImpl(AggressiveInlining)]
  public static UnixTimestamp Multiply(int factor, UnixTimestamp value)
    => new(factor * value.Milliseconds);

  /// <summary>
  /// The product is computed in double and cast back, truncating toward zero: 1000 ms times 1.5
  /// gives 1500, and 3 ms times 0.5 gives 1.
  /// </summary>
  [MethodImpl(AggressiveInlining)]
  public static UnixTimestamp Multiply(UnixTimestamp value, double factor)
    => new((long)(value.Milliseconds * factor));

  [MethodImpl(AggressiveInlining)]
  public static UnixTimestamp Multiply(double factor, UnixTimestamp value)
    => new((long)(factor * value.Milliseconds));

  /// <summary>
  /// Prints the millisecond count rather than a date, unlike the overloads that take a format and
  /// go through DateTime.
  /// </summary>
  public override string ToString()
    => Milliseconds.ToString(string.Empty);

  /// <summary>
  /// Formats the converted UTC DateTime, so values at or above unixtimeMax print as
  /// DateTime.MaxValue.
  /// </summary>
  public string ToString(string? format, IFormatProvider? formatProvider = null)
    => DateTime.ToString(format, formatProvider);

  public bool TryFormat(Span<char> destination, out int charsWritten, ReadOnlySpan<char> format, IFormatProvider? provider)
    => DateTime.TryFormat(destination, out charsWritten, format, provider);

  /// <summary>
  /// Unparsable or null text gives Default, the epoch, instead of an exception.
  /// </summary>
  public static UnixTimestamp Parse(string? text, IFormatProvider? provider)
    => TryParse(text, provider, out var result) ? result : Default;

  public static bool TryParse(string? text, IFormatProvider? provider, out UnixTimestamp result)
  {
    // Set first so that every false return leaves result as Default.
    result = Default;

    // Integer text is read as milliseconds before any date parse is tried, so "1000" means one
    // second after the epoch.
    if (long.TryParse(text, out var value))
    {
      result = FromMilliseconds(value);
    }
    else if (System.DateTime.TryParseExact(text, "O", provider, DateTimeStyles.AssumeUniversal, out var exact))
    {
      // AssumeUniversal treats text with no offset as UTC; the parsed value may come back as
      // Local, which FromDateTime converts back to UTC.
      result = FromDateTime(exact);
    }
    else if (System.DateTime.TryParse(text, provider, DateTimeStyles.AssumeUniversal, out var parsed))
    {
      // Falls back to other date text in the provider's culture, with the same UTC assumption.
      result = FromDateTime(parsed);
    }
    else
    {
      return false;
    }

    return true;
  }

  /// <summary>
  /// Appends the round-trip "O" form of the UTC DateTime, which the second branch of TryParse reads
  /// back; it returns true in every case.
  /// </summary>
  public bool WriteTo(StringBuilder builder)
  {
    builder.Append(DateTime.ToString("O"));

    return true;
  }
}
