using System;
using System.Drawing;

/// <summary>An image put on or taken from the clipboard as it is.</summary>
public sealed class ImageHolder<T> : IClipboardImage, IKeyed<T> where T : Image
{
    public ImageHolder(T value) => Value = value;

    public T Value { get; }

    public int Width => Value.Width;

    public int Height => Value.Height;

    /// <summary>Copies the image's pixels, row after row, as 32-bit ARGB; false when the pixel type isn't 32 bits or the target is too small.</summary>
    public bool CopyPixelsTo<TPixel>(Span<TPixel> target) where TPixel : unmanaged
    {
        using var bitmap = new Bitmap(Value);
        using var locked = new LockedBitmap<PixelTag, byte>(bitmap, null, System.Drawing.Imaging.ImageLockMode.ReadOnly);
        return locked.CopyPixelsTo(target);
    }
}
