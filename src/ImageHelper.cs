using System.Diagnostics.CodeAnalysis;
using System.Drawing;

public static class ImageHelper
{
    /// <summary>The bitmap a clipboard image holds (an image that isn't a bitmap is drawn into one); false when it holds none.</summary>
    public static bool TryGetBitmap(IClipboardImage? image, [NotNullWhen(true)] out Bitmap? bitmap)
    {
        bitmap = image switch
        {
            IKeyed<Bitmap> holder => holder.Value,
            IKeyed<Image> { Value: Bitmap held } => held,
            IKeyed<Image> { Value: { } other } => new Bitmap(other),
            _ => null,
        };
        return bitmap is not null;
    }
}
