using System;

public static class PlaceholderPng
{
#pragma warning disable
    /// <summary>
    /// An 8×8 PNG image used as a placeholder.
    /// </summary>
    public static ReadOnlySpan<byte> PngBytes
    {
        get
        {
            return new byte[]
                {
                    /* PNG signature */ 137, 80, 78, 71, 13, 10, 26, 10,
                    /* IHDR: length= 13 */ 00, 00, 00, 13, 73, 72, 68, 82,
                    /*  width= 8 */ 0, 0, 0, 8, /* height= 8 */ 0, 0, 0, 8,
                    /* bit depth= 8 color type= 6 compression= 0 filter= 0 interlace= 0 */ 8, 6, 0, 0, 0,
                    /* chunk-CRC= */ 196, 15, 190, 139,
                    /* pHYs: length= 9 */ 0, 0, 0, 9, 112, 72, 89, 115,
                    /*  horizontal resolution (X- pixels/ unit) = */ 0, 0, 14, 195, /*  vertical resolution (Y- pixels/ unit) = */ 0, 0, 14, 195,
                    /*  unit- specifier= 01 */ 1,
                    /* chunk-CRC= */ 199, 111, 168, 100,
                    /* IDAT: length= 41 */ 0, 0, 0, 41, 73, 68, 65, 84,
                    24, 149, 99, 60, 127, 254, 252, 127, 6, 36,
                    96, 96, 96, 128, 204, 101, 96, 98, 32, 0, 40, 87, 192, 248, 255, 255, 127, 20, 55, 92,
                    184, 112, 129, 222, 110, 0, 0, 43, 241, 10, 119,
                    /* chunk-CRC= */ 217, 52, 237, 18,
                    /* IEND: length= 0 */ 0, 0, 0, 0, 73, 69, 78, 68, /* chunk-CRC= */174, 66, 96, 130,
                };
        }
    }
#pragma warning restore
}
