using System.Runtime.InteropServices;

/// <summary>BITMAPINFO with one (unused) colour entry, for CreateDIBSection.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct StructSize
{
    public static readonly int HeaderSize = Marshal.SizeOf<BitmapInfoHeader>();

    public BitmapInfoHeader bmiHeader;
    public uint bmiColors;

    [StructLayout(LayoutKind.Sequential)]
    public struct BitmapInfoHeader
    {
        public int biSize;
        public int biWidth;
        public int biHeight;
        public short biPlanes;
        public short biBitCount;
        public int biCompression;
        public int biSizeImage;
        public int biXPelsPerMeter;
        public int biYPelsPerMeter;
        public int biClrUsed;
        public int biClrImportant;
    }
}
