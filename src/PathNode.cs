using System;
using System.Runtime.CompilerServices;

public partial class PathNode :
    IPathItem,
    IFileSystemEntry,
    IPathHolder,
    IPathSource<EntryPath, PathResult>,
    INamed<string>,
    IDescribedItem,
    IComparableItem,
    IEquatable<string>,
    IEquatable<EntryPath>
{
    protected internal readonly EntryPath PathValue;

    public PathNode(EntryPath path)
    {
        PathValue = path;
    }

    public EntryPath Path => PathValue;

    public virtual string Name => EntryPath.GetFileName(PathValue.Value).ToString();

    public string FileNameWithoutExtension => System.IO.Path.GetFileNameWithoutExtension(PathValue.Value) ?? "";

    public string FullPath => PathValue.Value;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object obj) => obj is IPathItem other && EntryPath.AreEqual(((IPathSource<EntryPath, PathResult>)other).SourcePath, PathValue);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool AreEqual(PathNode left, PathNode right) => EntryPath.AreEqual(left.PathValue, right.PathValue);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool AreNotEqual(PathNode left, PathNode right) => EntryPath.AreNotEqual(left.PathValue, right.PathValue);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static string ToText(PathNode node) => node.ToString();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static EntryPath GetPath(PathNode node) => node.PathValue;
}
