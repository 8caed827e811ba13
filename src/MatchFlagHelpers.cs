using System;
using System.IO;

/// <summary>Separator rules of a path style.</summary>
public static class MatchFlagHelpers
{
    /// <summary>Whether the style separates with a backslash; null when it takes either separator.</summary>
    public static bool? UsesBackslash(SearchMode style)
    {
        return style switch
        {
            SearchMode.Windows => true,
            SearchMode.Unix => false,
            SearchMode.Any => null,
            _ => PlatformInfo.Windows,
        };
    }

    /// <summary>Whether the style separates with a forward slash; null when it takes either separator.</summary>
    public static bool? UsesForwardSlash(SearchMode style)
    {
        return style switch
        {
            SearchMode.Windows => false,
            SearchMode.Unix => true,
            SearchMode.Any => null,
            _ => !PlatformInfo.Windows,
        };
    }

    /// <summary>The separator of the style, or the other one when <paramref name="alternate"/> is set.</summary>
    public static char SeparatorChar(SearchMode style, bool alternate)
    {
        bool backslash = UsesBackslash(style) ?? PlatformInfo.Windows;
        return backslash != alternate ? '\\' : '/';
    }

    public static string SeparatorString(SearchMode style, bool alternate)
    {
        return SeparatorChar(style, alternate).ToString();
    }

    // False, with the error to raise, when file exists and may not be overwritten.
    public static bool CheckOverwrite(AppPath file, bool overwrite, out Exception error)
    {
        error = !overwrite && file.Exists ? new IOException($"{file}") : null;
        return error == null;
    }

    // The directory at path, or null when there is no path.
    public static DirectoryEntry GetDirectory(string path, bool resolve) => string.IsNullOrEmpty(path) ? null : new DirectoryEntry(path, resolve);
    /// <summary>Whether a directory of a listing is kept: with a link filter (any <paramref name="kind"/> but <see cref="DisplayMode.BuiltInLinks"/>) only plain directories are.</summary>
	/// <param name="unknownIsLink">Whether an entry of unknown <paramref name="style"/> counts as a link.</param>
	public static bool IsDirectoryKept(DisplayMode kind, string path, bool unknownIsLink, PathStyle? style)
		=> kind == DisplayMode.BuiltInLinks || (style ?? (unknownIsLink ? PathStyle.Link : PathStyle.None)) == PathStyle.None;

    /// <summary>Whether a file of a listing is kept: with a link filter only plain files are.</summary>
	/// <param name="unknownIsLink">Whether an entry of unknown <paramref name="style"/> counts as a link.</param>
	public static bool IsFileKept(DisplayMode kind, string path, bool unknownIsLink, PathStyle? style)
		=> kind == DisplayMode.BuiltInLinks || (style ?? (unknownIsLink ? PathStyle.Link : PathStyle.None)) == PathStyle.None;
}
