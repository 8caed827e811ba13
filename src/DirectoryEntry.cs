/*
 * Core of DirectoryEntry: it declares the timestamp and attribute capabilities of directories,
 * builds entries from path strings, and resolves links. On Windows a link target is read only for
 * reparse points, through FileHandleReader with Info.LinkTarget as fallback; elsewhere
 * Info.LinkTarget is used. The resolved directory is cached in resolvedDirectory after the first
 * lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Extensions.FileProviders;

public partial class DirectoryEntry : FileSystemEntry, IDocumentRoot, IEntryFilter, IDisposableEntry, IAnnotated, IRecordSource<FilePath, EntryKey>, IIndexed<string>, ILabelled, IBaseLabel, IAttributed, ITimestamped, INullableTimestamps, IScheduleWindow, IToggleable3, INodeOwner, Checkable, IEnumerable, IAttributedValue, ITimestampedValue, IMomentStamp, ITimestamp, IDateStamp, ICountdown, IPathRoot, IEnumerable<IFileInfo>, IStringBuilderVisitor
{
	static ColorModel ITimestamped.ReadableTimestamps => ColorModel.All;

	static ColorModel ITimestamped.WritableTimestamps => ColorModel.All;

	/// <summary>
	/// Attribute flags this type declares as supported for directories through IAttributed.
	/// </summary>
	static FileAttributes IAttributed.SupportedAttributes =>
		FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.System | FileAttributes.Archive |
		FileAttributes.Normal | FileAttributes.Temporary | FileAttributes.NotContentIndexed;

	/// <summary>
	/// Once set by ResolveDirectory it is never recomputed, so later refresh arguments have no
	/// effect.
	/// </summary>
	private DirectoryEntry resolvedDirectory;

	public DirectoryEntry(string path)
		: this(path, false)
	{
	}

	public DirectoryEntry(string path, bool newUnique)
		: this(FilePath.FromString(path), newUnique)
	{
	}

	/// <summary>
	/// Refreshes the info before casting; null when the cached info is not a DirectoryInfo.
	/// </summary>
	public System.IO.DirectoryInfo DirectoryInfo => RefreshedInfo as System.IO.DirectoryInfo;

	private int FolderCount => Directory.EnumerateDirectories(FilePath.ToStringOrEmpty(entryPath), "*", TopEnumerationOnly).Count();

	/// <summary>
	/// &amp;&amp; binds tighter than ||, so an inaccessible directory is reported as empty without
	/// listing it; otherwise it needs no top-level files and no subdirectories.
	/// </summary>
	public bool IsEmpty => !IsAccessible ||
						   CoreHelpers.IsNullOrEmpty(Directory.EnumerateFiles(FilePath.ToStringOrEmpty(entryPath), "*", SearchOption.TopDirectoryOnly)) &&
						   CoreHelpers.IsNullOrEmpty(Directory.EnumerateDirectories(FilePath.ToStringOrEmpty(entryPath), "*", SearchOption.TopDirectoryOnly));

	protected override string ResolveLinkTarget(bool? refreshed = null)
	{
		// With no refresh value given, the current Exists result decides; a missing entry has no
		// link target.
		if (!(refreshed ?? Exists))
			return null;

		if (!PlatformInfo.Windows)
			return Info.LinkTarget;

		if ((Info.Attributes & FileAttributes.ReparsePoint) != FileAttributes.ReparsePoint)
		{
			return null;
		}

		// A null result from FileHandleReader falls back to Info.LinkTarget.
		return FileHandleReader.ReadText(entryPath, false) ?? Info.LinkTarget;
	}

	protected internal override DirectoryEntry ResolveDirectory(bool? refresh = null)
		=> resolvedDirectory ??= this.ResolveLinked<DirectoryEntry, System.IO.DirectoryInfo>(refresh);
}
