/*
 * Base for path-based entries that holds one read-only FilePath and derives names and parent paths
 * from it without touching the disk. Equality and the static helpers compare entries only by path
 * through FilePath.IsSamePath.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

public partial class PathEntryBase : IEntryFilter, IDisposableEntry, IAnnotated, IRecordSource<FilePath, EntryKey>, IIndexed<string>, ILabelled, IBaseLabel, IEquatable<string>, IEquatable<FilePath>
{
	/// <summary>
	/// Set once in the constructor; every derived name and comparison reads this value.
	/// </summary>
	protected readonly FilePath entryPath;

	public PathEntryBase(FilePath path)
	{
		entryPath = path;
	}

	public FilePath PathValue => entryPath;

	public virtual FilePath RootPath => entryPath.GetParent(false, false);

	public virtual string EntryName => FilePath.GetFileName(entryPath.path).ToString();

	/// <summary>
	/// Path.GetFileNameWithoutExtension returns null only for null input, which this turns into an
	/// empty string.
	/// </summary>
	public string NameWithoutExtension => Path.GetFileNameWithoutExtension(entryPath.path) ?? "";

	public string FullPath => entryPath.path;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public override bool Equals(object obj)
	{
		// Any IEntryFilter is compared by its Record path, not only PathEntryBase instances.
		var entry = obj as IEntryFilter;
		return entry != null && FilePath.IsSamePath(((IRecordSource<FilePath, EntryKey>)entry).Record, entryPath);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool AreSamePath(PathEntryBase left, PathEntryBase right)
		=> FilePath.IsSamePath(left.entryPath, right.entryPath);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool PathsDiffer(PathEntryBase left, PathEntryBase right)
		=> FilePath.IsNotSamePath(left.entryPath, right.entryPath);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static string FormatEntryPath(PathEntryBase entry)
		=> entry.ToString();

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static FilePath GetPathValue(PathEntryBase entry)
		=> entry.entryPath;
}
