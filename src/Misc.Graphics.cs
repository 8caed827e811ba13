/*
 * Provides GDI+ image helpers. Inverting and resizing both follow the same path: create a target
 * bitmap through ImageOptions and BitmapCanvas, draw the source into it with a Graphics from
 * GraphicsSettings, then flush the graphics and release the canvas in finally blocks. A cached
 * ImageAttributes holds the inversion colour matrix. Small helpers convert between Color and
 * vector or RGB values.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Numerics;
using System.Runtime.CompilerServices;

public static class ImageEffects
{
    /// <summary>
    /// Built on first use of InversionAttributes and then shared by every inversion.
    /// </summary>
    private static ImageAttributes? SetOpacity;

    /// <summary>
    /// Returns a new 32bpp ARGB bitmap with inverted colours, which the caller owns. Null input
    /// returns null, and the original image comes back when the canvas reports no usable bitmap.
    /// </summary>
    public static Image? InvertImage(Image? bitmap, ImageOptions format = default, GraphicsSettings drawingArguments = default, Padding2 mode = Padding2.Align | Padding2.ResolutionFromSource | Padding2.CreateOnlySpecifiedFormat)
    {
        if (bitmap == null)
        {
            return bitmap;
        }

        BitmapCanvas bitmapCanvas = format.CreateCanvasFromImage(bitmap, mode, PixelFormat.Format32bppArgb);
        try
        {
            if (!bitmapCanvas.TryGetBitmap(out Bitmap? bitmap2))
            {
                return bitmap;
            }

            GraphicsScope graphicsScope = drawingArguments.CreateGraphics(bitmap2!, out Graphics graphics);
            try
            {
                graphics.DrawImage(bitmap, GetImageBounds(bitmap, 0, 0), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, InversionAttributes);
                return bitmap2;
            }
            finally
            {
                // The graphics are flushed and disposed before the outer finally releases the
                // canvas.
                graphicsScope.FlushAndDispose();
            }
        }
        finally
        {
            bitmapCanvas.Release();
        }
    }

    public static ImageAttributes InversionAttributes => SetOpacity ?? (SetOpacity = SetupOpacityTransform());

    private static ImageAttributes SetupOpacityTransform()
    {
        ImageAttributes imageAttributes = new ImageAttributes();
        // Maps each of R, G and B to 1 − value and leaves alpha unchanged. For example, a red
        // channel of 0.25 becomes −0.25 + 1 = 0.75.
        ColorMatrix matrix = new ColorMatrix(new float[][]
        {
            new float[] { -1f, 0f, 0f, 0f, 0f },
            new float[] { 0f, -1f, 0f, 0f, 0f },
            new float[] { 0f, 0f, -1f, 0f, 0f },
            new float[] { 0f, 0f, 0f, 1f, 0f },
            new float[] { 1f, 1f, 1f, 0f, 1f }
        });
        imageAttributes.SetColorMatrix(matrix);
        return imageAttributes;
    }

    /// <summary>
    /// Draws the source into a new bitmap of the adjusted size. When the canvas is unusable it
    /// returns the source cast to Bitmap, which is null for other Image types.
    /// </summary>
    public static Bitmap? ResizeImage(Image? bitmap, int w, int h, GraphicsSettings drawingArguments = default, ImageOptions format = default, Padding2 mode = Padding2.Align | Padding2.ResolutionFromSource | Padding2.CreateOnlySpecifiedFormat)
    {
        if (bitmap == null)
        {
            return null;
        }

        Size size2 = DrawingConversions.AdjustSize(bitmap.Size, MathHelper.Constrain(bitmap.Width, 1, w), MathHelper.Constrain(bitmap.Height, 1, h), 1, 1);
        BitmapCanvas bitmapCanvas = format.CreateCanvas(size2.Width, size2.Height, bitmap, mode, PixelFormat.Format32bppArgb);
        try
        {
            if (!bitmapCanvas.TryGetBitmap(out Bitmap? bitmap2))
            {
                return bitmap as Bitmap;
            }

            // These defaults fill only the settings the caller left unset.
            drawingArguments.BackgroundColor ??= Color.Transparent;
            drawingArguments.InterpolationMode ??= InterpolationMode.Bilinear;
            drawingArguments.SmoothingMode ??= SmoothingMode.None;
            drawingArguments.PixelOffsetMode ??= PixelOffsetMode.Half;
            drawingArguments.CompositingQuality ??= CompositingQuality.HighQuality;
            GraphicsScope graphicsScope = drawingArguments.CreateGraphics(bitmap2!, out Graphics graphics);
            try
            {
                // The whole source rectangle is scaled into the full target rectangle.
                graphics.DrawImage(bitmap, DrawingConversions.ToRectangleAt(size2, 0, 0), GetImageBounds(bitmap, 0, 0), GraphicsUnit.Pixel);
                return bitmap2;
            }
            finally
            {
                graphicsScope.FlushAndDispose();
            }
        }
        finally
        {
            bitmapCanvas.Release();
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Rectangle GetImageBounds(Image? image, int x = 0, int y = 0)
    {
        if (image != null)
        {
            return new Rectangle(x, y, image.Width, image.Height);
        }

        return Rectangle.Empty;
    }

    public static LockedBitmap<T0, T1> LockBitmap<T0, T1>(Bitmap img, Rectangle? rectangle = null, ImageLockMode lockMode = ImageLockMode.ReadWrite, bool releaseOnException = false) where T0 : unmanaged, IPixel<T0, T1> where T1 : unmanaged, INumber<T1>, IMinMaxValue<T1>
    {
        return new LockedBitmap<T0, T1>(img, rectangle, lockMode, releaseOnException);
    }
}
public static class ColorConversion
{
    /// <summary>
    /// Components are expected in 0..1; each is scaled by 255 and truncated, so 0.5 gives 127. No
    /// clamping is done.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Color ToColor<T0>(T0 value, float alpha = 1f) where T0 : IPoint3D
    {
        return Color.FromArgb((byte)(alpha * 255f), (byte)(value.X * 255f), (byte)(value.Y * 255f), (byte)(value.Z * 255f));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbColor ToColorValue(Color c)
    {
        return new RgbColor(c.R, c.G, c.B);
    }
}
