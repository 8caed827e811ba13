/// <summary>The scale of the primary display against 96 DPI.</summary>
public static class DpiHelper
{
    public static float DpiScale
    {
        get
        {
            using System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero);
            return graphics.DpiX / 96f;
        }
    }
}
