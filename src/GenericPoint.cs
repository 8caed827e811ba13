using System.Drawing;
using System.Numerics;
using System.Runtime.CompilerServices;

/// <summary>A point of <typeparamref name="T"/> coordinates; <see cref="None"/> is the point that is not set.</summary>
public readonly struct GenericPoint<T>
    where T : struct, INumber<T>
{
    private readonly bool isSet;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public GenericPoint(T x, T y)
    {
        X = x;
        Y = y;
        isSet = true;
    }

    public T X { get; }

    public T Y { get; }

    /// <summary>Whether the point holds no coordinates (true for <see cref="None"/>).</summary>
    public bool IsTupleForm => !isSet;

    public static GenericPoint<T> None() => default;

    public static GenericPoint<T> Origin() => new(T.Zero, T.Zero);

    public static Point ToPoint(GenericPoint<int> point) => new(point.X, point.Y);

    /// <summary>Adds two points.</summary>
    public static GenericPoint<T> Add(GenericPoint<T> left, GenericPoint<T> right) => new(left.X + right.X, left.Y + right.Y);

    /// <summary>Subtracts a point from another.</summary>
    public static GenericPoint<T> Subtract(GenericPoint<T> left, GenericPoint<T> right) => new(left.X - right.X, left.Y - right.Y);

    /// <summary>Moves the point by the given offsets.</summary>
    public GenericPoint<T> Offset(T dx, T dy) => new(X + dx, Y + dy);
}
