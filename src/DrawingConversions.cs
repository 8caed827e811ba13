using System;
using System.Drawing;

/// <summary>Conversions between the System.Drawing size and rectangle types.</summary>
public static partial class DrawingConversions
{
    public static SizeF ToSizeF(Size size) => new SizeF(size.Width, size.Height);

    public static Rectangle ToRectangleAt(Size size, int x, int y) => new Rectangle(x, y, size.Width, size.Height);

    /// <summary>Whether a bitmap of the size can be made (both sides positive); a stretched image needs the same.</summary>
    public static bool ValidateSize(Size size, bool stretch) => size.Width > 0 && size.Height > 0;

    /// <summary>
    /// Scales <paramref name="size"/> to fit in <paramref name="maxWidth"/> × <paramref name="maxHeight"/>
    /// keeping its aspect ratio, and no smaller than <paramref name="minWidth"/> × <paramref name="minHeight"/>.
    /// </summary>
    public static Size AdjustSize(Size size, int maxWidth, int maxHeight, int minWidth, int minHeight)
    {
        if (size.Width <= 0 || size.Height <= 0)
            return new Size(Math.Max(minWidth, maxWidth), Math.Max(minHeight, maxHeight));
        double scale = Math.Min((double)maxWidth / size.Width, (double)maxHeight / size.Height);
        return new Size(Math.Max(minWidth, (int)Math.Round(size.Width * scale)), Math.Max(minHeight, (int)Math.Round(size.Height * scale)));
    }
    /// <summary>The number of pixels of the rectangle (0 for an empty or inverted one).</summary>
    public static long GetArea(Rectangle rectangle) => rectangle.Width <= 0 || rectangle.Height <= 0 ? 0 : (long)rectangle.Width * rectangle.Height;

    /// <summary>The part two rectangles share (empty when they do not meet).</summary>
    public static Rectangle IntersectRectangles(Rectangle first, Rectangle second) => Rectangle.Intersect(first, second);

    public static RectangleF ToRectangleF(Rectangle rectangle) => rectangle;
}
