using System.Drawing;

/// <summary>
/// The program's images. The first commit holds none of them: each is a blank placeholder of 16×16 pixels.
/// </summary>
public static class ImageResources
{
    private static Bitmap Blank() => new(16, 16);

    /// <summary>The tile drawn under a see-through back colour.</summary>
    public static Bitmap TransparencyTile { get; } = Blank();
    public static Bitmap Bitmap02 { get; } = Blank();
    public static Bitmap Bitmap03 { get; } = Blank();
    public static Bitmap Bitmap04 { get; } = Blank();
    public static Bitmap Bitmap05 { get; } = Blank();
    public static Bitmap Bitmap06 { get; } = Blank();
    public static Bitmap Bitmap07 { get; } = Blank();
    public static Bitmap Bitmap20 { get; } = Blank();
    public static Bitmap Bitmap01 { get; } = Blank();
    public static Bitmap Bitmap08 { get; } = Blank();
    public static Bitmap Bitmap09 { get; } = Blank();
    public static Bitmap Bitmap10 { get; } = Blank();
    public static Bitmap Bitmap11 { get; } = Blank();
    public static Bitmap Bitmap12 { get; } = Blank();
    public static Bitmap Bitmap14 { get; } = Blank();
    public static Bitmap Bitmap15 { get; } = Blank();
    public static Bitmap Bitmap17 { get; } = Blank();
    public static Bitmap Bitmap18 { get; } = Blank();
    public static Bitmap Bitmap19 { get; } = Blank();
    public static Bitmap Bitmap21 { get; } = Blank();
    public static Bitmap Bitmap22 { get; } = Blank();
    public static Bitmap Bitmap23 { get; } = Blank();
    public static Bitmap Bitmap24 { get; } = Blank();
    public static Bitmap Bitmap25 { get; } = Blank();
    public static Bitmap Bitmap26 { get; } = Blank();
    public static Bitmap Bitmap28 { get; } = Blank();
    public static Bitmap Bitmap29 { get; } = Blank();
    public static Bitmap Bitmap30 { get; } = Blank();
    public static Bitmap Bitmap31 { get; } = Blank();
    public static Bitmap Bitmap32 { get; } = Blank();
    public static Bitmap Bitmap35 { get; } = Blank();
}
