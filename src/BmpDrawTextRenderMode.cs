/// <summary>How <see cref="GraphicsHelpers2.DrawTextToBitmap"/> draws: GDI+ strings (plain or over the copied background), TextRenderer, or TextRenderer on a compatible DC.</summary>
public enum BmpDrawTextRenderMode
{
    GDI,
    GDIAA,
    NET,
    NETDC,
}
