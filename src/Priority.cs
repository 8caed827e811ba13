#pragma warning disable 1591

#nullable enable

using System.Diagnostics.CodeAnalysis;

public enum Priority : byte
{
    Low = 0b_00,

    Normal = 0b_01,

    High = 0b_10,

    Critical = 0b_11,

    Primary = 0b_01,

    Tertiary = 0b_11,

    // The kind of a colour channel, as bits 8-15 of its FeatureFlags give it (PackedFormat.GetFlags).
    Lightness = 0b_01,

    Saturation = 0b_10,

    Hue = 0b_11,
}
