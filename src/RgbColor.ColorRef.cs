using System;

public partial struct RgbColor
{
    /// <summary>The mean of GDI COLORREF values (0x00BBGGRR, as <see cref="FromHex"/> reads them), channel by channel.</summary>
    public static RgbColor AverageOfColorRefs(ReadOnlySpan<uint> colorRefs)
    {
        long red = 0, green = 0, blue = 0;
        foreach (var c in colorRefs)
        {
            red += c & 0xFF;
            green += (c >> 8) & 0xFF;
            blue += (c >> 16) & 0xFF;
        }
        int n = Math.Max(colorRefs.Length, 1);
        return new RgbColor((byte)Math.Round((double)red / n), (byte)Math.Round((double)green / n), (byte)Math.Round((double)blue / n));
    }
}
