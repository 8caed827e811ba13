/// <summary>
/// A pixel format code, laid out as System.Drawing.Imaging.PixelFormat: the bits per pixel in bits 8–15 (e.g.
/// 137224 for 24-bit RGB).
/// </summary>
public enum RenderFlags
{
}
