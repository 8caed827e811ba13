using System.Drawing;

/// <summary>
/// The main window's images. The first commit holds none of them: each is a blank placeholder of the size the
/// window shows it at.
/// </summary>
public static class AppResources
{
    /// <summary>The banner of the About tab (536×280).</summary>
    public static Bitmap AboutBanner { get; } = new(536, 280);

    /// <summary>The window's and the tray's icon (32×32).</summary>
    public static Icon AppIcon { get; } = Icon.FromHandle(new Bitmap(32, 32).GetHicon());
}
