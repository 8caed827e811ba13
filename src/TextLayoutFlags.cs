/// <summary>How DrawText lays out text (the Win32 DT_* flags).</summary>
[Flags]
public enum TextLayoutFlags
{
    Left = 0x0,
    Top = 0x0,
    HorizontalCenter = 0x1,
    Center = HorizontalCenter,
    Right = 0x2,
    VerticalCenter = 0x4,
    Middle = VerticalCenter,
    Bottom = 0x8,
    WordBreak = 0x10,
    SingleLine = 0x20,
    EndEllipsis = 0x8000,
    HidePrefix = 0x100000,
}
