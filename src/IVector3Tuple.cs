/*
 * Presents a referenced Vector3 as a three-item tuple of its components.
 */
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;

// ReSharper disable once CheckNamespace

public interface IVector3Tuple : IColorChannels<float>, IBounded2, ISpanSearcher<float>, ITuple
{
    [UnscopedRef]
    ref Vector3 Vector { get; }

    [SpecialName]
    static int IBounded2.__n414a707c9f6230c706675fa1() => 3;

    /// <summary>
    /// An index outside 0 to 2 makes the Vector3 indexer throw.
    /// </summary>
    object? ITuple.this[int index] => Vector[index];

    int ITuple.Length => 3;
}
