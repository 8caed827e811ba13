/// <summary>GDI raster operation codes of BitBlt/StretchBlt.</summary>
public enum RasterOperation : uint
{
    SRCCOPY = 0x00CC0020,
    SourceCopy = SRCCOPY,
}
