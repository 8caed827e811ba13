using System.Drawing;

/// <summary>
/// The program's images. The first commit holds none of them: each is a blank placeholder of 16×16 pixels.
/// </summary>
public static class ImageResources
{
    private static Bitmap Blank() => new(16, 16);

    /// <summary>The tile drawn under a see-through back colour.</summary>
    public static Bitmap zfb { get; } = Blank();
    public static Bitmap Bitmap02 { get; } = Blank();
    public static Bitmap Bitmap03 { get; } = Blank();
    public static Bitmap Bitmap04 { get; } = Blank();
    public static Bitmap Bitmap05 { get; } = Blank();
    public static Bitmap Bitmap06 { get; } = Blank();
    public static Bitmap Bitmap07 { get; } = Blank();
    public static Bitmap Bitmap20 { get; } = Blank();
}
