using System;
using System.IO;
using System.Runtime.CompilerServices;

public abstract partial class NodeBase :
    PathNode,
    INodeWithParent,
    IPathItem,
    IFileSystemEntry,
    IPathHolder,
    IPathSource<EntryPath, PathResult>,
    INamed<string>,
    IDescribedItem,
    IComparableItem,
    IAttributed,
    ITimestamped,
    ICreationTimed,
    ITimeSupplier,
    IMetadataItem
{
    protected NodeBase(EntryPath path) : base(path) { }

    INodeBase INodeWithParent.ParentEntry => ParentNode;

    DateTime? ICreationTimed.CreationTime
    {
        get => CreationTimeOrNull;
        set => CreationTimeOrNull = value;
    }

    DateTime? ICreationTimed.LastWriteTime
    {
        get => LastWriteTimeOrNull;
        set => LastWriteTimeOrNull = value;
    }

    DateTime? ITimestamped.LastAccessTime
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
    public override bool Equals(object obj) => obj is INodeWithParent other && EntryPath.AreEqual(((IPathSource<EntryPath, PathResult>)other).SourcePath, PathValue);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PathsEqual(NodeBase left, NodeBase right) => EntryPath.AreEqual(left.PathValue, right.PathValue);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PathsNotEqual(NodeBase left, NodeBase right) => EntryPath.AreNotEqual(left.PathValue, right.PathValue);
}
