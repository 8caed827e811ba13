/*
 * Bundles a Keyword target, a Quantity amount and a FontStyle2 mode into one value whose parts are
 * set only at construction, through the constructors, the init accessors or the static factories.
 * Factories that take a single part fill the amount with DefaultAmount and leave the rest at their
 * defaults. Equality compares part by part, delegating the target to Keyword.Equal and the amount
 * to Quantity.Equal, and both text forms join the three parts with spaces.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

public struct Measurement : IEquatable<Measurement>, IAddressable, IFormattableText, IFormattable
{
    /// <summary>
    /// Amount that FromMode, FromString and FromWrapper supply when the caller gives no quantity: 9
    /// in CodeKind2.Pixel.
    /// </summary>
    public static readonly Quantity DefaultAmount = new Quantity(9d, CodeKind2.Pixel);

    private readonly Keyword target;
    private readonly Quantity amount;
    private readonly FontStyle2 mode;

    /// <summary>
    /// Builds the Quantity from the float and unit and chains to the Quantity constructor, so new
    /// Measurement(k, 2.5f) holds 2.5 pixels with the default mode.
    /// </summary>
    public Measurement(Keyword target, float amount, CodeKind2 unit = CodeKind2.Pixel, FontStyle2 mode = default)
        : this(target, new Quantity(amount, unit), mode)
    {
    }

    public Measurement(Keyword target, Quantity amount, FontStyle2 mode = default)
    {
        Target = target;
        Amount = amount;
        Mode = mode;
    }

    [JsonPropertyName("")]
    public Keyword Target
    {
        get => target;
        init => target = value;
    }

    [JsonPropertyName("")]
    public Quantity Amount
    {
        get => amount;
        init => amount = value;
    }

    [JsonPropertyName("")]
    public FontStyle2 Mode
    {
        get => mode;
        init => mode = value;
    }

    public bool IsNegativeAmount => Target.HasContent && Quantity.IsGreaterThanFloat(Amount, 0f);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object c) => c is Measurement a && Equals(a);

    /// <summary>
    /// Amounts go through Quantity.Equal, which counts two near-zero amounts as equal whatever
    /// their units and may convert between units, so this is looser than comparing the fields.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(Measurement c) => Keyword.Equal(Target, c.Target) && Quantity.Equal(Amount, c.Amount) && Mode == c.Mode;

    /// <summary>
    /// The shift binds tighter than ^, so only the amount's integer part is moved up: an amount of
    /// 3 adds 3 &lt;&lt; 16 = 196608 before the mode is mixed in.
    /// </summary>
    public override int GetHashCode() => Target.GetHashCode() ^ Quantity.ToInt(Amount) << 16 ^ (int)Mode;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool Equal(Measurement left, Measurement right) => left.Equals(right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool NotEqual(Measurement left, Measurement right) => !Equal(left, right);

    /// <summary>
    /// Ignores permissions, format and provider and returns the same text as ToString.
    /// </summary>
    public string FormatText(Permissions permissions = default, string format = null, IFormatProvider provider = null)
        => $"{Target} {Amount} {EnumHelpers.FormatName(Mode, "")}";

    public override string ToString() => $"{Target} {Amount} {EnumHelpers.FormatName(Mode, "")}";

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Measurement FromPairTuple((Keyword, Quantity) value)
        => new Measurement(value.Item1, value.Item2, default);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Measurement FromTripleTuple((Keyword, Quantity, FontStyle2) value)
        => new Measurement(value.Item1, value.Item2, value.Item3);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Measurement FromMode(FontStyle2 mode)
        => new Measurement(default(Keyword), DefaultAmount, mode);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Measurement FromString(string text)
        => new Measurement(Keyword.FromTextValue(text), DefaultAmount, default);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Measurement FromWrapper(Keyword.KeywordKind kind)
        => new Measurement(Keyword.FromKind(kind), DefaultAmount, default);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Measurement FromAmount(Quantity amount)
        => new Measurement(default(Keyword), amount, default);

    /// <summary>
    /// Lets callers write var (target, amount, mode) = measurement; the order matches the main
    /// constructor.
    /// </summary>
    public void Deconstruct(out Keyword target, out Quantity amount, out FontStyle2 mode)
    {
        target = Target;
        amount = Amount;
        mode = Mode;
    }
}
