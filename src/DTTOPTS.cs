using System.Drawing;
using System.Runtime.InteropServices;

/// <summary>The options of DrawThemeTextEx.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct DTTOPTS
{
    public int dwSize;
    public int dwFlags;
    public int crText;
    public int crBorder;
    public int crShadow;
    public int iTextShadowType;
    public Point ptShadowOffset;
    public int iBorderSize;
    public int iFontPropId;
    public int iColorPropId;
    public int iStateId;
    public bool fApplyOverlay;
    public int iGlowSize;
    public nint pfnDrawTextCallback;
    public nint lParam;
}
