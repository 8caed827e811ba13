using System.Runtime.InteropServices;

/// <summary>The uxtheme calls of the program.</summary>
public static class UxTheme
{
    [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
    public static extern int DrawThemeTextEx(nint hTheme, nint hdc, int partId, int stateId, string text, int length, int flags, ref RECT rect, ref DTTOPTS options);
}
