using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

/// <summary>
///     Represents a speed that varies over time, specifically measured in bits per second (bit/s).
///     This assumes that 1 byte is equal to 8 bits.
/// </summary>
[Serializable]
public struct BitRate : IOrderable<BitRate>, IComparable<BitRate>, IEquatable<BitRate>, IFormattable, ISerializable, IConvertible
{
    private static readonly BitRate zero = new(0L);
    private static readonly BitRate minRate = new(0L);
    private static readonly BitRate maxRate = new(9223372036854775807L);
    public readonly long BitsPerSecond;

    public static BitRate Zero()
    {
        return zero;
    }

    public static BitRate MinRate()
    {
        return minRate;
    }

    public static BitRate MaxRate()
    {
        return maxRate;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="BitRate" /> struct with a value based on the specified
    ///     number of bits per second (bit/s).
    /// </summary>
    /// <param name="bitsPerSecond">The number of bits per second (bit/s). This represents the datarate or transfer speed.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public BitRate(long bitsPerSecond)
    {
        BitsPerSecond = bitsPerSecond;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="BitRate" /> struct with a value based on the specified
    ///     number of bits per second (bit/s).
    /// </summary>
    /// <param name="bitsPerSecond">The number of bits per second (bit/s). This represents the datarate or transfer speed.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public BitRate(int bitsPerSecond)
    {
        BitsPerSecond = bitsPerSecond;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="BitRate" /> struct with a value based on the specified
    ///     number of bits per second (bit/s). The fractional part is truncated.
    /// </summary>
    /// <param name="bitsPerSecond">The number of bits per second (bit/s). This represents the datarate or transfer speed.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public BitRate(double bitsPerSecond)
    {
        BitsPerSecond = (long)bitsPerSecond;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="BitRate" /> struct from the specified number of bytes per second
    ///     (<see cref="ByteSize" />, byte/s).
    /// </summary>
    /// <param name="bytesPerSecond">
    ///     The <see cref="ByteSize" /> value (byte/s) expressing the datarate in bytes per second. Internally this
    ///     is multiplied by 8 to produce the bit-per-second value stored in the struct.
    /// </param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public BitRate(ByteSize bytesPerSecond)
    {
        BitsPerSecond = ByteSize.ToLong(bytesPerSecond) * 8L;
    }

    /// <summary>Gets the number of kibibytes per second (KiB/s, where 1 KiB/s = 1,024 byte/s).</summary>
    public double KibiBytesPerSecond
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => BitsPerSecond / 8192.0;
    }

    /// <summary>Gets the number of mebibytes per second (MiB/s, where 1 MiB/s = 1,048,576 byte/s).</summary>
    public double MebiBytesPerSecond
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => BitsPerSecond / 8388608.0;
    }

    /// <summary>Gets the number of gibibytes per second (GiB/s, where 1 GiB/s = 1,073,741,824 byte/s).</summary>
    public double GibiBytesPerSecond
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => BitsPerSecond / 8589934592.0;
    }

    /// <summary>Gets the number of tebibytes per second (TiB/s, where 1 TiB/s = 1,099,511,627,776 byte/s).</summary>
    public double TebiBytesPerSecond
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => BitsPerSecond / 8796093022208.0;
    }

