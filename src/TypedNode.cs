/*
 * Generic layer that ties a node to its provider, base, directory and file types through
 * constraints, so the directory type must be a tree node and the file type a node sink. The parent
 * node comes from ParentDirectory, and equality is limited to nodes of the same constructed
 * generic type.
 */
using System.Runtime.CompilerServices;

public abstract partial class TypedNode<T0, T1, T2, T3> :
    NodeBase,
    INodeBase<T0, T1, T2, T3>,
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
    IToggleable3,
    IProvider<T2>
    where T0 : class, INodeCore<T0, T1, T2, T3>
    where T1 : class, INodeBase<T0, T1, T2, T3>
    where T2 : class, T1, ITreeNode2<T0, T1, T2, T3>, IEnumerableCursor<T2>
    where T3 : class, T1, INodeSink<T0, T1, T2, T3>
{
    protected TypedNode(FilePath path) : base(path) { }

    /// <summary>
    /// A DirectoryNode parent passes this cast because DirectoryNode implements INodeOwner; a null
    /// parent gives null.
    /// </summary>
    protected override INodeOwner ParentNode => (INodeOwner)ParentDirectory;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object obj) => obj is TypedNode<T0, T1, T2, T3> other && FilePath.IsSamePath(other.PathValue, PathValue);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool ItemsEqual(TypedNode<T0, T1, T2, T3> left, TypedNode<T0, T1, T2, T3> right) => FilePath.IsSamePath(left.PathValue, right.PathValue);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool ItemsNotEqual(TypedNode<T0, T1, T2, T3> left, TypedNode<T0, T1, T2, T3> right) => FilePath.IsNotSamePath(left.PathValue, right.PathValue);

    #region Object conversion methods

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static string ToDisplayText(TypedNode<T0, T1, T2, T3> node) => node.ToString();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static FilePath GetLocation(TypedNode<T0, T1, T2, T3> node) => node.PathValue;

    #endregion Object conversion methods
}
