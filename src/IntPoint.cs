/*
 * Integer point with conversions to System.Drawing.Point and GenericPoint<int>, field-wise
 * equality and a hash that mixes x with a shifted y.
 */
using System.Drawing;

public partial struct IntPoint : IBoundsPair2<int>, IExtents<int>
{
    public IntPoint(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    int IBoundsPair2<int>.Primary => x;

    int IBoundsPair2<int>.Secondary => y;

    public static Point ToPoint(IntPoint point) => new Point(point.x, point.y);

    public static IntPoint FromPoint(Point point) => new IntPoint(point.X, point.Y);

    public static GenericPoint<int> ToPair(IntPoint point) => new GenericPoint<int>(point.x, point.y);

    public static IntPoint FromPair(GenericPoint<int> point) => new IntPoint(point.X, point.Y);

    public bool Equals(IntPoint other) => x == other.x && y == other.y;

    public override bool Equals(object? obj) => obj is IntPoint other && Equals(other);

    /// <summary>
    /// Example: x 1, y 1 gives 1 ^ (8192 | 0) = 8193; for negative y the right shift fills with
    /// sign bits, so this is not a pure rotation.
    /// </summary>
    public override int GetHashCode() => x ^ (y << 13 | y >> 19);

    public static bool AreEqual(IntPoint left, IntPoint right) => left.Equals(right);

    public static bool AreNotEqual(IntPoint left, IntPoint right) => !left.Equals(right);
}
