global using NativeMethods = GdiNative;
using System.Runtime.InteropServices;

/// <summary>The gdi32 calls of the program (also reached as NativeMethods).</summary>
public static class GdiNative
{
    [DllImport("gdi32.dll")]
    public static extern bool BitBlt(nint hdcDest, int xDest, int yDest, int width, int height, nint hdcSrc, int xSrc, int ySrc, RasterOperation rop);

    [DllImport("gdi32.dll")]
    public static extern bool StretchBlt(nint hdcDest, int xDest, int yDest, int wDest, int hDest, nint hdcSrc, int xSrc, int ySrc, int wSrc, int hSrc, RasterOperation rop);

    [DllImport("gdi32.dll")]
    public static extern uint GetPixel(nint hdc, int x, int y);

    [DllImport("gdi32.dll")]
    public static extern nint CreateCompatibleDC(nint hdc);

    [DllImport("gdi32.dll")]
    public static extern nint CreateCompatibleBitmap(nint hdc, int width, int height);

    [DllImport("gdi32.dll")]
    public static extern nint CreateDIBSection(nint hdc, in StructSize bitmapInfo, uint usage, nint bits, nint section, uint offset);

    [DllImport("gdi32.dll")]
    public static extern nint SelectObject(nint hdc, nint obj);

    [DllImport("gdi32.dll")]
    public static extern bool DeleteObject(nint obj);

    [DllImport("gdi32.dll")]
    public static extern bool DeleteDC(nint hdc);
}
