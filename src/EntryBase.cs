/*
 * Abstract base that maps the interface timestamp and attribute members onto the protected
 * nullable properties that subclasses override, and compares entries by path. Creation time backs
 * StartedAt, last write time backs EndedAt, and last access time backs Accessed.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

public abstract partial class EntryBase : PathEntryBase, IDocumentRoot, IEntryFilter, IDisposableEntry, IAnnotated, IRecordSource<FilePath, EntryKey>, IIndexed<string>, ILabelled, IBaseLabel, IAttributed, ITimestamped, INullableTimestamps, IScheduleWindow, IToggleable3
{
	protected EntryBase(FilePath path)
		: base(path)
	{
	}

	/// <summary>
	/// The document root of an entry is its tree parent.
	/// </summary>
	INodeOwner IDocumentRoot.Root => TreeParent;

	DateTime? INullableTimestamps.StartedAt
	{
		get => CreationTime;
		set => CreationTime = value;
	}

	DateTime? INullableTimestamps.EndedAt
	{
		get => LastWriteTime;
		set => LastWriteTime = value;
	}

	DateTime? ITimestamped.Accessed
	{
		get => LastAccessTime;
		set => LastAccessTime = value;
	}

	FileAttributes? IAttributed.Attributes
	{
		get => Attributes2;
		set => Attributes2 = value;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public override bool Equals(object obj)
	{
		// Any IDocumentRoot is compared by its Record path, so entries of different concrete types
		// with the same path are equal here.
		var root = obj as IDocumentRoot;
		return root != null && FilePath.IsSamePath(((IRecordSource<FilePath, EntryKey>)root).Record, entryPath);
	}

	/// <summary>
	/// Both arguments must be non-null; a null one throws NullReferenceException when its path is
	/// read.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool PathsEqual(EntryBase left, EntryBase right)
		=> FilePath.IsSamePath(left.entryPath, right.entryPath);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool PathsDiffer(EntryBase left, EntryBase right)
		=> FilePath.IsNotSamePath(left.entryPath, right.entryPath);
}
