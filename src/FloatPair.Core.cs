using System.Runtime.CompilerServices;

// The rest of FloatPair<T>: its constructor, interval ends, length and arithmetic with a scalar.
public partial struct FloatPair<T>
{
    static FloatPair()
    {
        one = new FloatPair<T>(T.One, T.One);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public FloatPair(T first, T second)
    {
        this.first = first;
        this.second = second;
        IsFinite = T.IsFinite(first) && T.IsFinite(second);
    }

    T IHasStart<T>.Start => first;

    T IEnd<T>.End => second;

    /// <summary>The distance from the first to the second component.</summary>
    public T Length => second - first;

    bool Checkable.IsEmpty => first == second;

    static FloatPair<T> IDefaultProvider<FloatPair<T>>.Default => zero;

    static FloatPair<T> IIntervalFactory<FloatPair<T>, T>.Create3(T start, T end) => new(start, end);

    static (T, T) IFactory2<(T, T), FloatPair<T>>.Create(FloatPair<T> value) => ToValueTuple(value);

    public static bool operator <=(FloatPair<T> left, FloatPair<T> right) => left < right || left == right;

    public static bool operator >=(FloatPair<T> left, FloatPair<T> right) => left > right || left == right;

    public static FloatPair<T> operator +(FloatPair<T> left, T right) => new(left.first + right, left.second + right);

    public static FloatPair<T> operator -(FloatPair<T> left, T right) => new(left.first - right, left.second - right);

    public static FloatPair<T> operator *(FloatPair<T> left, T right) => new(left.first * right, left.second * right);

    public static FloatPair<T> operator /(FloatPair<T> left, T right) => new(left.first / right, left.second / right);
}
