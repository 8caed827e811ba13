using System;

/// <summary>A 128-bit identifier made of two 64-bit words.</summary>
public readonly struct Uint128Value : IEquatable<Uint128Value>
{
    private readonly ulong low;
    private readonly ulong high;

    /// <summary>Takes the first word as the low and the second as the high half; missing words are zero.</summary>
    public Uint128Value(Span<ulong> words)
    {
        low = words.Length > 0 ? words[0] : 0;
        high = words.Length > 1 ? words[1] : 0;
    }

    public bool Equals(Uint128Value other) => low == other.low && high == other.high;

    public override bool Equals(object? obj) => obj is Uint128Value other && Equals(other);

    public override int GetHashCode() => HashCode.Combine(low, high);

    public override string ToString() => new UInt128(high, low).ToString("X32");
}
