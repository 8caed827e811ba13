/*
 * Maps the interface timestamp and attribute members onto protected nullable members that
 * subclasses override: StartedAt uses creation time, EndedAt uses last write time and Accessed
 * uses last access time. The document root is the node's ParentNode.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

public abstract partial class NodeBase :
    PathNode,
    IDocumentRoot,
    IEntryFilter,
    IDisposableEntry,
    IAnnotated,
    IRecordSource<FilePath, EntryKey>,
    IIndexed<string>,
    ILabelled,
    IBaseLabel,
    IAttributed,
    ITimestamped,
    INullableTimestamps,
    IScheduleWindow,
    IToggleable3
{
    protected NodeBase(FilePath path) : base(path) { }

    INodeOwner IDocumentRoot.Root => ParentNode;

    DateTime? INullableTimestamps.StartedAt
    {
        get => CreationTimeOrNull;
        set => CreationTimeOrNull = value;
    }

    DateTime? INullableTimestamps.EndedAt
    {
        get => LastWriteTimeOrNull;
        set => LastWriteTimeOrNull = value;
    }

    DateTime? ITimestamped.Accessed
    {
        get => LastAccessTimeOrNull;
        set => LastAccessTimeOrNull = value;
    }

    FileAttributes? IAttributed.Attributes
    {
        get => AttributesOrNull;
        set => AttributesOrNull = value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object obj) => obj is IDocumentRoot other && FilePath.IsSamePath(((IRecordSource<FilePath, EntryKey>)other).Record, PathValue);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PathsEqual(NodeBase left, NodeBase right) => FilePath.IsSamePath(left.PathValue, right.PathValue);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PathsNotEqual(NodeBase left, NodeBase right) => FilePath.IsNotSamePath(left.PathValue, right.PathValue);
}
