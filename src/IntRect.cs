/*
 * Integer rectangle stored as left, top, right and bottom edges in a packed sequential layout,
 * with width and height derived from the edges and conversions to Rectangle and to an
 * x-y-width-height form.
 */
using System.Drawing;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public partial struct IntRect : IRectangleBase<int>, IOffsettable<int>, IExtents<int>, IBounds<int>, IBoundsPair2<int>, IExtentPair<int>
{
    public IntRect(int left, int top, int right, int bottom)
    {
        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
    }

    public int Left => left;

    public int Top => top;

    public int Bottom => bottom;

    public int Height => bottom - top;

    /// <summary>
    /// Both extents are edge differences and go negative when the edges are reversed, e.g. left 10
    /// and right 4 give width -6.
    /// </summary>
    public int Width => right - left;

    int IBoundsPair2<int>.Primary => Left;

    int IBoundsPair2<int>.Secondary => Top;

    int IExtentPair<int>.Lead => Width;

    int IExtentPair<int>.Trail => Height;

    /// <summary>
    /// Width and Height derive from the edges compared in Equals, so equal rectangles always hash
    /// equally.
    /// </summary>
    public override int GetHashCode() =>
        left ^ (top << 13 | top >> 19) ^ (Width << 26 | Width >> 6) ^ (Height << 7 | Height >> 25);

    public static Rectangle ToRectangle(IntRect rect) => Rectangle.FromLTRB(rect.left, rect.top, rect.right, rect.bottom);

    public static IntRect FromRectangle(Rectangle rect) => new IntRect(rect.Left, rect.Top, rect.Right, rect.Bottom);

    public static RectangleValue<int> ToXywh(IntRect rect) => new RectangleValue<int>(rect.left, rect.top, rect.Width, rect.Height);

    /// <summary>
    /// Example: X 10, Y 20, width 30, height 40 becomes left 10, top 20, right 40, bottom 60.
    /// </summary>
    public static IntRect FromXywh(RectangleValue<int> rect) => new IntRect(rect.X, rect.Y, rect.X + rect.Width, rect.Y + rect.Height);

    public bool Equals(IntRect other) =>
        left == other.left && top == other.top && right == other.right && bottom == other.bottom;

    public override bool Equals(object? obj) => obj is IntRect other && Equals(other);

    public static bool AreEqual(IntRect left, IntRect right) => left.Equals(right);

    public static bool AreNotEqual(IntRect left, IntRect right) => !left.Equals(right);
}
