using System.Runtime.CompilerServices;

public abstract partial class TypedNode<T0, T1, T2, T3> :
    NodeBase,
    IGenericNode<T0, T1, T2, T3>,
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
    IMetadataItem,
    IItemCollection<T2>
    where T0 : class, IRootNode<T0, T1, T2, T3>
    where T1 : class, IGenericNode<T0, T1, T2, T3>
    where T2 : class, T1, IBranchNode<T0, T1, T2, T3>, IChildContainer<T2>
    where T3 : class, T1, ILeafNode<T0, T1, T2, T3>
{
    protected TypedNode(EntryPath path) : base(path) { }

    protected override INodeBase ParentNode => (INodeBase)ParentDirectory;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object obj) => obj is TypedNode<T0, T1, T2, T3> other && EntryPath.AreEqual(other.PathValue, PathValue);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool ItemsEqual(TypedNode<T0, T1, T2, T3> left, TypedNode<T0, T1, T2, T3> right) => EntryPath.AreEqual(left.PathValue, right.PathValue);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool ItemsNotEqual(TypedNode<T0, T1, T2, T3> left, TypedNode<T0, T1, T2, T3> right) => EntryPath.AreNotEqual(left.PathValue, right.PathValue);

    #region Object conversion methods

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static string ToDisplayText(TypedNode<T0, T1, T2, T3> node) => node.ToString();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static EntryPath GetLocation(TypedNode<T0, T1, T2, T3> node) => node.PathValue;

    #endregion Object conversion methods
}
