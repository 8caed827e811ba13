using System;
using System.Diagnostics.Contracts;
using System.IO;

partial class DirectoryEntry
{
	private static Func<string> tempPathFactory = null;
	private static Func<string> currentDirectoryFactory = null;
	static FilePath? s_systemTempPath;
	static DirectoryEntry s_systemTempPathDirectoryInfo;

	private static readonly EnumerationOptions RecursiveEnumeration = new()
	{
		IgnoreInaccessible = true,
		MatchType = MatchType.Simple,
		RecurseSubdirectories = true,
		MaxRecursionDepth = 40,
		AttributesToSkip = 0,
	};

	private static readonly EnumerationOptions TopEnumerationOnly = new()
	{
		IgnoreInaccessible = true,
		MatchType = MatchType.Simple,
		RecurseSubdirectories = false,
		AttributesToSkip = 0,
	};

	public static DirectoryEntry FromPath(string src)
		=> new(src);

	public static DirectoryEntry FromEntryPath(FilePath src)
		=> new(src, false);

	public static DirectoryEntry FromDirectoryInfo(System.IO.DirectoryInfo src)
		=> src is not null ? new(src, false) : null;

	public static DirectoryEntry Parse(string src, IFormatProvider provider)
		=> new(src);
	public static bool TryParse(string src, IFormatProvider provider, out DirectoryEntry result)
		=> null != (result = new(src));

	public static DirectoryEntry FromText(string src)
		=> new(src);

	public static DirectoryEntry FromEntryPathCopy(FilePath src)
		=> new(src, false);

	public static DirectoryEntry FromDirectoryInfoChecked(System.IO.DirectoryInfo src)
		=> src is not null ? new(src, false) : null;

	public static string ToPathString(DirectoryEntry src)
		=> src?.ToString();

	public static System.IO.DirectoryInfo GetDirectoryInfo(DirectoryEntry src)
		=> src?.DirectoryInfo;

	/// <summary>
	/// Combines two paths into a fully qualified path without converting <paramref name="path2"/> into an absolute path.
	/// </summary>
	/// <param name="path1">The initial path.</param>
	/// <param name="path2">The path to append to the first path.</param>
	/// <returns>The directory of the two paths combined.</returns>
	[Pure]
	public static DirectoryEntry Join(DirectoryEntry path1, string path2)
		=> Append(path1, path2.AsSpan());

	/// <summary>
	/// Combines two paths into a fully qualified path without converting <paramref name="path2"/> into an absolute path.
	/// </summary>
	/// <param name="path1">The initial path.</param>
	/// <param name="path2">The path to append to the first path.</param>
	/// <returns>The directory of the two paths combined.</returns>
	[Pure]
	public static DirectoryEntry JoinPath(DirectoryEntry path1, FilePath path2)
		=> Append(path1, path2.PathSpan);

	[Pure]
	public static DirectoryEntry Append(DirectoryEntry lhs, ReadOnlySpan<char> rhs)
	{
		if (null != lhs)
		{
			return FilePath.IsEmptyOrSeparator(rhs, SearchMode.All) ? lhs : new DirectoryEntry(lhs.PathValue.JoinSpan(rhs, Priority3.First, false), false);
		}

		return null;
	}
}
