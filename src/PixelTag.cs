using System.Drawing.Imaging;
using System.Runtime.InteropServices;

/// <summary>A 32-bit ARGB pixel as a bitmap of <see cref="System.Drawing.Imaging.PixelFormat.Format32bppArgb"/> holds it in memory (blue, green, red, alpha).</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 4)]
public struct PixelTag : IPixel<PixelTag, byte>
{
    public byte Blue;
    public byte Green;
    public byte Red;
    public byte Alpha;

    static PixelFormat ILabeled.Label => PixelFormat.Format32bppArgb;

    static int ILabeled.Limit => 4;
}
