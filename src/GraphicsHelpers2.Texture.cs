using System.Drawing;

public static partial class GraphicsHelpers2
{
    private static Bitmap? textureBitmap;
}
