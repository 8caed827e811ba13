using System.Numerics;

// A point, the sibling of SizeValue<T> and RectangleValue<T>.
public readonly record struct GenericPoint<T>(T X, T Y) where T : struct, INumber<T>
{
    public static GenericPoint<T> Origin() => new(T.Zero, T.Zero);
}
