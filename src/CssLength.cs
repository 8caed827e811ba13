/*
 * Describes a channel unit: a FeatureFlags code, a value range scaled by Scale, and a suffix.
 * Display text comes from the enum descriptor, which is cached on first use. Equality and hashing
 * look only at Unit.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

public class CssLength : IEquatable<CssLength>, ILabelled, IBaseLabel
{
    /// <summary>
    /// Shared percent unit: the percent range, a "%" suffix and a scale of 1.
    /// </summary>
    public static readonly CssLength Percent = new(FeatureFlags.Percent, ChannelValue.PercentRange, "%", 1f);

    /// <summary>
    /// Lazily filled caches; the ??= below fills each one on first read.
    /// </summary>
    private FormattedTextAttribute? _descriptor;
    private string? _prefix;

    public CssLength(FeatureFlags unit, FloatPair<float>? range = null, string? suffix = null, float scale = 1f)
    {
        Unit = unit;
        // A null range falls back to ChannelValue.PercentRange.
        Value = range ?? ChannelValue.PercentRange;
        Suffix = suffix;
        Scale = scale;
    }

    [JsonPropertyName("")]
    public FeatureFlags Unit { get; init; }

    [JsonPropertyName("")]
    public FloatPair<float> Value { get; init; }

    /// <summary>
    /// Recomputed on every read; Precision and ColorFormat2's Ranged formatting read it.
    /// </summary>
    public FloatPair<float> Magnitude => Value * Scale;

    [JsonPropertyName("")]
    public string? Suffix { get; init; }

    [JsonPropertyName("")]
    public float Scale { get; init; } = 1f;

    /// <summary>
    /// Fewer decimals for wider ranges: a Magnitude length of 1 gives 3, 10 gives 2, 99.9 gives 1,
    /// and 100 or 360 give 0.
    /// </summary>
    public int Precision
    {
        get
        {
            float length = Magnitude.Length;
            if (length <= 1f)
            {
                return 3;
            }
            if (length <= 10f)
            {
                return 2;
            }
            if (length <= 99.9f)
            {
                return 1;
            }
            return 0;
        }
    }

    public FormattedTextAttribute Descriptor => _descriptor ??= EnumDisplay.GetEnumDescriptor(Unit, null);

    public string Symbol => Descriptor.Primary;

    public string Prefix => _prefix ??= Descriptor.Secondary;

    public Priority UnitInfo => PackedFormat.GetFlags(Unit);

    /// <summary>
    /// Range, Suffix and Scale are ignored, so two lengths with the same Unit are equal even if
    /// their ranges differ.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(CssLength? other) => other is not null && Unit == other.Unit;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? obj) => obj is CssLength other && Equals(other);

    /// <summary>
    /// Uses only the low 8 bits of Unit, which is consistent with Equals since equal Units hash
    /// alike.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode() => (int)((ulong)Unit & 255UL);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool AreSameUnit(CssLength left, CssLength right) => left.Unit == right.Unit;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool AreDifferentUnit(CssLength left, CssLength right) => !(left.Unit == right.Unit);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static CssLength FromUnit(FeatureFlags unit) => new(unit, null, null, 1f);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static FeatureFlags ToUnit(CssLength length) => length.Unit;

    string ILabelled.Label => Symbol;
}