    /// <summary>Gets the number of pebibytes per second (PiB/s, where 1 PiB/s = 1,125,899,906,842,624 byte/s).</summary>
    public double PebiBytesPerSecond
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => BitsPerSecond / 9007199254740992.0;
    }

    /// <summary>Gets the number of exbibytes per second (EiB/s, where 1 EiB/s = 1,152,921,504,606,846,976 byte/s).</summary>
    public double ExbiBytesPerSecond
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => BitsPerSecond / 9223372036854775808.0;
    }

    /// <summary>Gets the number of kilobytes per second (kB/s, where 1 kB/s = 1,000 byte/s).</summary>
    public double KiloBytesPerSecond
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => BitsPerSecond / 8000.0;
    }

    /// <summary>Gets the number of megabytes per second (MB/s, where 1 MB/s = 1,000,000 byte/s).</summary>
    public double MegaBytesPerSecond
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => BitsPerSecond / 8000000.0;
    }

    /// <summary>Gets the number of gigabytes per second (GB/s, where 1 GB/s = 1,000,000,000 byte/s).</summary>
    public double GigaBytesPerSecond
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => BitsPerSecond / 8000000000.0;
    }

    /// <summary>Gets the number of terabytes per second (TB/s, where 1 TB/s = 1,000,000,000,000 byte/s).</summary>
    public double TeraBytesPerSecond
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => BitsPerSecond / 8000000000000.0;
    }

    /// <summary>Gets the number of petabytes per second (PB/s, where 1 PB/s = 1,000,000,000,000,000 byte/s).</summary>
    public double PetaBytesPerSecond
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => BitsPerSecond / 8000000000000000.0;
    }

    /// <summary>Gets the number of exabytes per second (EB/s, where 1 EB/s = 1,000,000,000,000,000,000 byte/s).</summary>
    public double ExaBytesPerSecond
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => BitsPerSecond / 8000000000000000000.0;
    }

    /// <summary>Gets the largest decimal unit that fits the current rate, used by <see cref="Format"/>.</summary>
    public SizeUnit DecimalUnit
    {
        get
        {
            SizeUnit result;
            var bitsPerSecond2 = BitsPerSecond;
            if (bitsPerSecond2 < 8000000000)
            {
                if (bitsPerSecond2 < 8000)
                    result = SizeUnit.Byte;
                else if (bitsPerSecond2 < 8000000)
                    result = SizeUnit.KiloByte;
                else
                    result = SizeUnit.MegaByte;
            }
            else if (bitsPerSecond2 < 8000000000000000)
            {
                if (bitsPerSecond2 < 8000000000000)
                    result = SizeUnit.GigaByte;
                else
                    result = SizeUnit.TeraByte;
            }
            else if (bitsPerSecond2 < 8000000000000000000)
                result = SizeUnit.PetaByte;
            else
                result = SizeUnit.ExaByte;

            return result;
        }
    }

    /// <summary>Gets the largest binary unit that fits the current rate, used by <see cref="Format"/>.</summary>
    public SizeUnit BinaryUnit
    {
        get
        {
            SizeUnit result;
            var bitsPerSecond = (ulong)BitsPerSecond;
            if (bitsPerSecond < 8589934592uL)
            {
                if (bitsPerSecond < 8192uL)
                    result = SizeUnit.Byte;
                else if (bitsPerSecond < 8388608uL)
                    result = SizeUnit.KibiByte;
                else
                    result = SizeUnit.MebiByte;
            }
            else if (bitsPerSecond < 9007199254740992uL)
            {
                if (bitsPerSecond < 8796093022208uL)
                    result = SizeUnit.GibiByte;
                else
                    result = SizeUnit.TebiByte;
            }
            else if (bitsPerSecond < 9223372036854775808uL)
                result = SizeUnit.PebiByte;
            else
                result = SizeUnit.ExbiByte;

            return result;
        }
    }

    /// <summary>
    ///     Converts the value of the current <see cref="BitRate" /> struct to its equivalent string representation.
    /// </summary>
    /// <param name="baseUnit">
    ///     The unit the rate is expressed in.
    ///     If null and <paramref name="quirks"/> contains <see cref="Option3.Decimal"/>, <see cref="DecimalUnit"/> is used.
    ///     Otherwise, <see cref="BinaryUnit"/> is used.
    /// </param>
    /// <param name="significantFigures">
    ///     The count of significant figures of the value. It is ignored when <paramref name="baseUnit" /> is
    ///     <see cref="SizeUnit.Byte" />.
    /// </param>
    /// <param name="quirks">
    ///     The <see cref="Option3" /> flags controlling the output format.
    ///     <see cref="Option3.Decimal" /> selects decimal units when no unit is given.
    ///     <see cref="Option3.PrefixOnly" /> writes only the magnitude prefix (e.g., "k", "M").
    ///     Without <see cref="Option3.Bits" />, byte units are written (e.g., "kB", "MB").
    /// </param>
    /// <param name="provider">An object that provides culture-specific formatting information.</param>
    /// <returns>A string representation of the current <see cref="BitRate" /> struct.</returns>
    public string Format(SizeUnit? baseUnit = null, byte significantFigures = 1, Option3 quirks = default, IFormatProvider? provider = null)
    {
        var unit = baseUnit ?? ((quirks & Option3.Decimal) != 0 ? DecimalUnit : BinaryUnit);
        var isDatarate = (quirks & Option3.Bits) == 0;
        var isSi = (quirks & Option3.PrefixOnly) != 0;
        if (baseUnit == SizeUnit.Byte)
            significantFigures = 0;

        var result = unit switch
        {
            SizeUnit.KiloByte => ByteSize.FormatNumber(KiloBytesPerSecond, significantFigures, isSi ? "k" : isDatarate ? "kB" : "k", quirks, provider),
            SizeUnit.KibiByte => ByteSize.FormatNumber(KibiBytesPerSecond, significantFigures, isSi ? "k" : isDatarate ? "" : "ki", quirks, provider),
            SizeUnit.MegaByte => ByteSize.FormatNumber(MegaBytesPerSecond, significantFigures, isSi ? "M" : isDatarate ? "MB" : "M", quirks, provider),
            SizeUnit.MebiByte => ByteSize.FormatNumber(MebiBytesPerSecond, significantFigures, isSi ? "M" : isDatarate ? "" : "Mi", quirks, provider),
            SizeUnit.GigaByte => ByteSize.FormatNumber(GigaBytesPerSecond, significantFigures, isSi ? "G" : isDatarate ? "GB" : "G", quirks, provider),
            SizeUnit.GibiByte => ByteSize.FormatNumber(GibiBytesPerSecond, significantFigures, isSi ? "G" : isDatarate ? "" : "Gi", quirks, provider),
            SizeUnit.TeraByte => ByteSize.FormatNumber(TeraBytesPerSecond, significantFigures, isSi ? "T" : isDatarate ? "TB" : "T", quirks, provider),
            SizeUnit.TebiByte => ByteSize.FormatNumber(TebiBytesPerSecond, significantFigures, isSi ? "T" : isDatarate ? "" : "Ti", quirks, provider),
            SizeUnit.PetaByte => ByteSize.FormatNumber(PetaBytesPerSecond, significantFigures, isSi ? "P" : isDatarate ? "PB" : "P", quirks, provider),
            SizeUnit.PebiByte => ByteSize.FormatNumber(PebiBytesPerSecond, significantFigures, isSi ? "P" : isDatarate ? "" : "Pi", quirks, provider),
            SizeUnit.ExaByte => ByteSize.FormatNumber(ExaBytesPerSecond, significantFigures, isSi ? "E" : isDatarate ? "EB" : "E", quirks, provider),
            SizeUnit.ExbiByte => ByteSize.FormatNumber(ExbiBytesPerSecond, significantFigures, isSi ? "E" : isDatarate ? "" : "Ei", quirks, provider),
            _ => ByteSize.FormatNumber(BitsPerSecond / 8.0, significantFigures, isSi || isDatarate ? "B" : "", quirks, provider)
        };

        return result;
    }

    /// <summary>
    ///     Reinterprets the value of the specified <paramref name="value" /> as a <see cref="long" />.
    /// </summary>
    /// <param name="value">The <see cref="BitRate" /> value to interpret as a <see cref="long" />.</param>
    /// <returns>A <see cref="long" /> value that represents the same value as the input <see cref="BitRate" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static long ToLong(BitRate value)
    {
        return value.BitsPerSecond;
    }

    /// <summary>
    ///     Converts the specified <paramref name="bitsPerSecond" /> value, representing the speed in bits per second,
    ///     to a <see cref="BitRate" /> struct.
    /// </summary>
    /// <param name="bitsPerSecond">The value in bits per second (bit/s) to convert to a <see cref="BitRate" /> instance.</param>
    /// <returns>A new <see cref="BitRate" /> instance initialized with the specified bits per second (bit/s) value.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate FromLong(long bitsPerSecond)
    {
        return new BitRate(bitsPerSecond);
    }

    /// <summary>
    ///     Converts the specified <see cref="BitRate" /> instance to its 32-bit signed integer representation by truncating the
    ///     underlying bits per second value.
    /// </summary>
    /// <param name="value">The <see cref="BitRate" /> instance containing the bits per second value to convert.</param>
    /// <returns>A 32-bit signed integer that represents the bits per second value of the instance.</returns>
    /// <remarks>
    ///     If the 64-bit bits per second value is outside the representable range of <see cref="int" />, the conversion
    ///     overflows.
    /// </remarks>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ToInt(BitRate value)
    {
        return (int)value.BitsPerSecond;
    }

    /// <summary>
    ///     Converts the specified <paramref name="bitsPerSecond" /> value, representing the speed in bits per second,
    ///     to a <see cref="BitRate" /> struct.
    /// </summary>
    /// <param name="bitsPerSecond">
    ///     The speed in bits per second (bit/s), which is converted to a <see cref="BitRate" /> struct
    ///     by passing it directly to the <see cref="BitRate(int)" /> constructor.
    /// </param>
    /// <returns>A new <see cref="BitRate" /> instance representing the specified speed in bits per second (bit/s).</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate FromInt(int bitsPerSecond)
    {
        return new BitRate(bitsPerSecond);
    }

    /// <summary>
    ///     Reinterprets the underlying <see cref="BitsPerSecond" /> backing field to its equivalent <see cref="ulong" />
    ///     representation.
    /// </summary>
    /// <param name="value">The instance to convert to an unsigned long integer representation.</param>
    /// <returns>
    ///     An <see cref="ulong" /> that represents the value of the <paramref name="value"/> instance. This value is a
    ///     bitwise conversion of the internal representation, not a numeric conversion by magnitude.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ulong ToULong(BitRate value)
    {
        return (ulong)value.BitsPerSecond;
    }

    /// <summary>
    ///     Converts an <see cref="ulong" /> value to a <see cref="BitRate" /> instance, representing a quantity in bits per second
    ///     (bit/s).
    /// </summary>
    /// <param name="bitsPerSecond">The <see cref="ulong" /> value to convert to a <see cref="BitRate" />.</param>
    /// <returns>A new <see cref="BitRate" /> instance initialized with the specified value.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate FromULong(ulong bitsPerSecond)
    {
        return new BitRate((long)bitsPerSecond);
    }

    /// <summary>
    ///     Converts the specified <see cref="BitRate" /> to its 32-bit unsigned integer representation by truncating the
    ///     underlying bits per second value.
    /// </summary>
    /// <param name="value">The <see cref="BitRate" /> instance to convert.</param>
    /// <returns>A 32-bit unsigned integer that represents the bits per second value of the instance.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static uint ToUInt(BitRate value)
    {
        return (uint)value.BitsPerSecond;
    }

    /// <summary>
    ///     Converts the specified <paramref name="bitsPerSecond" /> value, representing the speed in bits per second,
    ///     to a <see cref="BitRate" /> instance.
    /// </summary>
    /// <param name="bitsPerSecond">The datarate in bits per second (bit/s).</param>
    /// <returns>A new <see cref="BitRate" /> instance representing the specified data rate in bits per second (bit/s).</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate FromUInt(uint bitsPerSecond)
    {
        return new BitRate(bitsPerSecond);
    }

    /// <summary>
    ///     Converts the specified <paramref name="value" /> value, representing the speed in bits per second (bit/s),
    ///     to a <see cref="ByteSize" /> value, representing the speed in bytes per second (byte/s).
    /// </summary>
    /// <param name="value">The speed in bits per second (bit/s).</param>
    /// <returns>The speed in bytes per second (byte/s).</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ByteSize ToByteSize(BitRate value)
    {
        return new ByteSize(value.BitsPerSecond / 8L);
    }

    /// <summary>
    ///     Converts the specified number of bytes per second, represented by a <see cref="ByteSize" />, to the corresponding
    ///     <see cref="BitRate" /> value representing the speed in bits per second (bit/s).
    /// </summary>
    /// <param name="bytesPerSecond">The speed in bytes per second (byte/s), represented by a <see cref="ByteSize" /> value.</param>
    /// <returns>A <see cref="BitRate" /> value representing the speed in bits per second (bit/s).</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate FromByteSize(ByteSize bytesPerSecond)
    {
        return new BitRate(bytesPerSecond);
    }

    /// <summary>
    ///     Converts the specified <paramref name="bitsPerSecond" /> value, representing the speed in bits per second (bit/s),
    ///     to a <see cref="BitRate" /> value.
    /// </summary>
    /// <param name="bitsPerSecond">The speed in bits per second (bit/s).</param>
    /// <returns>The speed in bits per second (bit/s).</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate FromShort(short bitsPerSecond)
    {
        return new BitRate((long)bitsPerSecond);
    }

    /// <summary>
    ///     Converts the specified <paramref name="bitsPerSecond" /> value, representing the speed in bits per second (bit/s),
    ///     to a <see cref="BitRate" /> value.
    /// </summary>
    /// <param name="bitsPerSecond">The speed in bits per second (bit/s).</param>
    /// <returns>The speed in bits per second (bit/s).</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate FromUShort(ushort bitsPerSecond)
    {
        return new BitRate((long)bitsPerSecond);
    }

    /// <summary>
    ///     Converts the specified <paramref name="bitsPerSecond" /> value, representing the speed in bits per second (bit/s),
    ///     to a <see cref="BitRate" /> value.
    /// </summary>
    /// <param name="bitsPerSecond">The speed in bits per second (bit/s).</param>
    /// <returns>The speed in bits per second (bit/s).</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate FromByte(byte bitsPerSecond)
    {
        return new BitRate((long)bitsPerSecond);
    }

    /// <summary>
    ///     Converts the specified <see cref="BitRate" /> value, represented as the speed in bits per second (bit/s),
    ///     to its equivalent <see cref="double" /> representation.
    /// </summary>
    /// <param name="value">The <see cref="BitRate" /> value to convert.</param>
    /// <returns>A <see cref="double" /> representing the value of the <see cref="BitRate" /> parameter.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static double ToDouble2(BitRate value)
    {
        return value.BitsPerSecond;
    }

    /// <summary>Indicates whether two specified <see cref="BitRate" /> structs are equal.</summary>
    /// <param name="left">The first <see cref="BitRate" /> struct to compare.</param>
    /// <param name="right">The second <see cref="BitRate" /> struct to compare.</param>
    /// <returns>
    ///     <see langword="true" /> if the values of <paramref name="left" /> and <paramref name="right" /> are equal;
    ///     otherwise, <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqual(BitRate left, BitRate right)
    {
        return left.BitsPerSecond == right.BitsPerSecond;
    }

    /// <summary>Indicates whether two <see cref="BitRate" /> structures are not equal.</summary>
    /// <param name="left">The first struct to compare.</param>
    /// <param name="right">The second struct to compare.</param>
    /// <returns>
    ///     <see langword="true" /> if <paramref name="left" /> and <paramref name="right" /> are not equal;
    ///     otherwise, <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqual(BitRate left, BitRate right)
    {
        return left.BitsPerSecond != right.BitsPerSecond;
    }

    /// <summary>Checks if the first <see cref="BitRate" /> value is greater than the second.</summary>
    /// <param name="left">The first <see cref="BitRate" /> value.</param>
    /// <param name="right">The second <see cref="BitRate" /> value.</param>
    /// <returns>
    ///     <see langword="true" /> if <paramref name="left" /> is greater than <paramref name="right" />;
    ///     <see langword="false" /> otherwise.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsGreater(BitRate left, BitRate right)
    {
        return left.BitsPerSecond > right.BitsPerSecond;
    }

    /// <summary>Checks if the first <see cref="BitRate" /> value is greater than or equal to the second.</summary>
    /// <param name="left">The first <see cref="BitRate" /> value.</param>
    /// <param name="right">The second <see cref="BitRate" /> value.</param>
    /// <returns>
    ///     <see langword="true"/> if <paramref name="left" /> is greater than or equal to <paramref name="right" />;
    ///     <see langword="false" /> otherwise.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsGreaterOrEqual(BitRate left, BitRate right)
    {
        return left.BitsPerSecond >= right.BitsPerSecond;
    }

    /// <summary>Checks if the first <see cref="BitRate" /> value is less than the second.</summary>
    /// <param name="left">The first <see cref="BitRate" /> value.</param>
    /// <param name="right">The second <see cref="BitRate" /> value.</param>
    /// <returns>
    ///     <see langword="true" /> if <paramref name="left" /> is less than <paramref name="right" />;
    ///     <see langword="false" /> otherwise.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLess(BitRate left, BitRate right)
    {
        return left.BitsPerSecond < right.BitsPerSecond;
    }

    /// <summary>Checks if the first <see cref="BitRate" /> value is less than or equal to the second.</summary>
    /// <param name="left">The first <see cref="BitRate" /> value.</param>
    /// <param name="right">The second <see cref="BitRate" /> value.</param>
    /// <returns>
    ///     <see langword="true" /> if <paramref name="left" /> is less than or equal to <paramref name="right" />;
    ///     <see langword="false" /> otherwise.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLessOrEqual(BitRate left, BitRate right)
    {
        return left.BitsPerSecond <= right.BitsPerSecond;
    }

    /// <summary>
    ///     Indicates whether the speed in bits per second (bit/s) represented by a <see cref="BitRate" /> value is equal to
    ///     the speed in bytes per second (byte/s) represented by a <see cref="ByteSize" /> value.
    /// </summary>
    /// <param name="left">The <see cref="BitRate" /> value representing the speed in bits per second.</param>
    /// <param name="right">The <see cref="ByteSize" /> value representing the speed in bytes per second.</param>
    /// <returns>
    ///     <see langword="true" /> if the <see cref="BitRate" /> value is equal to the <see cref="ByteSize" /> value
    ///     converted to bits per second (bit/s); otherwise, <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqualToByteSize(BitRate left, ByteSize right)
    {
        return left.BitsPerSecond == right.Bytes * 8L;
    }

    /// <summary>
    ///     Indicates whether the speed in bits per second (bit/s),
    ///     represented by a <see cref="BitRate" /> value, is not equal to
    ///     the speed in bytes per second (byte/s) represented by a <see cref="ByteSize" /> value.
    /// </summary>
    /// <param name="left">
    ///     The <see cref="BitRate" /> value representing the speed in bits per second (bit/s).
    /// </param>
    /// <param name="right">
    ///     The <see cref="ByteSize" /> value representing the speed in bytes per second (byte/s).
    ///     This value is converted to bits per second (bit/s) by multiplying it by 8 (bits per byte)
    ///     for the comparison.
    /// </param>
    /// <returns>
    ///     <see langword="true" /> if <paramref name="left" /> is not equal to the speed represented by
    ///     <paramref name="right" />; otherwise, <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqualToByteSize(BitRate left, ByteSize right)
    {
        return left.BitsPerSecond != right.Bytes * 8L;
    }

    /// <summary>
    ///     Indicates whether the speed in bits per second (bit/s),
    ///     represented by a <see cref="BitRate" /> instance, is greater than the speed in bytes per second (byte/s),
    ///     represented by a <see cref="ByteSize" /> instance.
    /// </summary>
    /// <param name="left">The <see cref="BitRate" /> instance representing the speed in bits per second (bit/s).</param>
    /// <param name="right">The <see cref="ByteSize" /> instance representing the speed in bytes per second (byte/s).</param>
    /// <returns>
    ///     <see langword="true" /> if the speed of <paramref name="left" /> is greater than the speed of
    ///     <paramref name="right" />; otherwise, <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsGreaterThanByteSize(BitRate left, ByteSize right)
    {
        return left.BitsPerSecond > right.Bytes * 8L;
    }

    /// <summary>
    ///     Indicates whether the speed in bits per second (bit/s),
    ///     represented by <paramref name="left" />,
    ///     is greater than or equal to the speed in bytes per second (byte/s),
    ///     represented by <paramref name="right" />.
    /// </summary>
    /// <param name="left">The value representing the speed in bits per second (bit/s).</param>
    /// <param name="right">The value representing the speed in bytes per second (byte/s).</param>
    /// <returns>
    ///     <see langword="true" /> if the speed of <paramref name="left" /> is greater than or equal to
    ///     the speed represented by <paramref name="right" />; otherwise, <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsGreaterOrEqualToByteSize(BitRate left, ByteSize right)
    {
        return left.BitsPerSecond >= right.Bytes * 8L;
    }

    /// <summary>Checks if the speed in bits per second is less than the speed in bytes per second.</summary>
    /// <param name="left">The speed in bits per second (bit/s) to compare.</param>
    /// <param name="right">The speed in bytes per second (byte/s) to compare.</param>
    /// <returns>
    ///     <see langword="true" /> if <paramref name="left" /> is less than <paramref name="right" />; otherwise,
    ///     <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLessThanByteSize(BitRate left, ByteSize right)
    {
        return left.BitsPerSecond < right.Bytes * 8L;
    }

    /// <summary>Indicates whether the speed in bits per second (bit/s) of a <see cref="BitRate" /> instance is less than or equal to the specified speed in bytes per second (byte/s) represented by a <see cref="ByteSize" /> value.</summary>
    /// <param name="left">The <see cref="BitRate" /> instance representing the speed in bits per second (bit/s).</param>
    /// <param name="right">The <see cref="ByteSize" /> value representing the speed in bytes per second (byte/s).</param>
    /// <returns><see langword="true" /> if the value of <paramref name="left" /> is less than or equal to the value of <paramref name="right" />; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLessOrEqualToByteSize(BitRate left, ByteSize right)
    {
        return left.BitsPerSecond <= right.Bytes * 8L;
    }

    /// <summary>Indicates whether the speed in bytes per second specified by a <see cref="ByteSize" /> value is equal to the speed in bits per second specified by <paramref name="right" />.</summary>
    /// <param name="left">The <see cref="ByteSize" /> value representing the speed in bytes per second.</param>
    /// <param name="right">The <see cref="BitRate" /> value representing the speed in bits per second.</param>
    /// <returns><see langword="true" /> if <paramref name="left" /> is equal to <paramref name="right" />; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsByteSizeEqual(ByteSize left, BitRate right)
    {
        return left.Bytes * 8L == right.BitsPerSecond;
    }

    /// <summary>
    ///     Evaluates whether the speed in bytes per second (byte/s)
    ///     of <paramref name="left" /> differs from the speed in bits per second (bit/s) of <paramref name="right" />, using 1 byte = 8
    ///     bits for comparison.
    /// </summary>
    /// <param name="left">The speed, represented as a <see cref="ByteSize" />, to compare in bytes per second (byte/s).</param>
    /// <param name="right">The speed, represented as a <see cref="BitRate" />, to compare in bits per second (bit/s).</param>
    /// <returns>
    ///     <see langword="true" /> if <paramref name="left" />’s value in bytes per second does not match
    ///     <paramref name="right" />’s value in bits per second after conversion; otherwise, <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsByteSizeNotEqual(ByteSize left, BitRate right)
    {
        return left.Bytes * 8L != right.BitsPerSecond;
    }

    /// <summary>
    ///     Compares whether the speed in bytes per second (byte/s), represented by a <see cref="ByteSize" /> value,
    ///     is greater than the speed in bits per second (bit/s), represented by a <see cref="BitRate" /> value.
    /// </summary>
    /// <param name="left">The speed represented as a <see cref="ByteSize" /> value in bytes per second (byte/s).</param>
    /// <param name="right">The speed represented as a <see cref="BitRate" /> value in bits per second (bit/s).</param>
    /// <returns>
    ///     <see langword="true" /> if the speed represented by <paramref name="left" />, converted to bits per second (bit/s), is
    ///     greater than
    ///     the speed represented by <paramref name="right" />; otherwise, <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsByteSizeGreater(ByteSize left, BitRate right)
    {
        return left.Bytes * 8L > right.BitsPerSecond;
    }

    /// <summary>
    ///     Determines whether the speed, in bytes per second (byte/s), represented by <paramref name="left" />, converted to bits
    ///     per second (bit/s),
    ///     is greater than or equal to the speed represented by <paramref name="right" />, in bits per second (bit/s).
    /// </summary>
    /// <param name="left">The <see cref="ByteSize" /> instance representing the speed in bytes per second (byte/s) to compare.</param>
    /// <param name="right">The <see cref="BitRate" /> instance representing the speed in bits per second (bit/s) to compare against.</param>
    /// <returns>
    ///     <see langword="true" /> if the value of <paramref name="left" />, when converted to bit/s, is greater than or
    ///     equal to the value of <paramref name="right" />;
    ///     otherwise, <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsByteSizeGreaterOrEqual(ByteSize left, BitRate right)
    {
        return left.Bytes * 8L >= right.BitsPerSecond;
    }

    /// <summary>Compares whether the speed in bytes per second (byte/s) represented by <paramref name="left" />, after being converted to bits per second (bit/s), is less than the bits per second (bit/s) speed represented by <paramref name="right" />.</summary>
    /// <param name="left">The speed, represented as a <see cref="ByteSize" />, to be compared in bytes per second (byte/s).</param>
    /// <param name="right">The speed, represented as a <see cref="BitRate" />, to be compared in bits per second (bit/s).</param>
    /// <returns><see langword="true" /> if the byte/s speed of <paramref name="left" />, when converted to bit/s, is less than the bit/s speed of <paramref name="right" />; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsByteSizeLess(ByteSize left, BitRate right)
    {
        return left.Bytes * 8L < right.BitsPerSecond;
    }

    /// <summary>Compares whether the bytes per second (byte/s) value of <paramref name="left" /> is less than or equal to the bits per second (bit/s) value of <paramref name="right" />.</summary>
    /// <param name="left">The speed, represented as a <see cref="ByteSize" />, in bytes per second (byte/s).</param>
    /// <param name="right">The speed, represented as a <see cref="BitRate" />, in bits per second (bit/s).</param>
    /// <returns><see langword="true" /> if the byte/s representation of <paramref name="left" /> is less than or equal to the bit/s representation of <paramref name="right" />; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsByteSizeLessOrEqual(ByteSize left, BitRate right)
    {
        return left.Bytes * 8L <= right.BitsPerSecond;
    }

    /// <summary>Indicates whether the speed in bits per second (bits/s), represented by <paramref name="left" />, is equal to the specified <paramref name="right" /> value.</summary>
    /// <param name="left">The speed instance representing velocity in bits per second.</param>
    /// <param name="right">The long integer value, representing the speed in bits per second, to compare with.</param>
    /// <returns><see langword="true" /> if <paramref name="left" />'s speed value is equal to <paramref name="right" />; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqualToLong(BitRate left, long right)
    {
        return left.BitsPerSecond == right;
    }

    /// <summary>
    ///     Indicates whether the speed in bits per second represented by <paramref name="left" /> is not equal to the speed
    ///     in bits per second represented by <paramref name="right" />.
    /// </summary>
    /// <param name="left">The first speed to compare.</param>
    /// <param name="right">The second speed to compare.</param>
    /// <returns><see langword="true" /> if <paramref name="left" /> is not equal to <paramref name="right" />; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqualToLong(BitRate left, long right)
    {
        return left.BitsPerSecond != right;
    }

    /// <summary>
    ///     Indicates whether the speed in bits per second represented by <paramref name="left" />
    ///     is greater than the specified speed value <paramref name="right" />.
    /// </summary>
    /// <param name="left">The speed instance to compare, representing velocity in bits per second (bit/s).</param>
    /// <param name="right">The speed value to compare against, specified in bits per second (bit/s).</param>
    /// <returns>
    ///     <see langword="true" /> if the speed value represented by <paramref name="left" /> is greater than the value specified
    ///     by <paramref name="right" />;
    ///     otherwise, <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsGreaterThanLong(BitRate left, long right)
    {
        return left.BitsPerSecond > right;
    }

    /// <summary>
    ///     Determines whether the speed in bits per second of the instance is greater than or equal to the
    ///     specified speed value.
    /// </summary>
    /// <param name="left">The speed instance representing velocity in bits per second to compare.</param>
    /// <param name="right">The speed value, in bits per second, to compare against the instance.</param>
    /// <returns>
    ///     <see langword="true" /> if the speed of <paramref name="left" /> is greater than or equal to the speed
    ///     specified by <paramref name="right" />;
    ///     otherwise, <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsGreaterOrEqualToLong(BitRate left, long right)
    {
        return left.BitsPerSecond >= right;
    }

    /// <summary>
    ///     Evaluates if the speed in bits per second (bit/s) of the instance is less than the
    ///     specified speed in bits per second (bit/s).
    /// </summary>
    /// <param name="left">The speed represented by an instance of this object, in bits per second (bit/s).</param>
    /// <param name="right">The speed, in bits per second (bit/s), to compare with the instance.</param>
    /// <returns>
    ///     <see langword="true" /> if the speed of the instance, in bits per second (bit/s), is less than
    ///     <paramref name="right" />;
    ///     otherwise, <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLessThanLong(BitRate left, long right)
    {
        return left.BitsPerSecond < right;
    }

    /// <summary>Compares if the bits per second represented by an instance of <see cref="BitRate" /> is less than or equal to the specified long integer value.</summary>
    /// <param name="left">The instance of <see cref="BitRate" /> representing the speed in bits per second.</param>
    /// <param name="right">The long integer value to compare against the bits per second of the instance.</param>
    /// <returns><see langword="true" /> if the instance's bits per second is less than or equal to <paramref name="right" />; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLessOrEqualToLong(BitRate left, long right)
    {
        return left.BitsPerSecond <= right;
    }

    /// <summary>
    ///     Determines whether the bits per second value of the <see cref="BitRate" /> instance is equal to
    ///     the specified unsigned integer value.
    /// </summary>
    /// <param name="left">The speed instance representing velocity in bits per second (bit/s).</param>
    /// <param name="right">The unsigned integer value, in bits per second (bit/s), to compare with <paramref name="left" />.</param>
    /// <returns>
    ///     <see langword="true" /> if the bits per second value of the instance is equal to
    ///     <paramref name="right" />; otherwise, <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqualToUInt(BitRate left, uint right)
    {
        return left.BitsPerSecond == (long)right;
    }

    /// <summary>
    ///     Checks if the bits per second value represented by the <see cref="BitRate" /> instance does not equal
    ///     the specified unsigned integer value.
    /// </summary>
    /// <param name="left">The speed instance representing velocity in bits per second (bit/s).</param>
    /// <param name="right">The unsigned integer value, in bits per second (bit/s), to compare with <paramref name="left" />.</param>
    /// <returns>
    ///     <see langword="true" /> if the bits per second value of the instance does not equal
    ///     <paramref name="right" />; otherwise, <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqualToUInt(BitRate left, uint right)
    {
        return left.BitsPerSecond != (long)right;
    }

    /// <summary>Checks if the bits per second represented by <paramref name="left" /> are greater than the bits per second specified by the unsigned integer <paramref name="right" />.</summary>
    /// <param name="left">The speed instance to compare.</param>
    /// <param name="right">The unsigned integer value representing the speed in bits per second to compare against.</param>
    /// <returns><see langword="true" /> if <paramref name="left" />'s bits per second is greater than <paramref name="right" />; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsGreaterThanUInt(BitRate left, uint right)
    {
        return left.BitsPerSecond > (long)right;
    }

    /// <summary>Indicates whether the <see cref="BitRate" /> value represents a speed greater than or equal to the specified unsigned integer bits-per-second value.</summary>
    /// <param name="left">The <see cref="BitRate" /> instance to compare.</param>
    /// <param name="right">The unsigned integer representing bits per second to compare against.</param>
    /// <returns><c>true</c> if the speed in <paramref name="left" /> is greater than or equal to <paramref name="right" />; otherwise, <c>false</c>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsGreaterOrEqualToUInt(BitRate left, uint right)
    {
        return left.BitsPerSecond >= (long)right;
    }

    /// <summary>
    ///     Determines if the speed represented by a <see cref="BitRate" /> instance is less than the speed
    ///     given as an unsigned integer number of bits per second.
    /// </summary>
    /// <param name="left">The <see cref="BitRate" /> instance to compare.</param>
    /// <param name="right">The unsigned integer value representing bits per second to compare against.</param>
    /// <returns>
    ///     <see langword="true" /> if the <see cref="BitRate" /> instance represents a lesser speed than the speed
    ///     specified by <paramref name="right" />; otherwise, <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLessThanUInt(BitRate left, uint right)
    {
        return left.BitsPerSecond < (long)right;
    }

    /// <summary>Determines whether the speed of <paramref name="left" /> is less than or equal to the specified speed value provided by <paramref name="right" />.</summary>
    /// <param name="left">The <see cref="BitRate" /> instance representing the speed in bits per second.</param>
    /// <param name="right">The speed value in bits per second to compare against.</param>
    /// <returns><see langword="true" /> if the speed of <paramref name="left" /> is less than or equal to <paramref name="right" />; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLessOrEqualToUInt(BitRate left, uint right)
    {
        return left.BitsPerSecond <= (long)right;
    }

    /// <summary>
    ///     Indicates whether the speed in bits per second (bit/s),
    ///     represented by the <see cref="BitRate" /> instance, is equal to the specified speed in bits per second (bit/s),
    ///     represented by
    ///     <paramref name="right" />.
    /// </summary>
    /// <param name="left">The speed represented by the <see cref="BitRate" /> instance, in bits per second (bit/s).</param>
    /// <param name="right">The speed to compare with, specified as an integer in bits per second (bit/s).</param>
    /// <returns>
    ///     <see langword="true" /> if the speed represented by the instance is the same as <paramref name="right" />;
    ///     otherwise,
    ///     <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqualToInt(BitRate left, int right)
    {
        return left.BitsPerSecond == (long)right;
    }

    /// <summary>
    ///     Determines whether the speed in bits per second (bit/s) of the <see cref="BitRate" /> instance is not equal to
    ///     the specified speed in bits per second (bit/s).
    /// </summary>
    /// <param name="left">The speed instance to compare.</param>
    /// <param name="right">The integer speed, in bits per second (bit/s), to compare against the instance.</param>
    /// <returns>
    ///     <see langword="true" /> if the speed of the instance in bits per second (bit/s) is not equal to
    ///     <paramref name="right" />;
    ///     otherwise, <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqualToInt(BitRate left, int right)
    {
        return left.BitsPerSecond != right;
    }

    /// <summary>Checks if the speed represented by the instance in bits per second (bit/s) is greater than the value specified in bits per second (bit/s).</summary>
    /// <param name="left">The instance representing the speed in bits per second (bit/s) to compare.</param>
    /// <param name="right">The integer value, in bits per second (bit/s), to compare against.</param>
    /// <returns><see langword="true" /> if the speed of <paramref name="left" /> is greater than <paramref name="right" />; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsGreaterThanInt(BitRate left, int right)
    {
        return left.BitsPerSecond > right;
    }

    /// <summary>
    ///     Determines if the <see cref="BitRate" /> instance has a bitrate greater than or equal to the specified
    ///     bitrate in bits per second (bit/s).
    /// </summary>
    /// <param name="left">The <see cref="BitRate" /> instance to compare.</param>
    /// <param name="right">The integer value, in bits per second (bit/s), to compare against.</param>
    /// <returns>
    ///     <see langword="true" /> if the <see cref="BitRate" /> instance is greater than or equal to
    ///     <paramref name="right" />; otherwise, <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsGreaterOrEqualToInt(BitRate left, int right)
    {
        return left.BitsPerSecond >= right;
    }

    /// <summary>Compares whether the bits per second represented by <paramref name="left" /> is less than the specified speed.</summary>
    /// <param name="left">The instance representing the speed in bits per second (bit/s) to compare.</param>
    /// <param name="right">The integer representing the speed in bits per second (bit/s) to compare against.</param>
    /// <returns><see langword="true" /> if the speed of <paramref name="left" /> in bits per second (bit/s) is less than <paramref name="right" />; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLessThanInt(BitRate left, int right)
    {
        return left.BitsPerSecond < right;
    }

    /// <summary>Checks if the speed of <paramref name="left" /> is less than or equal to the integer <paramref name="right" />.</summary>
    /// <param name="left">The instance of <see cref="BitRate" /> to compare.</param>
    /// <param name="right">The integer value to compare against.</param>
    /// <returns><see langword="true" /> if the speed of <paramref name="left" /> is less than or equal to <paramref name="right" />; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLessOrEqualToInt(BitRate left, int right)
    {
        return left.BitsPerSecond <= right;
    }

    /// <summary>Checks if the specified long value is equal to the speed value represented by the <see cref="BitRate" /> instance.</summary>
    /// <param name="left">The long value representing the speed in bits per second.</param>
    /// <param name="right">The instance representing speed in bits per second.</param>
    /// <returns><see langword="true" /> if <paramref name="left" /> is equal to <paramref name="right" />; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLongEqual(long left, BitRate right)
    {
        return left == right.BitsPerSecond;
    }

    /// <summary>Indicates whether the speed in bits per second (bits/s), represented by the provided long value, is not equal to the speed represented by the <see cref="BitRate" /> instance.</summary>
    /// <param name="left">The speed, in bits per second (bits/s), of the operand.</param>
    /// <param name="right">The operand <see cref="BitRate" /> instance to compare with.</param>
    /// <returns><see langword="true" /> if the speeds are not equal; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLongNotEqual(long left, BitRate right)
    {
        return left != right.BitsPerSecond;
    }

    /// <summary>Determines whether the long value of bits per second
    ///     is greater than the speed in bits per second of the specified instance.</summary>
    /// <param name="left">The value of bits per second to compare to <paramref name="right" />.</param>
    /// <param name="right">The instance of <see cref="BitRate" />, representing the speed, to compare.</param>
    /// <returns>
    ///     <see langword="true" /> if the bits per second value of
    ///     <paramref name="left" /> is greater
    ///     than <paramref name="right" />'s speed; otherwise, <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLongGreater(long left, BitRate right)
    {
        return left > right.BitsPerSecond;
    }

    /// <summary>Determines if the long value of bits per second is greater than or equal to the speed of the <see cref="BitRate" /> instance.</summary>
    /// <param name="left">The long representing bits per second to compare against <paramref name="right" />.</param>
    /// <param name="right">The instance of <see cref="BitRate" /> to compare against the bits per second value of <paramref name="left" />.</param>
    /// <returns><see langword="true" /> if the bits per second value of <paramref name="left" /> is greater than or equal to the speed of <paramref name="right" />; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLongGreaterOrEqual(long left, BitRate right)
    {
        return left >= right.BitsPerSecond;
    }

    /// <summary>Determines whether the speed represented by bits per second (bit/s) is less than the speed of the specified <see cref="BitRate" /> instance.</summary>
    /// <param name="left">The speed in bits per second (bit/s) to compare.</param>
    /// <param name="right">The <see cref="BitRate" /> instance representing the speed to compare against.</param>
    /// <returns><see langword="true" /> if the bits per second value of <paramref name="left" /> is less than the speed of <paramref name="right" />; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLongLess(long left, BitRate right)
    {
        return left < right.BitsPerSecond;
    }

    /// <summary>
    ///     Indicates whether a speed value represented by a 64-bit integer is less than or equal to the speed of the
    ///     <see cref="BitRate" /> instance.
    /// </summary>
    /// <param name="left">The 64-bit integer representing speed in bits per second (bit/s) to be checked.</param>
    /// <param name="right">The <see cref="BitRate" /> instance, representing a speed in bits per second (bit/s).</param>
    /// <returns>
    ///     <see langword="true" /> if the speed represented by <paramref name="left" /> is less than or equal to the
    ///     speed represented by <paramref name="right" />; otherwise, <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLongLessOrEqual(long left, BitRate right)
    {
        return left <= right.BitsPerSecond;
    }

    /// <summary>
    ///     Determines whether the speed value represented by the unsigned 32-bit integer is equal to
    ///     the bits per second of the <see cref="BitRate" /> instance.
    /// </summary>
    /// <param name="left">The unsigned 32-bit integer representing the speed in bits per second (bit/s).</param>
    /// <param name="right">The <see cref="BitRate" /> instance representing the speed in bits per second (bit/s).</param>
    /// <returns>True if the speed values are equal; otherwise, false.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsUIntEqual(uint left, BitRate right)
    {
        return left == right.BitsPerSecond;
    }

    /// <summary>Determines whether the speed, in bits per second, represented by an unsigned integer is not equal to the speed of the <see cref="BitRate" /> instance.</summary>
    /// <param name="left">The speed, in bits per second, to compare.</param>
    /// <param name="right">The structure that holds the speed, in bits per second, to compare against.</param>
    /// <returns>
    ///     <see langword="true" /> if the speed values are not equal; otherwise,
    ///     <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsUIntNotEqual(uint left, BitRate right)
    {
        return left != right.BitsPerSecond;
    }

    /// <summary>Indicates whether the speed given by the specified unsigned integer value is greater than the speed of the <see cref="BitRate" /> instance.</summary>
    /// <param name="left">An unsigned integer value representing the speed in bits per second.</param>
    /// <param name="right">The <see cref="BitRate" /> instance representing the speed to compare against.</param>
    /// <returns><see langword="true" /> if the speed of <paramref name="left" /> is greater than the speed of <paramref name="right" />; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsUIntGreater(uint left, BitRate right)
    {
        return left > right.BitsPerSecond;
    }

    /// <summary>Determines whether the speed given by an unsigned integer is greater than or equal to the speed of a <see cref="BitRate" /> instance.</summary>
    /// <param name="left">An unsigned integer representing bits per second to compare.</param>
    /// <param name="right">The <see cref="BitRate" /> instance containing the speed in bits per second to compare against.</param>
    /// <returns><see langword="true" /> if the speed of <paramref name="left" /> is greater than or equal to the speed of <paramref name="right" />, otherwise <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsUIntGreaterOrEqual(uint left, BitRate right)
    {
        return left >= right.BitsPerSecond;
    }

    /// <summary>Determines whether the speed value represented by the 32-bit unsigned integer is less than the speed of the specified <see cref="BitRate" /> instance.</summary>
    /// <param name="left">The 32-bit unsigned integer representing the speed value to compare.</param>
    /// <param name="right">The <see cref="BitRate" /> instance to compare with.</param>
    /// <returns><see langword="true" /> if the speed value represented by <paramref name="left" /> is less than the speed value represented by <paramref name="right" />; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsUIntLess(uint left, BitRate right)
    {
        return left < right.BitsPerSecond;
    }

    /// <summary>Determines if the speed represented by the specified unsigned integer is less than or equal to the speed represented by the <see cref="BitRate" /> struct.</summary>
    /// <param name="left">An unsigned integer representing a speed to compare to <paramref name="right" />.</param>
    /// <param name="right">The <see cref="BitRate" /> struct to compare against the speed represented by <paramref name="left" />.</param>
    /// <returns><see langword="true" /> if the speed represented by <paramref name="left" /> is less than or equal to the speed of <paramref name="right" />; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsUIntLessOrEqual(uint left, BitRate right)
    {
        return left <= right.BitsPerSecond;
    }

    /// <summary>Determines whether the speed value represented by the integer is equal to the speed of the <see cref="BitRate" /> instance.</summary>
    /// <param name="left">An integer value representing the speed to compare.</param>
    /// <param name="right">The <see cref="BitRate" /> instance to compare against.</param>
    /// <returns><see langword="true" /> if the speed values are equal; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsIntEqual(int left, BitRate right)
    {
        return left == right.BitsPerSecond;
    }

    /// <summary>
    ///     Determines if the speed value specified by the integer is not equal to the speed represented by the
    ///     <see cref="BitRate" /> structure.
    /// </summary>
    /// <param name="left">The integer value representing speed to compare with the <see cref="BitRate" /> structure.</param>
    /// <param name="right">The <see cref="BitRate" /> structure representing speed to compare against the integer value.</param>
    /// <returns><see langword="true" /> if the speed value represented by the integer is not equal to the speed value represented by the <see cref="BitRate" /> structure; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsIntNotEqual(int left, BitRate right)
    {
        return left != right.BitsPerSecond;
    }

    /// <summary>
    ///     Determines whether the speed value specified by <paramref name="left" /> is greater than the speed value specified by
    ///     <paramref name="right" /> (in bits per second).
    /// </summary>
    /// <param name="left">An integer value representing the speed to compare, in bits per second.</param>
    /// <param name="right">The structure containing the speed value to compare against <paramref name="left" />, in bits per second.</param>
    /// <returns>True if <paramref name="left" /> is greater than the speed value in <paramref name="right" />; otherwise, false.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsIntGreater(int left, BitRate right)
    {
        return left > right.BitsPerSecond;
    }

    /// <summary>
    ///     Determines if the speed value represented by the specified integer is greater than or equal to the speed value
    ///     of a structure instance.
    /// </summary>
    /// <param name="left">The integer representing a speed value to compare.</param>
    /// <param name="right">The structure containing the speed value to compare against.</param>
    /// <returns>True if the speed value represented by the integer is greater than or equal to the speed value of the structure instance; otherwise, false.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsIntGreaterOrEqual(int left, BitRate right)
    {
        return left >= right.BitsPerSecond;
    }

    /// <summary>Determines if the left operand integer speed value is less than the speed value of the right operand structure.</summary>
    /// <param name="left">The integer speed value to compare.</param>
    /// <param name="right">The structure containing the speed value to compare against.</param>
    /// <returns><see langword="true" /> if the integer speed value is less than the speed value of the structure; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsIntLess(int left, BitRate right)
    {
        return left < right.BitsPerSecond;
    }

    /// <summary>
    ///     Determines whether the speed value represented by the provided integer is less than or equal to the speed value
    ///     represented by the structure.
    /// </summary>
    /// <param name="left">The integer speed value to compare.</param>
    /// <param name="right">The structure containing the speed value to compare against.</param>
    /// <returns>True if the speed value represented by the integer is less than or equal to the speed value represented by the structure; otherwise, false.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsIntLessOrEqual(int left, BitRate right)
    {
        return left <= right.BitsPerSecond;
    }

    /// <summary>
    ///     Returns a new instance where the value is the addition of the left-hand side's value and
    ///     right-hand side's value.
    /// </summary>
    /// <param name="left">The instance of <see cref="BitRate" /> representing the base speed in bits per second (bit/s).</param>
    /// <param name="right">The instance of <see cref="BitRate" /> containing the speed to be added, in bits per second (bit/s).</param>
    /// <returns>A new <see cref="BitRate" /> with the combined speed of both inputs.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate Add(BitRate left, BitRate right)
    {
        return new BitRate(left.BitsPerSecond + right.BitsPerSecond);
    }

    /// <summary>
    ///     Subtracts the right hand side value from the left hand side value, and returns the result as a new
    ///     instance.
    /// </summary>
    /// <param name="left">The left-hand operand of the subtraction expressed in data rates.</param>
    /// <param name="right">The right-hand operand to subtract.</param>
    /// <returns>A new <see cref="BitRate" /> holding the difference.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate Subtract(BitRate left, BitRate right)
    {
        return new BitRate(left.BitsPerSecond - right.BitsPerSecond);
    }

    /// <summary>Adds a speed value to the bits per second (bit/s) of the specified <see cref="BitRate" /> instance and returns a new <see cref="BitRate" /> instance with the updated speed.</summary>
    /// <param name="left">The <see cref="BitRate" /> instance to which the speed value is added, representing the initial speed in bits per second (bit/s).</param>
    /// <param name="right">The bits per second (bit/s) value to add to the instance in <paramref name="left" />.</param>
    /// <returns>A new <see cref="BitRate" /> instance with the speed resulting from the addition.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate AddLong(BitRate left, long right)
    {
        return new BitRate(left.BitsPerSecond + right);
    }

    /// <summary>
    ///     Subtracts the right hand side value from the left hand side value, and returns the result as a new
    ///     instance.
    /// </summary>
    /// <param name="left">The left-hand operand of the subtraction expressed in data rates.</param>
    /// <param name="right">The number of bits per second to subtract.</param>
    /// <returns>A new <see cref="BitRate" /> holding the difference.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate SubtractLong(BitRate left, long right)
    {
        return new BitRate(left.BitsPerSecond - right);
    }

    /// <summary>Multiplies the speed value represented by the instance of type <see cref="BitRate" /> by the specified long value and returns a new instance representing the resulting speed.</summary>
    /// <param name="left">The instance of <see cref="BitRate" /> representing the initial speed, in bits per second, to be multiplied.</param>
    /// <param name="right">The long value, representing the multiplier to be applied to the speed.</param>
    /// <returns>A new <see cref="BitRate" /> instance representing the product of the original speed and the specified multiplier, in bits per second.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate MultiplyLong(BitRate left, long right)
    {
        return new BitRate(left.BitsPerSecond * right);
    }

    /// <summary>Returns a new <see cref="BitRate" /> instance representing the speed after dividing the bits per second of the instance by the specified long value.</summary>
    /// <param name="left">An instance of <see cref="BitRate" /> to be divided.</param>
    /// <param name="right">A long value representing the divisor to apply to the speed.</param>
    /// <returns>A new <see cref="BitRate" /> instance representing the divided speed.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate DivideLong(BitRate left, long right)
    {
        return new BitRate(left.BitsPerSecond / right);
    }

    /// <summary>Returns the remainder of dividing the speed value of the specified instance by the specified long value.</summary>
    /// <param name="left">An instance of <see cref="BitRate" /> representing the speed in bits per second.</param>
    /// <param name="right">A long integer value, the divisor of the remainder operation.</param>
    /// <returns>A new instance of <see cref="BitRate" /> holding the remainder.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate RemainderLong(BitRate left, long right)
    {
        return new BitRate(left.BitsPerSecond % right);
    }

    /// <summary>Returns a new speed value equal to the sum of the speeds represented by an instance of <see cref="BitRate" /> and the specified integer speed value.</summary>
    /// <param name="left">An instance of <see cref="BitRate" /> representing the initial speed in bits per second.</param>
    /// <param name="right">An integer value, representing the speed in bits per second, to be added to the speed in the instance.</param>
    /// <returns>An instance of <see cref="BitRate" /> representing the sum of the two speed values, in bits per second.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate AddInt(BitRate left, int right)
    {
        return new BitRate(left.BitsPerSecond + right);
    }

    /// <summary>Subtracts the specified integer value from the speed represented by an instance of <see cref="BitRate" />.</summary>
    /// <param name="left">The instance of <see cref="BitRate" /> representing the initial speed, in bits per second.</param>
    /// <param name="right">The integer value representing the speed, in bits per second, to be subtracted.</param>
    /// <returns>A new instance of <see cref="BitRate" /> representing the result of the subtraction, in bits per second.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate SubtractInt(BitRate left, int right)
    {
        return new BitRate(left.BitsPerSecond - right);
    }

    /// <summary>Returns a new speed value obtained by multiplying the speed of the instance by the specified integer factor.</summary>
    /// <param name="left">The instance whose speed is multiplied.</param>
    /// <param name="right">The factor to multiply the speed by.</param>
    /// <returns>A new speed value that is the result of the multiplication.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate MultiplyInt(BitRate left, int right)
    {
        return new BitRate(left.BitsPerSecond * right);
    }

    /// <summary>Divides an instance of <see cref="BitRate" /> by a specified integer value to produce a new instance representing the divided speed.</summary>
    /// <param name="left">The instance of <see cref="BitRate" /> to be divided.</param>
    /// <param name="right">The integer divisor.</param>
    /// <returns>A new instance of <see cref="BitRate" /> representing the divided speed in bits per second (bit/s).</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate DivideInt(BitRate left, int right)
    {
        return new BitRate(left.BitsPerSecond / right);
    }

    /// <summary>
    ///     Applies the remainder operator (% symbol) to the speed value represented by <paramref name="left" />
    ///     with the integer value specified by <paramref name="right" />.
    /// </summary>
    /// <param name="left">The instance containing the speed value for the operation.</param>
    /// <param name="right">The integer divisor of the operation.</param>
    /// <returns>A new instance with the speed value resulting from the remainder operation.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitRate RemainderInt(BitRate left, int right)
    {
        return new BitRate(left.BitsPerSecond % right);
    }

    /// <summary>
    ///     Calculates the result of multiplying a bitrate represented by <paramref name="rate" />
    ///     with a time interval represented by <paramref name="duration" />, yielding a byte amount.
    /// </summary>
    /// <param name="rate">
    ///     The <see cref="BitRate" /> value representing the bitrate in bits per second. This value is converted to
    ///     whole bytes per second by dividing by 8 before multiplication.
    /// </param>
    /// <param name="duration">
    ///     The <see cref="T:System.TimeSpan" /> value representing the time interval over which to apply the
    ///     bitrate.
    /// </param>
    /// <returns>
    ///     A <see cref="ByteSize" /> value representing the number of bytes resulting from the multiplication of the bytes per
    ///     second and the time interval.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ByteSize MultiplyByTime(BitRate rate, System.TimeSpan duration)
    {
        return new ByteSize((long)(rate.BitsPerSecond / 8L * duration.TotalSeconds));
    }

    /// <summary>
    ///     Calculates the result of multiplying a speed in bytes per second (byte/s) by a time span, returning the
    ///     product in bytes. Throws <see cref="OverflowException" /> if the product does not fit a <see cref="long" />.
    /// </summary>
    /// <param name="rate">
    ///     The speed value represented by a <see cref="BitRate" />. This value represents the speed in bits per second
    ///     (bit/s).
    /// </param>
    /// <param name="duration">
    ///     The <see cref="System.TimeSpan" /> representing the period over which the speed is applied.
    /// </param>
    /// <returns>
    ///     A <see cref="ByteSize" /> value representing the number of bytes obtained by multiplying the speed by the time
    ///     span.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ByteSize MultiplyByTimeChecked(BitRate rate, System.TimeSpan duration)
    {
        return new ByteSize(checked((long)(rate.BitsPerSecond / 8L * duration.TotalSeconds)));
    }

    /// <summary>Determines whether the specified object is equal to this instance.</summary>
    /// <param name="obj">
    ///     The object to compare with this instance: a <see cref="BitRate" /> or a boxed <see cref="long" /> number of
    ///     bits per second.
    /// </param>
    /// <returns>
    ///     <see langword="true" /> if <paramref name="obj" /> holds the same speed as this instance; otherwise, <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? obj)
    {
        return obj is BitRate other ? BitsPerSecond == other.BitsPerSecond : BitsPerSecond.Equals(obj);
    }

    /// <summary>Returns the hash code for this instance. This hash code represents the speed in bits per second (bit/s) this instances holds.</summary>
    /// <returns>A hash code for this instance.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
    {
        return BitsPerSecond.GetHashCode();
    }

    /// <summary>
    ///     Converts the speed value held in this instance to its string representation in decimal units,
    ///     suffixed with "ps".
    /// </summary>
    /// <returns>A string that represents the formatted speed value, suffixed with "ps".</returns>
    /// <remarks>
    ///     The returned value appends "ps" to the string produced by <see cref="Format" />
    ///     with no explicit unit and format provider and with <see cref="Option3.Decimal" /> and <see cref="Option3.Compact" />.
    /// </remarks>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override string ToString()
    {
        return Format(null, 1, Option3.Decimal | Option3.Compact) + "ps";
    }

    /// <summary>Indicates whether the bit rate value of the current instance is equal to the specified <see cref="BitRate" /> instance.</summary>
    /// <param name="other">A <see cref="BitRate" /> instance to compare with this instance.</param>
    /// <returns><see langword="true" /> if the value of <paramref name="other" /> is equal to the value of this instance; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(BitRate other)
    {
        return BitsPerSecond == other.BitsPerSecond;
    }

    /// <summary>Compares this bit rate instance to a specified bit rate and returns an integer that indicates whether the value of the current instance is less than, equal to, or greater than the value of the specified instance.</summary>
    /// <param name="other">A bit rate to compare.</param>
    /// <returns><para>A signed number indicating the relative values of the two instances. Less than zero if this instance is less than <paramref name="other" />. Zero if this instance is equal to <paramref name="other" />. Greater than zero if this instance is greater than <paramref name="other" />.</para></returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(BitRate other)
    {
        return BitsPerSecond.CompareTo(other.BitsPerSecond);
    }

    public string ToString(string? format, IFormatProvider? formatProvider)
    {
        return BitsPerSecond.ToString(format, formatProvider);
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("", BitsPerSecond);
    }

    public TypeCode GetTypeCode()
    {
        return BitsPerSecond.GetTypeCode();
    }

    public bool ToBoolean(IFormatProvider? provider)
    {
        return ((IConvertible)BitsPerSecond).ToBoolean(provider);
    }

    public char ToChar(IFormatProvider? provider)
    {
        return ((IConvertible)BitsPerSecond).ToChar(provider);
    }

    public sbyte ToSByte(IFormatProvider? provider)
    {
        return ((IConvertible)BitsPerSecond).ToSByte(provider);
    }

    public byte ToByte(IFormatProvider? provider)
    {
        return ((IConvertible)BitsPerSecond).ToByte(provider);
    }

    public short ToInt16(IFormatProvider? provider)
    {
        return ((IConvertible)BitsPerSecond).ToInt16(provider);
    }

    public ushort ToUInt16(IFormatProvider? provider)
    {
        return ((IConvertible)BitsPerSecond).ToUInt16(provider);
    }

    public int ToInt32(IFormatProvider? provider)
    {
        return ((IConvertible)BitsPerSecond).ToInt32(provider);
    }

    public uint ToUInt32(IFormatProvider? provider)
    {
        return ((IConvertible)BitsPerSecond).ToUInt32(provider);
    }

    public long ToInt64(IFormatProvider? provider)
    {
        return ((IConvertible)BitsPerSecond).ToInt64(provider);
    }

    public ulong ToUInt64(IFormatProvider? provider)
    {
        return ((IConvertible)BitsPerSecond).ToUInt64(provider);
    }

    public float ToSingle(IFormatProvider? provider)
    {
        return ((IConvertible)BitsPerSecond).ToSingle(provider);
    }

    public double ToDouble(IFormatProvider? provider)
    {
        return ((IConvertible)BitsPerSecond).ToDouble(provider);
    }

    public decimal ToDecimal(IFormatProvider? provider)
    {
        return ((IConvertible)BitsPerSecond).ToDecimal(provider);
    }

    public DateTime ToDateTime(IFormatProvider? provider)
    {
        return ((IConvertible)BitsPerSecond).ToDateTime(provider);
    }

    public string ToString(IFormatProvider? provider)
    {
        return BitsPerSecond.ToString(provider);
    }

    public object ToType(Type conversionType, IFormatProvider? provider)
    {
        return ((IConvertible)BitsPerSecond).ToType(conversionType, provider);
    }
}
