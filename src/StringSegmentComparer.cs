/*
 * Lets StringSegment, string and ReadOnlySpan<char> values stand in for one another as keys, all
 * judged by one StringComparison, so a collection keyed by one type can be searched with another.
 * Each equality method compares the characters through spans, and each hash runs
 * string.GetHashCode with the same comparison. The Create methods turn a lookup value into the
 * stored key type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// Reusable alternate string comparer that provides an execution context for
/// all alternate string based collections.
/// 
/// The alternative interface redirects the lookup values to allow the search to use string segment instances.
/// </summary>
public sealed class StringSegmentComparer : IEqualityComparer<StringSegment>, IEqualityComparer<string>, IAlternateEqualityComparer<ReadOnlySpan<char>, StringSegment>, IAlternateEqualityComparer<ReadOnlySpan<char>, string>, IAlternateEqualityComparer<StringSegment, string>, IAlternateEqualityComparer<StringSegment, ReadOnlySpan<char>>
{
    /// <summary>
    /// Set only by the constructor; it drives every equality and hash below.
    /// </summary>
    private StringComparison _comparison;

    /// <summary>
    /// Creates a comparer that uses the given comparison.
    /// </summary>
    /// <param name="comparison"></param>
    public StringSegmentComparer(StringComparison comparison = StringComparison.Ordinal) { _comparison = comparison; }

    public static readonly StringSegmentComparer Ordinal = new StringSegmentComparer(StringComparison.Ordinal);
    public static readonly StringSegmentComparer OrdinalIgnoreCase = new StringSegmentComparer(StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Compares text through AsSpan, so two different segments with the same characters are equal
    /// here, while StringSegment.Equals(StringSegment) also needs the same source reference and
    /// offsets.
    /// </summary>
    public bool Equals(StringSegment x, StringSegment y) => x.AsSpan().Equals(y.AsSpan(), _comparison);
    public int GetHashCode(StringSegment obj) => string.GetHashCode(obj.AsSpan(), _comparison);

    public bool Equals(string? x, string? y) => string.Equals(x, y, _comparison);

    public bool Equals(ReadOnlySpan<char> alternate, StringSegment other) => alternate.Equals(StringSegment.ToSpan(other), _comparison);
    public int GetHashCode(ReadOnlySpan<char> alternate) => string.GetHashCode(alternate, _comparison);
    /// <summary>
    /// Copies the span into a new string and wraps the whole of it as a segment.
    /// </summary>
    StringSegment IAlternateEqualityComparer<ReadOnlySpan<char>, StringSegment>.Create(ReadOnlySpan<char> alternate) => StringSegment.FromString(alternate.ToString());

    public int GetHashCode(string obj) => obj.GetHashCode(_comparison);

    public bool Equals(ReadOnlySpan<char> alternate, string other) => alternate.Equals(other.AsSpan(), _comparison);
    string IAlternateEqualityComparer<ReadOnlySpan<char>, string>.Create(ReadOnlySpan<char> alternate) => alternate.ToString();

    /// <summary>
    /// A null y becomes an empty span, so it equals an empty or null-source segment.
    /// </summary>
    public bool Equals(StringSegment x, string y) => x.AsSpan().Equals(y.AsSpan(), _comparison);
    string IAlternateEqualityComparer<StringSegment, string>.Create(StringSegment alternate) => alternate.ToString();

    public bool Equals(StringSegment x, ReadOnlySpan<char> y) => x.AsSpan().Equals(y, _comparison);
    /// <summary>
    /// Returns a span over the segment's own source string rather than a copy.
    /// </summary>
    ReadOnlySpan<char> IAlternateEqualityComparer<StringSegment, ReadOnlySpan<char>>.Create(StringSegment alternate) => alternate.AsSpan();
}
