using System.Drawing;

/// <summary>Conversions and arithmetic on the System.Drawing geometry types (only the members the controls use).</summary>
public static class DrawingConversions
{
    /// <summary>The number of pixels of the rectangle (0 for an empty or inverted one).</summary>
    public static long GetArea(Rectangle rectangle) => rectangle.Width <= 0 || rectangle.Height <= 0 ? 0 : (long)rectangle.Width * rectangle.Height;

    /// <summary>The part two rectangles share (empty when they do not meet).</summary>
    public static Rectangle IntersectRectangles(Rectangle first, Rectangle second) => Rectangle.Intersect(first, second);

    public static RectangleF ToRectangleF(Rectangle rectangle) => rectangle;
}
