/*
 * Pairs a double with a CodeKind2 unit in an explicit layout, the value at byte offset 0 and the
 * unit at offset 8. All ordering and cross-unit equality goes through CompareWithUnit: equal units
 * compare within the 1e-10 tolerance, zero and opposite signs decide without conversion, and
 * otherwise both values are brought into a shared absolute, relative or device scale through
 * NumericConversion, failing when no scale fits both. ToRoundedInt, ToPoints and ToPixels turn the
 * value into a plain number using dots-per-unit and dpi settings, via ConvertToBase or
 * ConvertUnits. WriteTo writes a value;unit-byte text, and ParseSpan and TryParseSpan read that
 * two-part layout through ColorParser.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// Represents an immutable numeric value with a unit of measurement.
/// </summary>
[StructLayout(LayoutKind.Explicit, Pack = 1)]
public partial struct Quantity : IDefaultProvider<Quantity>, IValueHolder<double>, IItemPair<Quantity, double, CodeKind2>, ITextValue<Quantity>, IParsable<Quantity>, IStringBuilderVisitor, ISpanParsable<Quantity>, Checkable, IAddressable, IOrderable<Quantity>, IComparable<Quantity>, IEquatable<Quantity>, IFormattable
{
    /// <summary>
    /// Tolerance for IsZero, Equals, Equal and the double and int helpers; EF plays the same part
    /// for the float helpers, though their subtraction is still done in double.
    /// </summary>
    private const double E = 1e-10;
    private const float EF = 1e-10f;

    /// <summary>
    /// Left zero-initialised: value 0 and the unit whose underlying value is 0.
    /// </summary>
    private static readonly Quantity empty;

    /// <summary>
    /// An undefined value, initialized to NaN without a unit of measurement.
    /// </summary>
    private static readonly Quantity undefined = new Quantity(double.NaN, CodeKind2.None);

    /// <summary>
    /// The actual value.
    /// </summary>
    [FieldOffset(0)]
    private readonly double value;

    /// <summary>
    /// The unit of measurement.
    /// </summary>
    [FieldOffset(8)]
    private readonly CodeKind2 unit;

    /// <summary>
    /// Gets a value of zero without a unit of measurement.
    /// </summary>
    public static Quantity Empty => empty;

    /// <summary>
    /// The unit defaults to None, so new Quantity(5) is a plain number; FromDouble and FromFloat
    /// tag theirs with CodeKind2.Number instead.
    /// </summary>
    public Quantity(double num, CodeKind2 unit = CodeKind2.None)
    {
        value = num;
        this.unit = unit;
    }

    public double Value => value;

    static Quantity IDefaultProvider<Quantity>.Default => Empty;

    /// <summary>
    /// Maps to IsZero, so a value within 1e-10 of zero, such as 5e-11 in any unit, counts as empty.
    /// </summary>
    bool Checkable.IsEmpty => IsZero;

    static Quantity ISpanParsable<Quantity>.Parse(ReadOnlySpan<char> s, IFormatProvider provider) => ParseSpan(s, provider);

    static bool ISpanParsable<Quantity>.TryParse(ReadOnlySpan<char> s, IFormatProvider provider, out Quantity result) => TryParseSpan(s, provider, out result);

    public CodeKind2 Unit => unit;

    /// <summary>
    /// Gets a value indicating whether the value is zero.
    /// </summary>
    public bool IsZero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Math.Abs(0d - Value) <= E;
    }

    /// <summary>
    /// Far stricter than IsZero: double.Epsilon is the smallest positive double, so only 0 and plus
    /// or minus double.Epsilon pass, and 1e-300 does not.
    /// </summary>
    public bool IsEpsilon
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Math.Abs(0d - Value) <= double.Epsilon;
    }

    /// <summary>
    /// The three unit kinds choose the scale CompareWithUnit converts into; two non-zero values of
    /// the same sign whose units share no kind cannot be compared.
    /// </summary>
    public bool IsAbsoluteUnit
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => NumericConversion.IsLowControl(Unit);
    }

    public bool IsRelativeUnit
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => NumericConversion.IsDigitRange(Unit);
    }

    public bool IsDeviceUnit
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => NumericConversion.IsMidRange(Unit);
    }

    public bool CompareWithUnit(Quantity value, out int comparison)
    {
        // Starts at -1 so a false return leaves -1, which CompareTo passes on.
        comparison = -1;

        // With one unit no conversion is needed: values within 1e-10 are equal, otherwise
        // double.CompareTo orders them.
        if (Unit == value.Unit)
        {
            comparison = MathHelper.AreClose(Value, value.Value, E)
                ? 0
                : Value.CompareTo(value.Value);
        }
        else if (IsZero)
        {
            // Zero needs no unit, so the other value's sign decides: 0 pt against -2 px gives 1,
            // against 2 px gives -1.
            comparison = value.Value < 0d ? 1 : (value.Value > 0d ? -1 : 0);
        }
        else if (value.IsZero)
        {
            comparison = Value < 0d ? -1 : (Value > 0d ? 1 : 0);
        }
        else if (Value < 0d && value.Value > 0d)
        {
            // Opposite signs order the values whatever their units, so -1 pt comes before 3 px.
            comparison = -1;
        }
        else if (Value > 0d && value.Value < 0d)
        {
            comparison = 1;
        }
        else
        {
            // Both values are non-zero with the same sign; each branch needs both units in one
            // kind and both conversions to succeed, and a failed conversion falls through to the
            // next kind.
            double left, right;
            if (IsAbsoluteUnit && value.IsAbsoluteUnit && NumericConversion.TryToAbsolute<double>(Value, Unit, out left) && NumericConversion.TryToAbsolute<double>(value.Value, value.Unit, out right))
            {
                comparison = MathHelper.AreClose(left, right, E)
                        ? 0
                        : left.CompareTo(right);
            }
            else if (IsRelativeUnit && value.IsRelativeUnit && NumericConversion.TryToRelative<double>(Value, Unit, out left) && NumericConversion.TryToRelative<double>(value.Value, value.Unit, out right))
            {
                comparison = MathHelper.AreClose(left, right, E)
                        ? 0
                        : left.CompareTo(right);
            }
            else if (IsDeviceUnit && value.IsDeviceUnit && NumericConversion.TryToDevice<double>(Value, Unit, out left) && NumericConversion.TryToDevice<double>(value.Value, value.Unit, out right))
            {
                comparison = MathHelper.AreClose(left, right, E)
                        ? 0
                        : left.CompareTo(right);
            }
            else
            {
                // No shared scale: the caller gets false and comparison stays -1.
                return false;
            }
        }

        return true;
    }

    public static T0 ConvertUnits<T0, T1, T2>(T0 num, CodeKind2 from, CodeKind2 to, RefPair<T1?> dpmu, RefPair<T2?> dpi = default, Axis axis = default, RefPair<T1?> dpmuY = default, RefPair<T2?> dpiY = default)
        where T0 : struct, IFloatingPoint<T0>
        where T1 : struct, INumber<T1>
        where T2 : struct, IFloatingPoint<T2>
    {
        // Same units return num untouched, with no dpi needed.
        if (from == to)
            return num;

        // None counts as the base scale on either side, so converting from None skips
        // ConvertToBase and converting to None skips ConvertFromBase; the axis and Y settings are
        // passed through unchanged.
        var dots = from == CodeKind2.None ? num : ConvertToBase<T0, T1, T2>(num, from, dpmu, dpi, axis, dpmuY, dpiY);

        return to == CodeKind2.None ? dots : ConvertFromBase<T0, T1, T2>(dots, to, dpmu, dpi, axis, dpmuY, dpiY);
    }

    /// <summary>
    /// Converts the value of the current instance to an equivalent 32-bit signed integer, rounded for precision.
    /// </summary>
    public int ToRoundedInt(RefPair<int?> dpmu = default, Axis axis = default, RefPair<int?> dpmuY = default)
    {
        // A None value is rounded as it stands; any other unit is first brought to the base scale
        // with 96 dpi on both axes. double.Round rounds halves to even, so 2.5 gives 2 and 3.5
        // gives 4.
        return Unit == CodeKind2.None
            ? (int)double.Round(Value)
            : (int)double.Round(ConvertToBase<double, int, float>(Value, Unit, dpmu, RefPair<float?>.Create(96f), axis, dpmuY, RefPair<float?>.Create(96f)));
    }

    public float ToPoints(float? dpi = default, int? dpmu = default)
    {
        // Pixel and ScaledPixel values come back unchanged; other units convert to
        // CodeKind2.Pixel, using 72 dpi when dpi is null and the same dpmu and dpi for both axes.
        return Unit == CodeKind2.Pixel || Unit == CodeKind2.ScaledPixel
            ? (float)Value
            : ConvertUnits<float, int, float>((float)Value, Unit, CodeKind2.Pixel, RefPair<int?>.Create(dpmu), RefPair<float?>.Create(dpi.GetValueOrDefault(72f)), default, RefPair<int?>.Create(dpmu), RefPair<float?>.Create(dpi.GetValueOrDefault(72f)));
    }

    public float ToPixels(int? dpmu = default, float dpi = 96f)
    {
        // Same shape as ToPoints, except that dpi is not nullable and defaults to 96.
        return Unit == CodeKind2.Pixel || Unit == CodeKind2.ScaledPixel
            ? (float)Value
            : ConvertUnits<float, int, float>((float)Value, Unit, CodeKind2.Pixel, RefPair<int?>.Create(dpmu), RefPair<float?>.Create(dpi), default, RefPair<int?>.Create(dpmu), RefPair<float?>.Create(dpi));
    }

    /// <summary>
    /// Returns -1 whenever CompareWithUnit cannot relate the two units.
    /// </summary>
    public int CompareTo(Quantity value)
        => CompareWithUnit(value, out var hr) ? hr : -1;

    public bool Equals(Quantity value)
    {
        // Two near-zero values are equal in any units, so 0 px equals 0 pt.
        if (IsZero && value.IsZero)
            return true;
        // Same unit: exact or within 1e-10; the exact test also covers equal infinities, whose
        // difference is NaN.
        if (Unit == value.Unit && (Value == value.Value || Math.Abs(Value - value.Value) <= E))
            return true;
        // Different units are equal only when CompareWithUnit succeeds and reports 0.
        return CompareWithUnit(value, out var hr) && hr == 0;
    }

    public override bool Equals(object obj)
        => obj is Quantity value && Equals(value);

    // Equal quantities may differ within the tolerance or in units of one kind, so only the kind is hashed.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
        => IsZero ? 0 : IsAbsoluteUnit ? 1 : IsRelativeUnit ? 2 : HashCode.Combine(Unit);

    /// <summary>
    /// Each ordering test is false when the units cannot be related, so for such a pair all four
    /// return false.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThan(Quantity left, Quantity right)
        => left.CompareWithUnit(right, out var hr) && hr < 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanOrEqual(Quantity left, Quantity right)
        => left.CompareWithUnit(right, out var hr) && hr <= 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThan(Quantity left, Quantity right)
        => left.CompareWithUnit(right, out var hr) && hr > 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanOrEqual(Quantity left, Quantity right)
        => left.CompareWithUnit(right, out var hr) && hr >= 0;

    /// <summary>
    /// Repeats the steps of Equals inline.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool Equal(Quantity left, Quantity right)
        => left.IsZero && right.IsZero || (left.Unit == right.Unit && (left.Value == right.Value || Math.Abs(left.Value - right.Value) <= E)) || (left.CompareWithUnit(right, out var hr) && hr == 0);

    /// <summary>
    /// The De Morgan negation of Equal, so exactly one of Equal and NotEqual is true for any pair.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool NotEqual(Quantity left, Quantity right)
        => !(left.IsZero && right.IsZero) && !(left.Unit == right.Unit && (left.Value == right.Value || Math.Abs(left.Value - right.Value) <= E))
        && (!left.CompareWithUnit(right, out var hr) || hr != 0);

    /// <summary>
    /// Gives unit None, while FromDouble and FromFloat give CodeKind2.Number, so FromInt(2) and
    /// FromDouble(2) differ in unit and their equality rests on CompareWithUnit.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Quantity FromInt(int p)
        => new Quantity(p, CodeKind2.None);

    /// <summary>
    /// The checked cast truncates toward zero, 2.9 to 2 and -2.9 to -2, and throws
    /// OverflowException for NaN or values outside the int range.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ToInt(Quantity c)
        => checked((int)c.Value);

    /// <summary>
    /// Same rule for short, so 40000 throws OverflowException.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static short ToShort(Quantity c)
        => checked((short)c.Value);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Quantity FromDouble(double p)
        => new Quantity(p, CodeKind2.Number);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static double ToDouble(Quantity p)
        => p.Value;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Quantity FromFloat(float d)
        => new Quantity(d, CodeKind2.Number);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float ToFloat(Quantity p)
        => (float)p.Value;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Quantity FromIntTuple((int, CodeKind2) p)
        => new Quantity(p.Item1, p.Item2);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Quantity FromShortTuple((short, CodeKind2) p)
        => new Quantity(p.Item1, p.Item2);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Quantity FromFloatTuple((float, CodeKind2) p)
        => new Quantity(p.Item1, p.Item2);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Quantity FromDoubleTuple((double, CodeKind2) p)
        => new Quantity(p.Item1, p.Item2);

    /// <summary>
    /// These helpers compare the raw number and ignore the unit; the strict forms have no
    /// tolerance, so 2 - 1e-11 is both less than 2 and equal to 2 here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLessThanInt(Quantity left, int right)
        => left.Value < right;

    /// <summary>
    /// The tolerance comes first, so 2 + 1e-11 still counts as at most 2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLessThanOrEqualInt(Quantity left, int right)
        => Math.Abs(left.Value - right) <= E || left.Value <= right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsGreaterThanInt(Quantity left, int right)
        => left.Value > right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsGreaterThanOrEqualInt(Quantity left, int right)
        => Math.Abs(left.Value - right) <= E || left.Value >= right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqualToInt(Quantity left, int right)
        => Math.Abs(left.Value - right) <= E;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqualToInt(Quantity left, int right)
        => Math.Abs(left.Value - right) > E;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLessThanFloat(Quantity left, float right)
        => left.Value < right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLessThanOrEqualFloat(Quantity left, float right)
        => Math.Abs(left.Value - right) <= EF || left.Value <= right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsGreaterThanFloat(Quantity left, float right)
        => left.Value > right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsGreaterThanOrEqualFloat(Quantity left, float right)
        => Math.Abs(left.Value - right) <= EF || left.Value >= right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqualToFloat(Quantity left, float right)
        => Math.Abs(left.Value - right) <= EF;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqualToFloat(Quantity left, float right)
        => Math.Abs(left.Value - right) > EF;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLessThanDouble(Quantity left, double right)
        => left.Value < right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLessThanOrEqualDouble(Quantity left, double right)
        => Math.Abs(left.Value - right) <= E || left.Value <= right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsGreaterThanDouble(Quantity left, double right)
        => left.Value > right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsGreaterThanOrEqualDouble(Quantity left, double right)
        => Math.Abs(left.Value - right) <= E || left.Value >= right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqualToDouble(Quantity left, double right)
        => Math.Abs(left.Value - right) <= E;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqualToDouble(Quantity left, double right)
        => Math.Abs(left.Value - right) > E;

    /// <summary>
    /// The unit's short name is appended directly after the number, with no space between.
    /// </summary>
    public override string ToString() => $"{Value.ToString(Decoder2.Decode(""))}{EnumDisplay.GetShortName(Unit, null)}";

    /// <summary>
    /// format and provider apply only to the number; the unit name is looked up without a provider.
    /// </summary>
    public string ToString([StringSyntax(StringSyntaxAttribute.NumericFormat)] string format, IFormatProvider provider) => $"{Value.ToString(format, provider)}{EnumDisplay.GetShortName(Unit, null)}";

    double IItemPair<Quantity, double, CodeKind2>.SerializableItem1 => Value;
    CodeKind2 IItemPair<Quantity, double, CodeKind2>.SerializableItem2 => Unit;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static Quantity IItemPair<Quantity, double, CodeKind2>.Create(double left, CodeKind2 right) => new Quantity(left, right);

    public static Quantity Parse(string s, IFormatProvider provider) => ParseSpan(s.AsSpan(), provider);

    /// <summary>
    /// Attempts to parse a string into a <see cref="Quantity"/> value.
    /// </summary>
    /// <param name="s">The string to parse.</param>
    /// <param name="provider">Information about the target provider.</param>
    /// <param name="result">On return, contains the parsed value and unit of measurement.</param>
    /// <returns><c>true</c> if the string is successfully parsed; otherwise, <c>false</c>.</returns>
    public static bool TryParse(string s, IFormatProvider provider, out Quantity result) => TryParseSpan(s.AsSpan(), provider, out result);

    /// <summary>
    /// Writes nothing and returns false for a near-zero value in any unit; otherwise the number,
    /// formatted by StringBuilder.Append with the current culture, then ';' and the unit's byte
    /// code unless the unit is None, so 12 with unit code 3 gives "12;3".
    /// </summary>
    bool IStringBuilderVisitor.WriteTo(StringBuilder c)
    {
        if (IsZero)
            return false;
        c.Append(Value);
        if (Unit != CodeKind2.None)
            c.Append(';').Append((byte)Unit);
        return true;
    }

    public static Quantity ParseSpan(ReadOnlySpan<char> span, IFormatProvider provider)
    {
        // ColorParser splits on ';' into a double and a byte, and the byte is cast straight to
        // CodeKind2 as WriteTo's (byte)Unit wrote it.
        var (a, b) = ColorParser.Parse<double, byte>(span, ';', provider, null);
        return new Quantity(a, (CodeKind2)b);
    }

    public static bool TryParseSpan(ReadOnlySpan<char> span, IFormatProvider provider, out Quantity result)
    {
        // result stays default when ColorParser rejects the text.
        result = default;
        if (!ColorParser.TryParse<double, byte>(span, ';', out var a, out var b, provider, null))
        {
            return false;
        }
        result = new Quantity(a, (CodeKind2)b);
        return true;
    }
}
