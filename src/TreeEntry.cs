/*
 * Generic base that ties an entry to its gateway, entry, directory and file types and supplies the
 * tree parent from ParentNode. Equality and the static helpers compare nodes only by path with
 * FilePath.IsSamePath. A node of the same closed generic type, or a type derived from it, can
 * compare equal to another only when both paths match.
 */
using System.Runtime.CompilerServices;

public abstract partial class TreeEntry<TGateway, TEntry, TDirectory, TFile> : EntryBase, INodeBase<TGateway, TEntry, TDirectory, TFile>, IDocumentRoot, IEntryFilter, IDisposableEntry, IAnnotated, IRecordSource<FilePath, EntryKey>, IIndexed<string>, ILabelled, IBaseLabel, IAttributed, ITimestamped, INullableTimestamps, IScheduleWindow, IToggleable3, IProvider<TDirectory>
	where TGateway : class, INodeCore<TGateway, TEntry, TDirectory, TFile>
	where TEntry : class, INodeBase<TGateway, TEntry, TDirectory, TFile>
	where TDirectory : class, TEntry, ITreeNode2<TGateway, TEntry, TDirectory, TFile>, IEnumerableCursor<TDirectory>
	where TFile : class, TEntry, INodeSink<TGateway, TEntry, TDirectory, TFile>
{
	protected TreeEntry(FilePath path)
		: base(path)
	{
	}

	/// <summary>
	/// The explicit cast throws InvalidCastException when ParentNode is not an INodeOwner; a null
	/// parent stays null.
	/// </summary>
	protected override INodeOwner TreeParent => (INodeOwner)ParentNode;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public override bool Equals(object obj)
	{
		// Only entries of the same closed generic type, or derived from it, can compare equal.
		var other = obj as TreeEntry<TGateway, TEntry, TDirectory, TFile>;
		return other != null && FilePath.IsSamePath(other.entryPath, entryPath);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool SameNode(TreeEntry<TGateway, TEntry, TDirectory, TFile> left, TreeEntry<TGateway, TEntry, TDirectory, TFile> right)
		=> FilePath.IsSamePath(left.entryPath, right.entryPath);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool DifferentNode(TreeEntry<TGateway, TEntry, TDirectory, TFile> left, TreeEntry<TGateway, TEntry, TDirectory, TFile> right)
		=> FilePath.IsNotSamePath(left.entryPath, right.entryPath);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static string FormatNode(TreeEntry<TGateway, TEntry, TDirectory, TFile> entry)
		=> entry.ToString();

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static FilePath GetNodePath(TreeEntry<TGateway, TEntry, TDirectory, TFile> entry)
		=> entry.entryPath;
}
