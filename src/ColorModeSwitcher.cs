/*
 * Switches the WinForms application-wide color mode between dark and classic. Returns false when
 * the platform check fails or when setting the mode throws.
 */
using System.Windows.Forms;

public static class ColorModeSwitcher
{
    public static bool TrySetColorMode(ColorStyle isDarkMode)
    {
        if (!PlatformInfo.Windows10Build17763) return false;
        var sysColorMode = isDarkMode == ColorStyle.Dark ? SystemColorMode.Dark : SystemColorMode.Classic;

        try
        {
            if (Application.ColorMode != sysColorMode)
                Application.SetColorMode(sysColorMode);
        }
        catch
        {
            return false;
        }

        return true;
    }
}
