using System.Drawing;

// The rest of DrawingConversions (src/DrawingConversions.cs): between the System.Drawing types and the generic ones.
public static partial class DrawingConversions
{
    public static RectangleValue<int> ToGenericRectangle(Rectangle rectangle) => new(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);

    public static GenericPoint<int> ToGenericPoint(Point point) => new(point.X, point.Y);

    public static Point ToDrawingPoint(GenericPoint<int> point) => new(point.X, point.Y);
}
