/// <summary>Span helpers: whether a path names an image file the clipboard service can load.</summary>
public static class SpanHelper
{
    private static readonly string[] ImageExtensions = [".bmp", ".gif", ".jpg", ".jpeg", ".png", ".tif", ".tiff", ".ico", ".emf", ".wmf"];

    public static bool IsImagePath(ReadOnlySpan<char> path)
    {
        ReadOnlySpan<char> extension = System.IO.Path.GetExtension(path.Trim());
        foreach (string candidate in ImageExtensions)
            if (extension.Equals(candidate, StringComparison.OrdinalIgnoreCase))
                return true;
        return false;
    }
}
