/*
 * FloatPair<T> is an immutable value that holds two floating-point components of the same type T,
 * First and Second. Most of its comparison, equality, arithmetic and formatting work is forwarded
 * to static helpers on IIntervalOps<T> and IIntervalFactory, which receive either the whole pair
 * or its two components. Equality and ordering are defined against another FloatPair, a SortedPair
 * and a single scalar T. Conversion methods move the two components to and from value tuples,
 * System.Tuple, SortedPair, NumberPair and spans. The four text-parsing entry points all make the
 * same call into ColorParser.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;

[System.Text.Json.Serialization.JsonConverterAttribute(typeof(JsonConverterFactoryImpl))]
public partial struct FloatPair<T> : ILengthed<T, T>, IInterval<T>, IUniformPair<T>, IValuePair<T, T>, ITuple, IBoundsPair<T, T>, IColorChannels<T>, IBounded2, ISpanSearcher<T>, IHasStart<T>, IStartable<T>, IEnd<T>, Checkable, IIntervalFactory<FloatPair<T>, T>, IIntervalOps<T>, IOrderable<FloatPair<T>>, IComparable<FloatPair<T>>, IEquatable<FloatPair<T>>, IFactory<T, FloatPair<T>>, INamedTuple<FloatPair<T>, T>, IAddOps<FloatPair<T>, T>, IParser<FloatPair<T>, T>, IItemPair<FloatPair<T>, T, T>, IFactory<(T, T), FloatPair<T>>, IFactory2<(T, T), FloatPair<T>>, IDefaultProvider<FloatPair<T>>, IEqualityOperators<FloatPair<T>, FloatPair<T>, bool>, IComparisonOperators<FloatPair<T>, FloatPair<T>, bool>, IAdditionOperators<FloatPair<T>, T, FloatPair<T>>, ISubtractionOperators<FloatPair<T>, T, FloatPair<T>>, IMultiplyOperators<FloatPair<T>, T, FloatPair<T>>, IDivisionOperators<FloatPair<T>, T, FloatPair<T>>, IOrderable<SortedPair<T>>, IComparable<SortedPair<T>>, IEquatable<SortedPair<T>>, IOrderable<T>, IComparable<T>, IEquatable<T>, IEqualityOperators<FloatPair<T>, T, bool>, IComparisonOperators<FloatPair<T>, T, bool>, IFormattable, IColorAdd<FloatPair<T>, T>, IParsable<FloatPair<T>>, ISpanParsable<FloatPair<T>>
    where T : struct, IFloatingPoint<T>, IMinMaxValue<T>
{
    /// <summary>
    /// Because the field is readonly, it can only be set during construction, so a pair never
    /// changes after it is created.
    /// </summary>
    private readonly T first;
    private readonly T second;

    /// <summary>
    /// GetZero returns this cached static field as it stands; any initialisation has to happen
    /// before the first read.
    /// </summary>
    private static readonly FloatPair<T> zero;
    private static readonly FloatPair<T> one;

    /// <inheritdoc cref="ITuple.this" />
    object? ITuple.this[int c] => c switch
    {
        0 => this.First,
        1 => this.Second,
        _ => null,
    };

    public static FloatPair<T> GetZero() => FloatPair<T>.zero;

    public static FloatPair<T> One => FloatPair<T>.one;

    /// <summary>Creates a new <see cref="FloatPair{T}" /> object from its individual elements.</summary>
    /// <param name="x">The pair's first component.</param>
    /// <param name="y">The pair's second component.</param>
    /// <returns>A new <see cref="FloatPair{T}" /> with its components set to <paramref name="x" /> and <paramref name="y" />, respectively.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static FloatPair<T> Create4(T x, T y)
    {
        // This is a thin wrapper over the constructor, and it passes x and y through in the same
        // order.
        return new FloatPair<T>(x, y);
    }

    /// <summary>
    /// The explicit IItemPair implementation builds the pair exactly as Create4 does, so code that
    /// is generic over IItemPair gets the same result.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static FloatPair<T> IItemPair<FloatPair<T>, T, T>.Create(T x, T y) => new FloatPair<T>(x, y);

    /// <inheritdoc cref="IFormattable.ToString(string, IFormatProvider)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override string ToString() => IIntervalOps<T>.FormatPair<FloatPair<T>>(this, null, ", ", false, "[", "]");

    /// <inheritdoc cref="IFormattable.ToString(string, IFormatProvider)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public string ToString(string? format, IFormatProvider? formatProvider)
    {
        // The separator and brackets here match the parameterless ToString, so formatted and
        // unformatted output share one layout; keep the two in step when changing either.
        return IIntervalOps<T>.FormatRange<T>(this.First, this.Second, format, null, ", ", formatProvider, false, "[", "]");
    }

    public bool IsFinite { get; }

    /// <inheritdoc cref="IComparable{T}.CompareTo(T)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(FloatPair<T> value) => IIntervalOps<T>.IntervalCompare<FloatPair<T>, FloatPair<T>>(this, value);

    /// <inheritdoc cref="IComparable{T}.CompareTo(T)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(SortedPair<T> value) => IIntervalOps<T>.IntervalCompare<FloatPair<T>, SortedPair<T>>(this, value);

    /// <inheritdoc cref="IEquatable{T}.Equals(T)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(FloatPair<T> other)
        => IIntervalOps<T>.IntervalEquals<FloatPair<T>, FloatPair<T>>(this, other);

    /// <inheritdoc cref="IEquatable{T}.Equals(T)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(SortedPair<T> other)
        => IIntervalOps<T>.IntervalEquals<FloatPair<T>, SortedPair<T>>(this, other);

    /// <inheritdoc cref="object.Equals(object)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? other)
    {
        // A boxed FloatPair takes this fast path first. If it does not match, the code falls
        // through to the IInterval<T> test below, because FloatPair itself implements
        // IInterval<T>.
        if ((other is FloatPair<T> otherPair) && IIntervalOps<T>.IntervalEquals<FloatPair<T>, FloatPair<T>>(this, otherPair))
        {
            return true;
        }

        // Any other IInterval<T> implementation, such as a different pair type, is compared
        // through the interface overload of IntervalEquals. Null and unrelated types fail both
        // pattern tests and return false.
        return (other is IInterval<T> other2) && IIntervalOps<T>.IntervalEquals<FloatPair<T>, IInterval<T>>(this, other2);
    }

    /// <inheritdoc cref="object.GetHashCode()" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode() => System.HashCode.Combine(
        this.First,
        this.Second
    );

    /// <inheritdoc cref="IEqualityOperators{TSelf, TOther, TResult}.op_Equality(TSelf, TOther)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(FloatPair<T> left, FloatPair<T> right)
    {
        // Operator == and Equals(FloatPair<T>) call the same helper with the same arguments, so
        // they cannot disagree.
        return IIntervalOps<T>.IntervalEquals<FloatPair<T>, FloatPair<T>>(left, right);
    }

    /// <inheritdoc cref="IEqualityOperators{TSelf, TOther, TResult}.op_Inequality(TSelf, TOther)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(FloatPair<T> left, FloatPair<T> right)
    {
        // This operator is the exact negation of the == helper call, so != is true exactly when ==
        // is false.
        return !IIntervalOps<T>.IntervalEquals<FloatPair<T>, FloatPair<T>>(left, right);
    }

    /// <inheritdoc cref="IComparisonOperators{TSelf, TOther, TResult}.op_LessThan(TSelf, TOther)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <(FloatPair<T> left, FloatPair<T> right)
    {
        // Less-than between two pairs is decided by EndsBefore rather than by CompareTo, so its
        // result comes from a different helper than sorting does.
        return IIntervalOps<T>.EndsBefore<FloatPair<T>, FloatPair<T>>(left, right);
    }

    /// <inheritdoc cref="IComparisonOperators{TSelf, TOther, TResult}.op_GreaterThan(TSelf, TOther)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >(FloatPair<T> left, FloatPair<T> right)
    {
        // Greater-than uses StartsAfter, a separate helper from the one behind less-than, so a > b
        // is not computed as b < a.
        return IIntervalOps<T>.StartsAfter<FloatPair<T>, FloatPair<T>>(left, right);
    }

    /// <inheritdoc cref="IAdditionOperators{TSelf, TOther, TResult}.op_Addition(TSelf, TOther)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static FloatPair<T> Add(FloatPair<T> left, FloatPair<T> right)
    {
        // Both pairs are unpacked into four loose components, and the helper builds the result
        // pair from them.
        return IIntervalFactory<FloatPair<T>, T>.AddComponents<T>(
            left.First,
            left.Second,
            right.First,
            right.Second
        );
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static MaybeValue<FloatPair<T>> Interval(FloatPair<T> left, FloatPair<T> right)
    {
        // The result is wrapped in MaybeValue, so callers must check whether a value is present
        // before they use it.
        return IIntervalFactory<FloatPair<T>, T>.CreateInterval<T>(
            left.First,
            left.Second,
            right.First,
            right.Second
        );
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static (FloatPair<T>, FloatPair<T>) OrderPair(FloatPair<T> left, FloatPair<T> right)
    {
        // This returns both pairs as a tuple, built by the factory helper from the same four
        // components.
        return IIntervalFactory<FloatPair<T>, T>.OrderComponents<T>(
            left.First,
            left.Second,
            right.First,
            right.Second
        );
    }

    /// <inheritdoc cref="IEquatable{T}.Equals(T)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(T other)
    {
        // Equality with a single scalar is forwarded with the whole pair rather than its separate
        // components.
        return IIntervalOps<T>.IsPointAt<FloatPair<T>>(
            this,
            other
        );
    }

    /// <inheritdoc cref="IComparable{T}.CompareTo(T)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(T value)
    {
        // Comparison against a scalar is forwarded in the same way, with the whole pair and the
        // scalar value.
        return IIntervalOps<T>.CompareToValue<FloatPair<T>>(
            this,
            value
        );
    }

    /// <inheritdoc cref="IEqualityOperators{TSelf, TOther, TResult}.op_Equality(TSelf, TOther)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(FloatPair<T> left, T right)
    {
        // Each scalar operator from here to >= passes First, Second and the scalar, in that order,
        // to its own IIntervalOps helper.
        return IIntervalOps<T>.EqualsScalar<T>(
            left.First,
            left.Second,
            right
        );
    }

    /// <inheritdoc cref="IEqualityOperators{TSelf, TOther, TResult}.op_Inequality(TSelf, TOther)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(FloatPair<T> left, T right)
    {
        // Inequality with a scalar has its own helper, NotEqualsScalar, rather than negating
        // EqualsScalar, so the two are kept consistent only by those helpers.
        return IIntervalOps<T>.NotEqualsScalar<T>(
            left.First,
            left.Second,
            right
        );
    }

    /// <inheritdoc cref="IComparisonOperators{TSelf, TOther, TResult}.op_LessThan(TSelf, TOther)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <(FloatPair<T> left, T right)
    {
        // Less-than against a scalar goes through LessThanScalar with the two components and the
        // scalar value.
        return IIntervalOps<T>.LessThanScalar<T>(
            left.First,
            left.Second,
            right
        );
    }

    /// <inheritdoc cref="IComparisonOperators{TSelf, TOther, TResult}.op_GreaterThan(TSelf, TOther)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >(FloatPair<T> left, T right)
    {
        // Greater-than against a scalar goes through GreaterThanScalar with the same three
        // arguments.
        return IIntervalOps<T>.GreaterThanScalar<T>(
            left.First,
            left.Second,
            right
        );
    }

    /// <inheritdoc cref="IComparisonOperators{TSelf, TOther, TResult}.op_LessThanOrEqual(TSelf, TOther)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <=(FloatPair<T> left, T right)
    {
        // Less-than-or-equal against a scalar uses a separate helper, LessThanOrEqualScalar, and
        // is not built from < and ==.
        return IIntervalOps<T>.LessThanOrEqualScalar<T>(
            left.First,
            left.Second,
            right
        );
    }

    /// <inheritdoc cref="IComparisonOperators{TSelf, TOther, TResult}.op_GreaterThanOrEqual(TSelf, TOther)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >=(FloatPair<T> value, T scalar)
    {
        // Here the parameters are named value and scalar, but the argument order matches the other
        // scalar operators.
        return IIntervalOps<T>.GreaterThanOrEqualScalar<T>(
            value.First,
            value.Second,
            scalar
        );
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static (T x, T y) ToValueTuple(FloatPair<T> value)
    {
        // The tuple elements are named x and y and hold First and Second respectively.
        return new(
            value.First,
            value.Second
        );
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static FloatPair<T> FromValueTuple((T x, T y) values)
    {
        // Element x becomes First and element y becomes Second, so a round trip through
        // ToValueTuple returns the same components.
        return new FloatPair<T>(
            values.x,
            values.y
        );
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static FloatPair<T> FromScalar(T value)
    {
        // The scalar is copied into both components, for example FromScalar(2.5) gives First = 2.5
        // and Second = 2.5.
        return new FloatPair<T>(
            value,
            value
        );
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Tuple<T, T> ToTuple(FloatPair<T> value)
    {
        // System.Tuple is a class, so every call allocates a new object on the heap, unlike
        // ToValueTuple.
        return new(
            value.First,
            value.Second
        );
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static FloatPair<T> FromTuple(Tuple<T, T> value)
    {
        // A null Tuple throws a NullReferenceException here when Item1 is read.
        return new FloatPair<T>(
            value.Item1,
            value.Item2
        );
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static FloatPair<T> FromPair(SortedPair<T> value)
    {
        // The components are taken as Min then Max, so First receives the SortedPair's smaller
        // bound.
        return new(
            value.Min,
            value.Max
        );
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SortedPair<T> ToPair(FloatPair<T> value)
    {
        // First and Second are handed to the SortedPair constructor in that order.
        return new(
            value.First,
            value.Second
        );
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static FloatPair<T> FromPoint(NumberPair<T> point)
    {
        // The point's First and Second map directly onto the pair's First and Second.
        return new(
            point.First,
            point.Second
        );
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static NumberPair<T> ToPoint(FloatPair<T> value)
    {
        // The reverse of FromPoint, passing the components in the same order.
        return new(
            value.First,
            value.Second
        );
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool TryFromSpan(ReadOnlySpan<T> values, out FloatPair<T> result)
    {
        // The out value is set to default first, so it is defined even when the method returns
        // false.
        result = default;

        // Spans with fewer than two elements are rejected; longer spans are accepted and anything
        // after index 1 is ignored, for example {1, 2, 3} gives First = 1 and Second = 2.
        if (values.Length < 2)
        {
            return false;
        }

        result = new(
            values[0],
            values[1]
        );
        return true;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryWrite(Span<T> destination, out int tupleLength)
    {
        // The length is reset to 0 so a failed write reports that nothing was written.
        tupleLength = 0;

        // A destination shorter than two elements is left untouched and the method returns false.
        if (destination.Length < 2)
        {
            return false;
        }

        destination[0] = this.First;
        destination[1] = this.Second;
        // The reported length is always 2 on success, which matches ITuple.Length.
        tupleLength = 2;
        return true;
    }

    /// <inheritdoc cref="IParsable{TSelf}.Parse(string, IFormatProvider?)" />
    public static FloatPair<T> Parse(string value, IFormatProvider? provider = null)
    {
        // AsSpan turns a null string into an empty span, so a null input reaches the parser
        // instead of throwing here.
        if (!ColorParser.TryParse<FloatPair<T>, T>(
            System.MemoryExtensions.AsSpan(value),
            out FloatPair<T> result,
            ",",
            provider,
            default(ReadOnlySpan<char>),
            default(ReadOnlySpan<char>),
            default(ReadOnlySpan<char>),
            default(T)
        ))
        {
            // When parsing fails, this overload returns the default pair and does not report the
            // failure.
            return default(FloatPair<T>);
        }

        return result;
    }

    /// <inheritdoc cref="IParsable{TSelf}.TryParse(string?, IFormatProvider?, out TSelf)" />
    public static bool TryParse(string? value, IFormatProvider? provider, out FloatPair<T> result)
    {
        // All four parse methods pass the same comma string, provider and default arguments, so
        // they accept the same text; change them together.
        return ColorParser.TryParse<FloatPair<T>, T>(
            System.MemoryExtensions.AsSpan(value),
            out result,
            ",",
            provider,
            default(ReadOnlySpan<char>),
            default(ReadOnlySpan<char>),
            default(ReadOnlySpan<char>),
            default(T)
        );
    }

    /// <inheritdoc cref="ISpanParsable{TSelf}.Parse(ReadOnlySpan{char}, IFormatProvider?)" />
    public static FloatPair<T> Parse(ReadOnlySpan<char> value, IFormatProvider? provider = null)
    {
        // The span overload makes the same parser call as the string overload, just without
        // converting the input first.
        if (!ColorParser.TryParse<FloatPair<T>, T>(
            value,
            out FloatPair<T> result,
            ",",
            provider,
            default(ReadOnlySpan<char>),
            default(ReadOnlySpan<char>),
            default(ReadOnlySpan<char>),
            default(T)
        ))
        {
            // As with the string overload, a failed parse here produces the default pair.
            return default(FloatPair<T>);
        }

        return result;
    }

    /// <inheritdoc cref="ISpanParsable{TSelf}.TryParse(ReadOnlySpan{char}, IFormatProvider?, out TSelf)" />
    public static bool TryParse(ReadOnlySpan<char> value, IFormatProvider? provider, out FloatPair<T> result)
    {
        // Only the input differs from the other three entry points, and the parser's boolean
        // result is returned directly.
        return ColorParser.TryParse<FloatPair<T>, T>(
            value,
            out result,
            ",",
            provider,
            default(ReadOnlySpan<char>),
            default(ReadOnlySpan<char>),
            default(ReadOnlySpan<char>),
            default(T)
        );
    }
}
