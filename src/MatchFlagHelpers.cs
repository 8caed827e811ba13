/// <summary>What a <see cref="SearchMode"/> means for path separators.</summary>
public static class MatchFlagHelpers
{
	/// <summary>true when the style uses backslashes, false when it uses forward slashes only, null when it takes either.</summary>
	public static bool? UsesBackslash(SearchMode style) => style switch
	{
		SearchMode.Windows => true,
		SearchMode.Unix or SearchMode.MacOS => false,
		SearchMode.Any or SearchMode.All => null,
		_ => PlatformInfo.Windows,
	};

	/// <summary>true when the style uses forward slashes only, false when it uses backslashes, null when it takes either.</summary>
	public static bool? UsesForwardSlash(SearchMode style) => UsesBackslash(style) is bool backslash ? !backslash : null;

	public static char SeparatorChar(SearchMode style, bool alternate)
		=> (UsesBackslash(style) ?? PlatformInfo.Windows) != alternate ? '\\' : '/';

	public static string SeparatorString(SearchMode style, bool alternate)
		=> SeparatorChar(style, alternate) == '\\' ? "\\" : "/";

	/// <summary>Whether a directory of a listing is kept: with a link filter (any <paramref name="kind"/> but <see cref="DisplayMode.BuiltInLinks"/>) only plain directories are.</summary>
	/// <param name="unknownIsLink">Whether an entry of unknown <paramref name="style"/> counts as a link.</param>
	public static bool rbz(DisplayMode kind, string path, bool unknownIsLink, PathStyle? style)
		=> kind == DisplayMode.BuiltInLinks || (style ?? (unknownIsLink ? PathStyle.Link : PathStyle.None)) == PathStyle.None;

	/// <summary>Whether a file of a listing is kept: with a link filter only plain files are.</summary>
	/// <param name="unknownIsLink">Whether an entry of unknown <paramref name="style"/> counts as a link.</param>
	public static bool rca(DisplayMode kind, string path, bool unknownIsLink, PathStyle? style)
		=> kind == DisplayMode.BuiltInLinks || (style ?? (unknownIsLink ? PathStyle.Link : PathStyle.None)) == PathStyle.None;
}
