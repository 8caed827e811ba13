/// <summary>An image the clipboard can take or give: its size and its pixels.</summary>
public interface IClipboardImage
{
    int Width { get; }

    int Height { get; }

    bool CopyPixelsTo<TPixel>(System.Span<TPixel> target) where TPixel : unmanaged;
}
