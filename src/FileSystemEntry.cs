/*
 * Base for file and directory entries that wraps a lazily created FileSystemInfo. Timestamp and
 * attribute getters go through RefreshedInfo, so each read refreshes from disk, while setters
 * write to the cached Info. The parent entry and the link target are cached after their first
 * lookup, and existence plus link status are evaluated through an ExpiringFunction built with a
 * five-second span. IsLink, IsAccessible and the Windows override of ResolveLinkTarget all depend
 * on this cached state.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

public abstract partial class FileSystemEntry : TreeEntry<FileSystemGateway, FileSystemEntry, DirectoryEntry, AppPath>, IDocumentRoot, IEntryFilter, IDisposableEntry, IAnnotated, IRecordSource<FilePath, EntryKey>, IIndexed<string>, ILabelled, IBaseLabel, IAttributed, ITimestamped, INullableTimestamps, IScheduleWindow, IToggleable3, IAttributedValue, ITimestampedValue, IMomentStamp, ITimestamp, IDateStamp, ICountdown, IPathRoot
{
	/// <summary>
	/// Protected so that DirectoryEntry.EnsureCreated can replace it with the info returned by
	/// CreateDirectory.
	/// </summary>
	protected FileSystemInfo fileSystemInfo;
	private DirectoryEntry parent;
	private string linkTarget;
	/// <summary>
	/// Separate flag so that a null link target is cached too and not resolved again.
	/// </summary>
	private bool linkTargetResolved;
	private readonly ExpiringFunction<FileSystemEntry, (bool, bool)> existenceCheck;

	protected FileSystemEntry(FilePath path)
		: base(path)
	{
		// Item1 is IsLink; Item2 is whether the link's resolved directory exists for a link, or
		// whether the entry exists otherwise. IsAccessible reads Item2.
		existenceCheck = new ExpiringFunction<FileSystemEntry, (bool, bool)>(
			e => (CoreHelpers.AssignOut(e.IsLink, out var isLink), isLink ? e.ResolveDirectory(true).Exists : e.Exists),
			TimeSpan.FromSeconds(5));
	}

	public FileSystemInfo Info
	{
		get
		{
			var info = fileSystemInfo;
			if (info == null)
			{
				// Entries implementing IFileEntry get a FileInfo; all others get a DirectoryInfo.
				info = this is IFileEntry
					? new FileInfo(FilePath.ToStringOrEmpty(entryPath))
					: new DirectoryInfo(FilePath.ToStringOrEmpty(entryPath));
				fileSystemInfo = info;
			}

			return info;
		}
	}

	public FileSystemInfo RefreshedInfo
	{
		get
		{
			// Reading Info first guarantees fileSystemInfo is set before it is returned.
			Info.Refresh();
			return fileSystemInfo;
		}
	}

	public override bool Exists => RefreshedInfo.Exists;

	public override DirectoryEntry Parent
	{
		get
		{
			// A null result is not remembered, so a root directory repeats this lookup on every
			// call.
			if (parent != null)
				return parent;

			var info = Info;
			DirectoryEntry result;
			if (info is FileInfo file)
			{
				// For a file, the parent is built from its DirectoryName string.
				result = new DirectoryEntry(file.DirectoryName);
			}
			else if (info is DirectoryInfo directory && directory.Parent is { } parentInfo)
			{
				result = new DirectoryEntry(parentInfo, false);
			}
			else
			{
				result = null;
			}

			parent = result;
			return result;
		}
	}

	public override FilePath RootPath => entryPath.ParentDirectory;

	public override string EntryName => Info.Name;

	public virtual bool IsLink
	{
		get
		{
			if (!PlatformInfo.Windows)
				return CachedLinkTarget != null;

			// The && chain reads the reparse attribute first, so a non-reparse entry never
			// triggers link resolution.
			return IsReparsePoint && Info.Exists && ResolveLinkTargetCached(true) != null;
		}
	}

	protected string CachedLinkTarget
	{
		get
		{
			// Shares linkTargetResolved with ResolveLinkTargetCached; whichever runs first fixes
			// the value, and its refresh argument is ignored afterwards.
			if (!linkTargetResolved)
			{
				linkTargetResolved = true;
				linkTarget = ResolveLinkTarget();
			}

			return linkTarget;
		}
	}

	protected string ResolveLinkTargetCached(bool? refresh = null)
	{
		if (!linkTargetResolved)
		{
			linkTargetResolved = true;
			linkTarget = ResolveLinkTarget(refresh);
		}

		return linkTarget;
	}

	protected virtual string ResolveLinkTarget(bool? refresh = null)
	{
		if (!(refresh ?? Exists))
			return null;

		return Info.LinkTarget;
	}

	public bool IsAccessible => existenceCheck.Get(this).Item2;

	protected override DateTime? CreationTime
	{
		get => CreationTimeUtc;
		// Null values are ignored, so the timestamp on disk is left unchanged.
		set
		{
			if (value.HasValue)
				CreationTimeUtc = value.Value;
		}
	}

	[JsonPropertyName("")]
	public DateTime CreationTimeUtc
	{
		get => RefreshedInfo.CreationTimeUtc;
		set => Info.CreationTimeUtc = value;
	}

	protected override DateTime? LastWriteTime
	{
		get => LastWriteTimeUtc;
		set
		{
			if (value.HasValue)
				LastWriteTimeUtc = value.Value;
		}
	}

	[JsonPropertyName("")]
	public DateTime LastWriteTimeUtc
	{
		get => RefreshedInfo.LastWriteTimeUtc;
		set => Info.LastWriteTimeUtc = value;
	}

	protected override DateTime? LastAccessTime
	{
		get => LastAccessTimeUtc;
		set
		{
			if (value.HasValue)
				LastAccessTimeUtc = value.Value;
		}
	}

	[JsonPropertyName("")]
	public DateTime LastAccessTimeUtc
	{
		get => RefreshedInfo.LastAccessTimeUtc;
		set => Info.LastAccessTimeUtc = value;
	}

	protected override FileAttributes? Attributes2
	{
		get => AttributeFlags;
		set
		{
			if (value.HasValue)
				AttributeFlags = value.Value;
		}
	}

	[JsonPropertyName("")]
	public FileAttributes AttributeFlags
	{
		get => RefreshedInfo.Attributes;
		set => Info.Attributes = value;
	}

	public static bool? ClearReadOnly(string path, LayoutFlags options)
	{
		// Returns null when ClearReadOnly is not requested, false when the entry is read-only and
		// Force is absent, and true otherwise.
		if ((options & LayoutFlags.ClearReadOnly) == 0)
			return null;

		var attributes = File.GetAttributes(path);
		var readOnly = (attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
		if (readOnly && (options & LayoutFlags.Force) == 0)
			return false;

		if (readOnly)
			File.SetAttributes(path, attributes ^ FileAttributes.ReadOnly);

		return true;
	}

	public bool IsReparsePoint => (AttributeFlags & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint;

	public override bool Equals(object obj)
	{
		var other = obj as FileSystemEntry;
		return other != null && FilePath.IsSamePath(other.entryPath, entryPath);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool AreEqual(FileSystemEntry left, FileSystemEntry right)
		=> left == null && right == null || left != null && right != null && FilePath.IsSamePath(left.entryPath, right.entryPath);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool AreNotEqual(FileSystemEntry left, FileSystemEntry right)
		=> (left != null || right != null) && (left == null || right == null || !FilePath.IsSamePath(left.entryPath, right.entryPath));

	/// <summary>
	/// The entry must be non-null; ToString is called on it directly.
	/// </summary>
	public static string FormatPath(FileSystemEntry entry)
		=> entry.ToString();

	public static FilePath GetPath(FileSystemEntry entry)
		=> entry.entryPath;
}
