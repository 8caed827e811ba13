using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public struct StringSegment : IOrderable<StringSegment>, IComparable<StringSegment>, IEquatable<StringSegment>, IOrderable<string>, IComparable<string>, IEquatable<string>, IOrderable<ReadOnlySpan<char>>, IComparable<ReadOnlySpan<char>>, IEquatable<ReadOnlySpan<char>>, IInterval<int>, IUniformPair<int>, IValuePair<int, int>, ITuple, IBoundsPair<int, int>, IColorChannels<int>, IBounded2, ISpanSearcher<int>, IHasStart<int>, IStartable<int>, IEnd<int>, Checkable, IReadOnlyList<char>
{
    public static readonly StringSegment Empty;

    private readonly int _startIndex;
    private readonly int _endIndex;
    private readonly string _target;

    /// <summary>
    /// Create a new segment spanning the whole string.
    /// </summary>
    /// <param name="target">String that will be checked.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringSegment(string? target) : this(target, 0, target is null ? 0 : target.Length - 1) { }
    /// <summary>
    /// Create a new segment around a string from the start provided to the end of the string.
    /// </summary>
    /// <param name="target">String that will be checked.</param>
    /// <param name="startIndex">Starting index to offset the string to.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringSegment(string? target, int startIndex) : this(target, startIndex, target is null ? 0 : target.Length - 1) { }
    /// <summary>
    /// Create a new segment around a string with the start and length provided.
    /// </summary>
    /// <param name="target">String that will be checked.</param>
    /// <param name="startIndex">Starting index to offset the string to.</param>
    /// <param name="length">Number of characters in the segment.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringSegment(string? target, int startIndex, uint length) : this(target, startIndex, startIndex + (int)length - 1) { }
    /// <summary>
    /// Create a new segment around a string with the start and end provided.
    /// </summary>
    /// <param name="target">String that will be checked.</param>
    /// <param name="startIndex">Starting index to offset the string to.</param>
    /// <param name="endIndex">Ending index that the string is offset to match.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringSegment(string? target, int startIndex, int endIndex)
    {
        _target = target!;
        _startIndex = startIndex;
        _endIndex = endIndex;
    }

    /// <summary>
    /// Gets the offset that represents the start of the segment.
    /// </summary>
    public int Start { get => _startIndex; }

    /// <summary>
    /// Gets the start index. (Alias of start).
    /// </summary>
    public int StartIndex { get => Start; }

    /// <summary>
    /// Gets the offset index that represents the end of the segment.
    /// </summary>
    public int End { get => _endIndex; }

    public string Source { get => _target; }

    public int Length { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => _target is null ? 0 : Math.Max(End - Start + 1, 0); }

    /// <summary>
    /// Gets the last index of the underlying string.
    /// </summary>
    public int SourceLastIndex { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => _target?.Length - 1 ?? 0; }
    /// <summary>
    /// Gets the range created by applying the underlying string to the storage positions.
    /// </summary>
    public IntegerRange<int> Bounds { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => IntegerRange<int>.FromLength(Length, Start); }

    /// <summary>
    /// The segment is considered null if the underlying string is set to null.
    /// </summary>
    public bool IsNull { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => _target == null; }
    /// <summary>
    /// The segment is considered empty if the underlying string is set to null or the start offset
    /// lies past the end offset.
    /// </summary>
    public bool IsEmpty { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => _target == null || Start > End; }
    /// <summary>
    /// The segment is considered non-empty if the underlying string is not set to null and the start offset
    /// does not lie past the end offset.
    /// </summary>
    public bool HasContent { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => _target != null && Start <= End; }
    /// <summary>
    /// The segment is considered full if the underlying string is set and the start and end offsets are equal to the
    /// full range of the underlying string value.
    /// </summary>
    public bool IsWholeString { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => _target != null && (Start == 0 && End == _target!.Length - 1); }

    public char this[int index] { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => _target![Start + index]; }

    /// <summary>
    /// Returns if the end offset is the same as the end of the string.
    /// </summary>
    public bool EndsAtSourceEnd { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => _target != null && End == _target!.Length - 1; }
    /// <summary>
    /// Gets the head character of this segment.
    /// </summary>
    public char FirstChar { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => _target?[Start] ?? '\0'; }

    object? ITuple.this[int index]
    {
        get
        {
            switch (index)
            {
            case 1:
                return End;
            case 0:
                return Start;
            }
            return null;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode() => HashCode.Combine(_target, Start, End);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? obj)
    {
        return obj switch
        {
            StringSegment offset => Equals(offset),
            string s => EqualsSpan(s.AsSpan(), StringComparison.Ordinal),
            _ => false
        };
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(StringSegment offset) => Start == offset.Start && End == offset.End && ReferenceEquals(_target, offset._target);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(ReadOnlySpan<char> span)
    {
        // Fast path checks.
        if (IsEmpty && span.IsEmpty) return true;
        var currentLength = Length;
        if (currentLength != span.Length) return false;

        // Compare positions without allocations.
        return _target.AsSpan(Start, currentLength).Equals(span, StringComparison.Ordinal);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool EqualsSegment(StringSegment s, StringComparison type = StringComparison.Ordinal)
    {
        // Fast path checks.
        if (IsEmpty && s.IsEmpty) return true;
        var currentLength = Length;
        if (currentLength != s.Length) return false;

        if (Equals(s)) return true;

        // Compare positions without allocations.
        var left = _target.AsSpan(Start, currentLength);
        var right = s._target.AsSpan(s.Start, currentLength);
        return left.Equals(right, type);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool EqualsSpan(ReadOnlySpan<char> span, StringComparison comparison = StringComparison.Ordinal)
    {
        // Fast path checks.
        if (IsEmpty && span.IsEmpty) return true;
        var currentLength = Length;
        if (currentLength != span.Length) return false;

        // Compare positions without allocations.
        return _target.AsSpan(Start, currentLength).Equals(span, comparison);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(string? other)
    {
        return CompareSpan(other.AsSpan(), StringComparison.Ordinal);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(StringSegment other)
    {
        return CompareSpan(other.AsSpan(), StringComparison.Ordinal);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(ReadOnlySpan<char> other)
    {
        return CompareSpan(other, StringComparison.Ordinal);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareSpan(ReadOnlySpan<char> other, StringComparison comparison)
    {
        return IsEmpty
            ? other.IsEmpty ? 0 : -1
            : other.IsEmpty ? 1 : _target.AsSpan(Start, Length).CompareTo(other, comparison);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(string? other)
    {
        // Fast path checks.
        if (StringHelpers.IsNullOrEmptyText(other) && IsEmpty) return true;
        if (IsWholeString && other == _target) return true;

        return StringHelpers.HasText(other)
            && HasContent
            && other!.Length == Length
            && other.AsSpan().SequenceEqual(_target.AsSpan(Start, Length));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EqualsChar(StringSegment s, char c)
    {
        if (s.End - s.Start != 0) return false;
        return s.FirstChar == c;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool NotEqualsChar(StringSegment s, char c)
    {
        if (s.End - s.Start != 0) return true;
        return s.FirstChar != c;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool CharEquals(char c, StringSegment s)
    {
        if (s.End - s.Start != 0) return false;
        return s.FirstChar == c;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool CharNotEquals(char c, StringSegment s)
    {
        if (s.End - s.Start != 0) return true;
        return s.FirstChar != c;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool SegmentEqualsSpan(StringSegment left, ReadOnlySpan<char> right)
    {
        return right.IsEmpty
            ? left.IsEmpty
            : left.HasContent && left.Length == right.Length && right.SequenceEqual(left._target.AsSpan(left.Start, left.Length));
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool SegmentNotEqualsSpan(StringSegment left, ReadOnlySpan<char> right)
    {
        return right.IsEmpty
            ? !left.IsEmpty
            : !left.HasContent || left.Length != right.Length || !right.SequenceEqual(left._target.AsSpan(left.Start, left.Length));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool SegmentEqualsString(StringSegment left, string? right)
    {
        return string.IsNullOrEmpty(right)
            ? left.IsEmpty
            : left.HasContent && left.Length == right.Length && right.AsSpan().SequenceEqual(left._target.AsSpan(left.Start, left.Length));
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool SegmentNotEqualsString(StringSegment left, string? right)
    {
        return string.IsNullOrEmpty(right)
            ? !left.IsEmpty
            : !left.HasContent || left.Length != right.Length || !right.AsSpan().SequenceEqual(left._target.AsSpan(left.Start, left.Length));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool StringEqualsSegment(string? left, StringSegment right)
    {
        return left is not null ? right.IsWholeString && ReferenceEquals(right._target, left) : right.IsNull;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool StringNotEqualsSegment(string? left, StringSegment right)
    {
        return left is not null ? !right.IsWholeString || !ReferenceEquals(right._target, left) : !right.IsNull;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int PlusStart(StringSegment s, int offset) => offset + s.Start;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int StartPlus(int offset, StringSegment s) => offset + s.Start;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static uint AddLength(StringSegment s, uint length) => length + (uint)s.Length;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static uint LengthAddTo(uint length, StringSegment s) => length + (uint)s.Length;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int SubtractFromStart(StringSegment s, int offset) => s.Start - offset;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int SubtractStart(int offset, StringSegment s) => offset - s.Start;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static uint SubtractFromLength(StringSegment s, uint length) => (uint)s.Length - length;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static uint SubtractLength(uint length, StringSegment s) => length - (uint)s.Length;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static string SegmentToString(StringSegment s) => s.ToString();
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static StringSegment FromString(string? s) => new StringSegment(s);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IntegerRange<int> GetBounds(StringSegment s) => s.Bounds;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ReadOnlySpan<char> ToSpan(StringSegment s) => s.AsSpan();

    /// <summary>
    /// Converts the segment to a string value.
    /// </summary>
    public override string ToString()
    {
        return IsEmpty
               ? ""
               : IsWholeString
               ? _target
               : _target.Substring(Start, Length);
    }
    /// <summary>
    /// Returns the characters between the start and end within the string value.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ReadOnlySpan<char> AsSpan() => IsEmpty ? [] : _target.AsSpan(Start, Length);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private ReadOnlySpan<char> SliceSpan(int index, int length) => IsEmpty ? [] : _target.AsSpan(index, length);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringSegment SliceFrom(int count) => new StringSegment(_target, Start + count, End);

    /// <summary>
    /// Trims the start and end of the offsets by the amounts specified and returns the result.
    /// </summary>
    /// <param name="start"></param>
    /// <param name="length"></param>
    /// <param name="overflowMode"></param>
    /// <exception cref="IndexOutOfRangeException"></exception>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringSegment Slice(int start, int length, ChannelKind overflowMode = ChannelKind.ThrowOnOverflow)
    {
        // Resolve offsets and check for overflows past the current offset values.
        var left = Start + start;
        var right = left + length - 1;
        if (right > End)
        {
            // Handle the exception request.
            if (overflowMode == ChannelKind.ReturnSameValueOnOverflow) return this;

            // Reset the right offset.
            right =
                  overflowMode == ChannelKind.ThrowOnOverflow
                ? ThrowHelper.Throw<int>(new IndexOutOfRangeException())
                : overflowMode == ChannelKind.ClampToOffsets
                ? End
                : MathHelper.Limit(right, SourceLastIndex);
        }
        else if (right < left)
        {
            // Handle the exception request.
            if (overflowMode == ChannelKind.ReturnSameValueOnOverflow) return this;

            // Perform the exception handling request.
            if (overflowMode == ChannelKind.ThrowOnOverflow) { ThrowHelper.ThrowIndexOutOfRange(null); }
            else if (overflowMode == ChannelKind.SwapToWorkingRange) (left, right) = (right, left);
        }

        // Return the new segment.
        return new StringSegment(_target, left, right);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringSegment Take(int start, int endlen) => new StringSegment(_target, Start + start, (uint)endlen);

    /// <summary>
    /// Trims the start and end of the offsets by the amounts specified and returns the result.
    /// </summary>
    /// <param name="range"></param>
    /// <param name="overflowMode"></param>
    /// <param name="forwardRangeLimits"></param>
    /// <exception cref="IndexOutOfRangeException"></exception>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringSegment SliceByRange(IntegerRange<int>? range, ChannelKind overflowMode = ChannelKind.ClampToOffsets, bool forwardRangeLimits = true)
    {
        // Copy off the input value to avoid resolve issues.
        if (range.HasValue)
        {
            if (!range.Value.HasEnd)
            {
                // Check the string is initialized.
                if (!IsEmpty)
                {
                    // Resolve the selection into a new substring, clamp it to the end of the string if passes
                    // the range.
                    if (range.Value.TryDecompose(Length, out var offset, out _, out var itemLength))
                        return Slice(offset, itemLength, overflowMode);
                }

                // Return the empty segment value.
                return Empty;
            }

            // Return the source object.
            return this;
        }

        // Null offset value, check what to return.
        return forwardRangeLimits ? Empty : this;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringSegment SliceClamped(int index, int endlen, ChannelKind overflowMode = ChannelKind.ClampToOffsets)
    {
        // Cache the length value to prevent extra math operations.
        int currentRangeLength = Length;

        // Perform range clamping if the string has been initialized
        if (!IsEmpty && currentRangeLength > index)
        {
            // Calculate the adjusted endlen value based on clamping after the adjustments.
            int clampLength = Math.Min(endlen, currentRangeLength - 1);
            int clampedLength = clampLength - index + 1;

            // Perform the slice operation.
            return Slice(index, clampedLength, overflowMode);
        }

        // Return the empty segment value.
        return Empty;
    }

    public bool EndsWith(string? value, StringComparison comparisonType = StringComparison.Ordinal)
    {
        if (!FitsString(value)) return false;
        return string.Compare(_target, End - value!.Length + 1, value, 0, value.Length, comparisonType) == 0;
    }

    public int IndexOfSpan(ReadOnlySpan<char> value, int startIndex = 0, int endlen = int.MaxValue, StringComparison comparisonType = StringComparison.Ordinal)
    {
        if (!FitsSpan(value) || value.Length > endlen || (End - (Start + startIndex) + 1) < value.Length) return -1;
        GetClampedRange(startIndex, endlen, out var fromIndex, out var clampedLength);

        // Compute index over the clamped slice
        int localIndex = SliceSpan(fromIndex, clampedLength).IndexOf(value, comparisonType);
        if (localIndex >= 0)
        {
            // Translate back to the original string coordinates
            return (localIndex + fromIndex) - Start;
        }

        return -1;
    }

    public int IndexOfChar(char value, int startIndex = 0, int endlen = int.MaxValue)
    {
        if (_target is null) return -1;
        if (endlen < 1 || (End - (Start + startIndex) + 1) < 1) return -1;

        GetClampedRange(startIndex, endlen, out var fromIndex, out var clampedLength);

        int localIndex = SliceSpan(fromIndex, clampedLength).IndexOf(value);
        if (localIndex >= 0)
        {
            return (localIndex + fromIndex) - Start;
        }

        return -1;
    }

    public int LastIndexOfString(string? value, int startIndex = 0, int endlen = int.MaxValue, StringComparison comparisonType = StringComparison.Ordinal)
    {
        if (!FitsString(value) || value!.Length > endlen || (End - (Start + startIndex) + 1) < value.Length) return -1;
        GetClampedRange(startIndex, endlen, out var fromIndex, out var clampedLength);

        int localIndex = SliceSpan(fromIndex, clampedLength).LastIndexOf(value.AsSpan(), comparisonType);
        if (localIndex >= 0)
        {
            return (localIndex + fromIndex) - Start;
        }

        return -1;
    }

    public int LastIndexOfChar(char value, int startIndex = 0, int endlen = int.MaxValue)
    {
        if (_target is null) return -1;
        if (endlen < 1 || (End - (Start + startIndex) + 1) < 1) return -1;

        GetClampedRange(startIndex, endlen, out var fromIndex, out var clampedLength);

        int localIndex = SliceSpan(fromIndex, clampedLength).LastIndexOf(value);
        if (localIndex >= 0)
        {
            return (localIndex + fromIndex) - Start;
        }

        return -1;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private bool FitsString(string? value) => !IsEmpty && value?.Length > 0 && value!.Length <= Length;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private bool FitsSpan(ReadOnlySpan<char> value) => !IsEmpty && value.Length > 0 && value.Length <= Length;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void GetClampedRange(int startIndex, int endlen, out int fromIndex, out int clampedLength)
    {
        if (IsNull)
        {
            fromIndex = -1;
            clampedLength = 0;
            return;
        }

        // Work in coordinates relative to original string
        fromIndex = Start + startIndex;
        if (fromIndex < 0) fromIndex = 0;

        var lastIndex = Math.Min(End, _target.Length - 1);
        var toIndex = lastIndex;
        if (endlen < int.MaxValue)
        {
            toIndex = fromIndex + endlen - 1;
            if (toIndex > lastIndex) toIndex = lastIndex;
        }

        clampedLength = toIndex - fromIndex + 1;
        if (clampedLength < 0) clampedLength = 0;
    }

    int IReadOnlyCollection<char>.Count => Length;
    public IEnumerator<char> GetEnumerator()
    {
        var enumerator = new Enumerator2(0);
        enumerator.Segment = this;
        return enumerator;
    }
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>
    /// Writes the start and end offsets of this segment.
    /// </summary>
    /// <param name="destination"></param>
    /// <param name="charsWritten"></param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    bool ISpanSearcher<int>.TryCopyTo(Span<int> destination, out int charsWritten)
    {
        charsWritten = 0;
        if (destination.Length < 2) return false;
        destination[0] = Start;
        destination[1] = End;
        charsWritten = 2;
        return true;
    }

    /// <summary>
    /// Fast internal enumerator for directly enumerating through the segment characters.
    /// </summary>
    private sealed class Enumerator2 : IEnumerator<char>
    {
        private int state;
        private char current;
        public StringSegment Segment;
        private int index;

        public Enumerator2(int state) => this.state = state;

        void IDisposable.Dispose() => state = -2;

        bool IEnumerator.MoveNext()
        {
            switch (state)
            {
            case 0:
                state = -1;
                if (Segment._target == null) return false;
                index = Segment.Start;
                break;

            case 1:
                state = -1;
                index++;
                break;

            default:
                return false;
            }

            if (index > Segment.End) return false;

            current = Segment._target![index];
            state = 1;
            return true;
        }

        char IEnumerator<char>.Current => current;
        void IEnumerator.Reset() => throw new NotSupportedException();
        object IEnumerator.Current => current;
    }
}
