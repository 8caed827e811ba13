/*
 * Wraps a signed 64-bit byte count in a value type and builds everything on that one readonly
 * field: unit conversions, unit selection, text output, arithmetic, comparisons and conversions
 * all read Bytes and never change it. Format picks a unit (the caller's, or the largest decimal or
 * binary unit that fits) and a suffix style from the Option3 flags. It then hands the scaled
 * double to FormatNumber, which rounds it, picks a format string from one of four static tables
 * and appends the unit. Comparisons with BitRate multiply the byte count by eight first, and
 * dividing by a TimeSpan produces a BitRate the same way. The IConvertible members box the count
 * and delegate to long.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

#pragma warning disable CA1716

/// <summary>Represents an amount of data measured in bytes.</summary>
[Serializable]
public struct ByteSize
    : IOrderable<ByteSize>,
        IComparable<ByteSize>,
        IEquatable<ByteSize>,
        IFormattable,
        ISerializable,
        IConvertible,
        Checkable,
        IDefaultProvider<ByteSize>,
        IFactory<long, ByteSize>,
        IFactory<ulong, ByteSize>,
        IFactory<int, ByteSize>,
        IFactory<uint, ByteSize>,
        IEqualityOperators<ByteSize, ByteSize, bool>,
        IComparisonOperators<ByteSize, ByteSize, bool>,
        IEqualityOperators<ByteSize, BitRate, bool>,
        IComparisonOperators<ByteSize, BitRate, bool>,
        IEqualityOperators<ByteSize, long, bool>,
        IComparisonOperators<ByteSize, long, bool>,
        IEqualityOperators<ByteSize, int, bool>,
        IComparisonOperators<ByteSize, int, bool>,
        IEqualityOperators<ByteSize, uint, bool>,
        IComparisonOperators<ByteSize, uint, bool>,
        IFactory2<long, ByteSize>,
        IMinMaxValue<ByteSize>,
        IAdditiveIdentity<ByteSize, ByteSize>,
        IAdditionOperators<ByteSize, ByteSize, ByteSize>,
        ISubtractionOperators<ByteSize, ByteSize, ByteSize>,
        IAdditionOperators<ByteSize, int, ByteSize>,
        ISubtractionOperators<ByteSize, int, ByteSize>,
        IMultiplyOperators<ByteSize, int, ByteSize>,
        IDivisionOperators<ByteSize, int, ByteSize>,
        IAdditionOperators<ByteSize, long, ByteSize>,
        ISubtractionOperators<ByteSize, long, ByteSize>,
        IMultiplyOperators<ByteSize, long, ByteSize>,
        IDivisionOperators<ByteSize, long, ByteSize>,
        IDivisionOperators<ByteSize, TimeSpan, BitRate>
{
    // Backs MinValue; it, s_additiveIdentity and s_zero each hold zero bytes, so the three
    // properties compare equal to each other and to default(ByteSize).
    private static readonly ByteSize s_minValue = new(0);
    private static readonly ByteSize s_additiveIdentity = new(0);
    private static readonly ByteSize s_zero = new(0);
    // Backs MaxValue with long.MaxValue bytes, so adding even one byte to it overflows the long,
    // which wraps to a negative count in an unchecked context.
    private static readonly ByteSize s_maxValue = new(long.MaxValue);

    // FormatNumber indexes these tables by its clamped digit count, so each table must keep
    // exactly four entries, for indexes 0 to 3.
    private static readonly string[] s_longFormatString = new string[] { "0.", "", "", "" };
    private static readonly string[] s_longFormatStringInConventionalUnit = new string[] { "0.", "", "", "" };
    // The short tables are chosen when ShortUnit is set, and each long or short table has a
    // conventional-unit twin chosen by AlternateFormat.
    private static readonly string[] s_shortFormatString = new string[] { "", "", "", "" };
    private static readonly string[] s_shortFormatStringInConventionalUnit = new string[] { "", "", "", "" };

    /// <summary>The number of bytes.</summary>
    public readonly long Bytes;

    // Stores the count as given with no range check, so negative counts are accepted.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ByteSize(long bytes)
    {
        Bytes = bytes;
    }

    // Widens the int to the long field, so ByteSize(5) and ByteSize(5L) are equal.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ByteSize(int bytes)
    {
        Bytes = bytes;
    }

    // Named equivalents of the two constructors; they add no checks of their own.
    public static ByteSize FromLong(long bytes) => new(bytes);

    public static ByteSize FromInt(int bytes) => new(bytes);

    /// <summary>Represents the smallest possible value that can be represented by the <see cref="ByteSize"/> type.</summary>
    public static ByteSize MinValue
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => s_minValue;
    }

    /// <summary>Represents the additive identity.</summary>
    public static ByteSize AdditiveIdentity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => s_additiveIdentity;
    }

    /// <summary>Represents a value representing zero.</summary>
    public static ByteSize Zero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => s_zero;
    }

    /// <summary>Represents the largest possible value that can be represented by the <see cref="ByteSize"/> type.</summary>
    public static ByteSize MaxValue
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => s_maxValue;
    }

    /// <summary>Gets a value indicating whether the current instance is zero.</summary>
    public bool IsZero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Bytes == 0L;
    }

    // Reports emptiness through IsZero, so a zero-byte size is empty and any nonzero count,
    // negative included, is not.
    bool Checkable.IsEmpty => IsZero;

    // The generic default is zero bytes, the same value as default(ByteSize).
    static ByteSize IDefaultProvider<ByteSize>.Default => Zero;

    /// <summary>Reinterprets the value as the number of bytes.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static long ToLong(ByteSize value) => value.Bytes;

    // Explicit interface form of ToLong, returning the raw count with no scaling.
    static long IFactory2<long, ByteSize>.Create(ByteSize value) => ToLong(value);

    /// <summary>Gets this value in kibibytes.</summary>
    public double Kibibytes
    {
        // Binary units divide by powers of 1024 in floating point, so 1,536 bytes gives 1.5. The
        // result is a double and can lose precision for counts above 2^53.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Bytes / 1024.0;
    }

    /// <summary>Gets this value in mebibytes.</summary>
    public double Mebibytes
    {
        // 1,048,576 is 1024 squared, so 3,145,728 bytes reads as 3.0.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Bytes / 1048576.0;
    }

    /// <summary>Gets this value in gibibytes.</summary>
    public double Gibibytes
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Bytes / 1073741824.0;
    }

    /// <summary>Gets this value in tebibytes.</summary>
    public double Tebibytes
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Bytes / 1099511627776.0;
    }

    /// <summary>Gets this value in pebibytes.</summary>
    public double Pebibytes
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Bytes / 1125899906842624.0;
    }

    /// <summary>Gets this value in exbibytes.</summary>
    public double Exbibytes
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Bytes / 1.152921504606847E+18;
    }

    /// <summary>Gets this value in kilobytes.</summary>
    public double Kilobytes
    {
        // Decimal units divide by powers of 1000, e.g. 1,500 bytes gives 1.5 here while Kibibytes
        // gives about 1.46.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Bytes / 1000.0;
    }

    /// <summary>Gets this value in megabytes.</summary>
    public double Megabytes
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Bytes / 1000000.0;
    }

    /// <summary>Gets this value in gigabytes.</summary>
    public double Gigabytes
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Bytes / 1000000000.0;
    }

    /// <summary>Gets this value in terabytes.</summary>
    public double Terabytes
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Bytes / 1000000000000.0;
    }

    /// <summary>Gets this value in petabytes.</summary>
    public double Petabytes
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Bytes / 1000000000000000.0;
    }

    /// <summary>Gets this value in exabytes.</summary>
    public double Exabytes
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Bytes / 1E+18;
    }

    /// <summary>Gets the largest decimal unit (kilobytes up to exabytes) that fits this value.</summary>
    public SizeUnit LargestDecimalUnit
    {
        get
        {
            // Arms are tried in order, so each needs only an upper bound: 999 bytes is Byte, 1,000
            // is Kilobyte, 999,999 is still Kilobyte and 1,000,000 is Megabyte. Any value under
            // 1,000, including a negative one, lands on Byte, and everything from 10^18 up is
            // Exabyte.
            var result = Bytes switch
            {
                < 1000L => SizeUnit.Byte,
                < 1000000L => SizeUnit.Kilobyte,
                < 1000000000L => SizeUnit.Megabyte,
                < 1000000000000L => SizeUnit.Gigabyte,
                < 1000000000000000L => SizeUnit.Terabyte,
                < 1000000000000000000L => SizeUnit.Petabyte,
                _ => SizeUnit.Exabyte,
            };
            return result;
        }
    }

    /// <summary>Gets the largest binary unit (kibibytes up to exbibytes) that fits this value.</summary>
    public SizeUnit LargestBinaryUnit
    {
        get
        {
            // The same ladder with powers of 1024, tested on the count reinterpreted as ulong:
            // 1,023 is Byte, 1,024 is Kibibyte, 1,048,576 is Mebibyte, and 2^60 and above is
            // Exbibyte.
            var result = (ulong)Bytes switch
            {
                < 1024UL => SizeUnit.Byte,
                < 1048576UL => SizeUnit.Kibibyte,
                < 1073741824UL => SizeUnit.Mebibyte,
                < 1099511627776UL => SizeUnit.Gibibyte,
                < 1125899906842624UL => SizeUnit.Tebibyte,
                < 1152921504606846976UL => SizeUnit.Pebibyte,
                _ => SizeUnit.Exbibyte,
            };
            return result;
        }
    }

    /// <summary>Converts the value of this instance to a string.</summary>
    /// <param name="unitOfMemory">The unit to express the value in, or <see langword="null"/> to pick the largest fitting one.</param>
    /// <param name="digits">The number of decimal digits.</param>
    /// <param name="formattingMode">The mode of formatting the number and its unit.</param>
    /// <param name="formatProvider">An <see cref="IFormatProvider"/>.</param>
    /// <returns>The string representation of this value.</returns>
    public string Format(
        SizeUnit? unitOfMemory = null,
        byte digits = 1,
        Option3 formattingMode = default,
        IFormatProvider? formatProvider = null
    )
    {
        // Unit, suffix style and separator are all settled from the arguments before the switch,
        // so each arm only supplies its scaled value and suffix text.
        SizeUnit uom;
        bool isInConventionalUnit,
            isInSIUnit;
        string separator;

        // An explicit unit always wins; otherwise UseStorageUnit selects the decimal ladder and
        // its absence the binary one. Example: 2,097,152 bytes with no flags gives Mebibyte, so
        // the Mebibytes arm formats 2.0 with a MiB suffix.
        uom = unitOfMemory ?? (((formattingMode & Option3.UseStorageUnit) != 0) ? LargestDecimalUnit : LargestBinaryUnit);
        // True unless OmitUnit is set. When it is false and SIMetricPrefix is also clear, every
        // arm passes an empty unit and FormatNumber returns the bare number.
        isInConventionalUnit = (formattingMode & Option3.OmitUnit) == 0;
        // Every arm tests this first, so it overrides OmitUnit. It shrinks the suffix to the
        // prefix letter alone, and that letter is the same for the decimal and binary unit of a
        // step (k for both kB and KiB).
        isInSIUnit = (formattingMode & Option3.SIMetricPrefix) != 0;
        // IncludeSeparator puts one space between the number and the suffix; without it they are
        // joined directly.
        separator = (formattingMode & Option3.IncludeSeparator) == 0 ? "" : " ";

        if (unitOfMemory == SizeUnit.Byte)
        {
            digits = 0;
        }

        // Each arm passes the value already divided into its unit. The default arm takes Byte and
        // any SizeUnit not listed, and formats the raw count with zero digits and a B suffix.
        var result = uom switch
        {
            SizeUnit.Kilobyte => FormatNumber(Kilobytes, digits, isInSIUnit ? $"{separator}k" : isInConventionalUnit ? $"{separator}kB" : "", formattingMode, formatProvider),
            SizeUnit.Kibibyte => FormatNumber(
                Kibibytes,
                digits,
                isInSIUnit ? $"{separator}k"
                    : isInConventionalUnit ? $"{separator}KiB"
                    : "",
                formattingMode,
                formatProvider
            ),
            SizeUnit.Megabyte => FormatNumber(Megabytes, digits, isInSIUnit ? $"{separator}M" : isInConventionalUnit ? $"{separator}MB" : "", formattingMode, formatProvider),
            SizeUnit.Mebibyte => FormatNumber(
                Mebibytes,
                digits,
                isInSIUnit ? $"{separator}M"
                    : isInConventionalUnit ? $"{separator}MiB"
                    : "",
                formattingMode,
                formatProvider
            ),
            SizeUnit.Gigabyte => FormatNumber(Gigabytes, digits, isInSIUnit ? $"{separator}G" : isInConventionalUnit ? $"{separator}GB" : "", formattingMode, formatProvider),
            SizeUnit.Gibibyte => FormatNumber(
                Gibibytes,
                digits,
                isInSIUnit ? $"{separator}G"
                    : isInConventionalUnit ? $"{separator}GiB"
                    : "",
                formattingMode,
                formatProvider
            ),
            SizeUnit.Terabyte => FormatNumber(
                Terabytes,
                digits,
                isInSIUnit ? $"{separator}T" : isInConventionalUnit ? $"{separator}TB" : "",
                formattingMode,
                formatProvider
            ),
            SizeUnit.Tebibyte => FormatNumber(
                Tebibytes,
                digits,
                isInSIUnit ? $"{separator}T"
                    : isInConventionalUnit ? $"{separator}TiB"
                    : "",
                formattingMode,
                formatProvider
            ),
            SizeUnit.Petabyte => FormatNumber(
                Petabytes,
                digits,
                isInSIUnit ? $"{separator}P" : isInConventionalUnit ? $"{separator}PB" : "",
                formattingMode,
                formatProvider
            ),
            SizeUnit.Pebibyte => FormatNumber(
                Pebibytes,
                digits,
                isInSIUnit ? $"{separator}P"
                    : isInConventionalUnit ? $"{separator}PiB"
                    : "",
                formattingMode,
                formatProvider
            ),
            SizeUnit.Exabyte => FormatNumber(
                Exabytes,
                digits,
                isInSIUnit ? $"{separator}E" : isInConventionalUnit ? $"{separator}EB" : "",
                formattingMode,
                formatProvider
            ),
            SizeUnit.Exbibyte => FormatNumber(
                Exbibytes,
                digits,
                isInSIUnit ? $"{separator}E"
                    : isInConventionalUnit ? $"{separator}EiB"
                    : "",
                formattingMode,
                formatProvider
            ),
            _ => FormatNumber(Bytes, 0, (isInSIUnit || isInConventionalUnit) ? $"{separator}B" : "", formattingMode, formatProvider),
        };

        return result;
    }

    /// <summary>Converts a <see langword="double"/> value with an optional unit to its string representation.</summary>
    /// <param name="number">
    /// The number to round to the <paramref name="digits"/> number of decimal places and represent as a string.
    /// </param>
    /// <param name="digits">The number of decimal digits, at most 3.</param>
    /// <param name="unit">The unit of <paramref name="number"/>.</param>
    /// <param name="formattingMode">The mode of formatting <paramref name="number"/> and <paramref name="unit"/>.</param>
    /// <param name="formatProvider">An <see cref="IFormatProvider"/>.</param>
    /// <returns>The string representation of <paramref name="number"/>.</returns>
    internal static string FormatNumber(
        double number,
        byte digits = 1,
        string? unit = null,
        Option3 formattingMode = default,
        IFormatProvider? formatProvider = null
    )
    {
        // The cap keeps digits inside the four-entry format tables; a value of 4 or more would
        // otherwise throw IndexOutOfRangeException at the lookup.
        if (digits > 3)
        {
            digits = 3;
        }

        // Math.Round with no mode rounds midpoints to even, so 2.25 at one digit becomes 2.2, not
        // 2.3. The rounded value, not the input, drives the plural test below.
        var value = Math.Round(number, digits);

        // Format passes its own formattingMode through, so one flag value controls unit choice
        // there and number layout here.
        var shouldAppendPluralSuffix = (formattingMode & Option3.SIPlural) != 0;
        var isShortUnit = (formattingMode & Option3.ShortUnit) != 0;
        var isInConventionalUnit = (formattingMode & Option3.AlternateFormat) != 0;
        // Two flags choose among four tables: ShortUnit selects short over long, and
        // AlternateFormat selects the conventional-unit variant of either.
        var formatStrings = isShortUnit ? (isInConventionalUnit ? s_shortFormatStringInConventionalUnit : s_shortFormatString)
            : (isInConventionalUnit ? s_longFormatStringInConventionalUnit : s_longFormatString);

        var result = value.ToString(formatStrings[digits], formatProvider);

        // A null unit and an empty unit both return here, so a bare number never gets a plural
        // suffix.
        if (string.IsNullOrEmpty(unit))
        {
            return result;
        }

        // The test is strictly greater than one: a rounded 1.5 with unit kB gets the number, then
        // kB, then s. Exactly 1.0 and any value at or below zero stay singular.
        if (shouldAppendPluralSuffix && (value > 1.0))
        {
            return result + unit + "s";
        }

        return result + unit;
    }

    // The casts expose the raw count. Narrowing and unsigned targets use plain casts, which follow
    // the build's checked setting; unchecked, 2^32 bytes cast to int gives 0.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator long(ByteSize size) => size.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ByteSize(long value) => new(value);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator int(ByteSize size) => (int)size.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ByteSize(int value) => new(value);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ulong(ByteSize size) => (ulong)size.Bytes;

    // A ulong above long.MaxValue does not fit the field; under an unchecked conversion it wraps
    // to a negative count.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ByteSize(ulong value) => new((long)value);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator uint(ByteSize size) => (uint)size.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ByteSize(uint value) => new((long)value);

    // short, ushort and byte all widen through the int constructor without loss.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ByteSize(short value) => new((int)value);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ByteSize(ushort value) => new((int)value);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ByteSize(byte value) => new((int)value);

    // Converts the count to double without scaling, so counts above 2^53 may round.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator double(ByteSize size) => size.Bytes;

    // Equality and ordering compare only Bytes, which keeps them consistent with Equals,
    // GetHashCode and CompareTo.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ByteSize left, ByteSize right) => left.Bytes == right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ByteSize left, ByteSize right) => left.Bytes != right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >(ByteSize left, ByteSize right) => left.Bytes > right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >=(ByteSize left, ByteSize right) => left.Bytes >= right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <(ByteSize left, ByteSize right) => left.Bytes < right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <=(ByteSize left, ByteSize right) => left.Bytes <= right.Bytes;

    // BitRate comparisons treat the byte count as bits by multiplying by eight, so 125 bytes
    // equals a BitRate of 1,000 bits per second. The product is a long, so counts above
    // long.MaxValue / 8 overflow and wrap when unchecked.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(BitRate left, ByteSize right) => left.BitsPerSecond == right.Bytes * 8L;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(BitRate left, ByteSize right) => left.BitsPerSecond != right.Bytes * 8L;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >(BitRate left, ByteSize right) => left.BitsPerSecond > right.Bytes * 8L;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >=(BitRate left, ByteSize right) => left.BitsPerSecond >= right.Bytes * 8L;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <(BitRate left, ByteSize right) => left.BitsPerSecond < right.Bytes * 8L;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <=(BitRate left, ByteSize right) => left.BitsPerSecond <= right.Bytes * 8L;

    // The mirrored operators with ByteSize on the left use the same times-eight scaling.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ByteSize left, BitRate right) => left.Bytes * 8L == right.BitsPerSecond;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ByteSize left, BitRate right) => left.Bytes * 8L != right.BitsPerSecond;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >(ByteSize left, BitRate right) => left.Bytes * 8L > right.BitsPerSecond;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >=(ByteSize left, BitRate right) => left.Bytes * 8L >= right.BitsPerSecond;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <(ByteSize left, BitRate right) => left.Bytes * 8L < right.BitsPerSecond;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <=(ByteSize left, BitRate right) => left.Bytes * 8L <= right.BitsPerSecond;

    // Comparisons with integers use the raw count directly, with int and uint operands widened to
    // long.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ByteSize left, long right) => left.Bytes == right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ByteSize left, long right) => left.Bytes != right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >(ByteSize left, long right) => left.Bytes > right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >=(ByteSize left, long right) => left.Bytes >= right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <(ByteSize left, long right) => left.Bytes < right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <=(ByteSize left, long right) => left.Bytes <= right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ByteSize left, uint right) => left.Bytes == right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ByteSize left, uint right) => left.Bytes != right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >(ByteSize left, uint right) => left.Bytes > right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >=(ByteSize left, uint right) => left.Bytes >= right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <(ByteSize left, uint right) => left.Bytes < right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <=(ByteSize left, uint right) => left.Bytes <= right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ByteSize left, int right) => left.Bytes == right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ByteSize left, int right) => left.Bytes != right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >(ByteSize left, int right) => left.Bytes > right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >=(ByteSize left, int right) => left.Bytes >= right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <(ByteSize left, int right) => left.Bytes < right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <=(ByteSize left, int right) => left.Bytes <= right;

    // Reversed-operand forms, giving the same results as the ByteSize-first operators.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(long left, ByteSize right) => left == right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(long left, ByteSize right) => left != right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >(long left, ByteSize right) => left > right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >=(long left, ByteSize right) => left >= right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <(long left, ByteSize right) => left < right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <=(long left, ByteSize right) => left <= right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(uint left, ByteSize right) => left == right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(uint left, ByteSize right) => left != right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >(uint left, ByteSize right) => left > right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >=(uint left, ByteSize right) => left >= right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <(uint left, ByteSize right) => left < right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <=(uint left, ByteSize right) => left <= right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(int left, ByteSize right) => left == right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(int left, ByteSize right) => left != right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >(int left, ByteSize right) => left > right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >=(int left, ByteSize right) => left >= right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <(int left, ByteSize right) => left < right.Bytes;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <=(int left, ByteSize right) => left <= right.Bytes;

    // Arithmetic builds a new value from the raw counts. Overflow wraps or throws according to the
    // build's checked setting, and nothing stops a result from going negative.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ByteSize operator +(ByteSize left, ByteSize right) => new(left.Bytes + right.Bytes);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ByteSize operator -(ByteSize left, ByteSize right) => new(left.Bytes - right.Bytes);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ByteSize operator +(ByteSize left, long right) => new(left.Bytes + right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ByteSize operator -(ByteSize left, long right) => new(left.Bytes - right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ByteSize operator *(ByteSize left, long right) => new(left.Bytes * right);

    // Integer division truncates toward zero, so 10 bytes / 4 is 2 bytes, and a zero divisor
    // throws DivideByZeroException. The % operator keeps the sign of the left count.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ByteSize operator /(ByteSize left, long right) => new(left.Bytes / right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ByteSize operator %(ByteSize left, long right) => new(left.Bytes % right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ByteSize operator +(ByteSize left, int right) => new(left.Bytes + right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ByteSize operator -(ByteSize left, int right) => new(left.Bytes - right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ByteSize operator *(ByteSize left, int right) => new(left.Bytes * right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ByteSize operator /(ByteSize left, int right) => new(left.Bytes / right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ByteSize operator %(ByteSize left, int right) => new(left.Bytes % right);

    // Converts bytes to bits and divides by TotalSeconds as a double, so 1,000 bytes over two
    // seconds passes 4,000 to the BitRate constructor. A zero TimeSpan divides by 0.0, which gives
    // infinity or NaN instead of throwing.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate operator /(ByteSize size, TimeSpan duration) => new(size.Bytes * 8L / duration.TotalSeconds);

    // Only the bytes-to-bits multiplication is checked, so a count above long.MaxValue / 8 throws
    // OverflowException. The division is floating point and does not throw.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate operator checked /(ByteSize size, TimeSpan duration) => new(checked(size.Bytes * 8L) / duration.TotalSeconds);

    // Another ByteSize compares by count. Anything else goes to long.Equals(object), which is true
    // only for a boxed long of the same value, so a boxed int 5 does not equal ByteSize 5.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? obj) => obj is ByteSize other ? Bytes == other.Bytes : Bytes.Equals(obj);

    // Hashes the count alone, matching both Equals overloads for ByteSize arguments.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode() => Bytes.GetHashCode();

    // The default text uses decimal units chosen by size, the AlternateFormat tables, an allowed
    // plural suffix, one digit and a null provider. Example: 1,500 bytes selects Kilobyte and
    // formats 1.5, which is above one and so gets the plural suffix.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override string ToString() => Format(null, 1, Option3.UseStorageUnit | Option3.AlternateFormat | Option3.SIPlural, null);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(ByteSize other) => Bytes == other.Bytes;

    // Orders by the signed count, so negative sizes sort before zero.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(ByteSize other) => Bytes.CompareTo(other.Bytes);

    // Unlike ToString(), this overload formats the raw count with standard long formatting and
    // adds no unit.
    public string ToString(string? format, IFormatProvider? formatProvider) => Bytes.ToString(format, formatProvider);

    // Serializes only the count, under a single fixed key.
    public void GetObjectData(SerializationInfo info, StreamingContext context) => info.AddValue("", Bytes);

    // Reports the type code of long, the type of the count.
    public TypeCode GetTypeCode() => Bytes.GetTypeCode();

    // Each IConvertible member boxes the count and delegates to long's implementation. As a
    // result, narrowing targets throw OverflowException when out of range instead of wrapping like
    // the explicit casts, and ToBoolean is true for any nonzero count.
    public bool ToBoolean(IFormatProvider? provider) => ((IConvertible)(object)Bytes).ToBoolean(provider);

    public char ToChar(IFormatProvider? provider) => ((IConvertible)(object)Bytes).ToChar(provider);

    public sbyte ToSByte(IFormatProvider? provider) => ((IConvertible)(object)Bytes).ToSByte(provider);

    public byte ToByte(IFormatProvider? provider) => ((IConvertible)(object)Bytes).ToByte(provider);

    public short ToInt16(IFormatProvider? provider) => ((IConvertible)(object)Bytes).ToInt16(provider);

    public ushort ToUInt16(IFormatProvider? provider) => ((IConvertible)(object)Bytes).ToUInt16(provider);

    public int ToInt32(IFormatProvider? provider) => ((IConvertible)(object)Bytes).ToInt32(provider);

    public uint ToUInt32(IFormatProvider? provider) => ((IConvertible)(object)Bytes).ToUInt32(provider);

    public long ToInt64(IFormatProvider? provider) => ((IConvertible)(object)Bytes).ToInt64(provider);

    public ulong ToUInt64(IFormatProvider? provider) => ((IConvertible)(object)Bytes).ToUInt64(provider);

    public float ToSingle(IFormatProvider? provider) => ((IConvertible)(object)Bytes).ToSingle(provider);

    public double ToDouble(IFormatProvider? provider) => ((IConvertible)(object)Bytes).ToDouble(provider);

    public decimal ToDecimal(IFormatProvider? provider) => ((IConvertible)(object)Bytes).ToDecimal(provider);

    // long's IConvertible has no date conversion, so this throws InvalidCastException.
    public DateTime ToDateTime(IFormatProvider? provider) => ((IConvertible)(object)Bytes).ToDateTime(provider);

    public string ToString(IFormatProvider? provider) => Bytes.ToString(provider);

    // Delegates to long's ToType, so the result is whatever long converts to for the requested
    // type.
    public object ToType(Type conversionType, IFormatProvider? provider) => ((IConvertible)(object)Bytes).ToType(conversionType, provider);
}
