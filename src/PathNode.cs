/*
 * Holds one fixed FilePath and derives its name strings from it. Equality compares that path with
 * FilePath.IsSamePath against any IEntryFilter that exposes a record path.
 */
using System;
using System.Runtime.CompilerServices;

public partial class PathNode :
    IEntryFilter,
    IDisposableEntry,
    IAnnotated,
    IRecordSource<FilePath, EntryKey>,
    IIndexed<string>,
    ILabelled,
    IBaseLabel,
    IEquatable<string>,
    IEquatable<FilePath>
{
    /// <summary>
    /// Set only in the constructor; every equality check and derived name reads it.
    /// </summary>
    protected internal readonly FilePath PathValue;

    public PathNode(FilePath path)
    {
        PathValue = path;
    }

    public FilePath Path => PathValue;

    public virtual string Name => FilePath.GetFileName(PathValue.path).ToString();

    /// <summary>
    /// The platform call returns null only for a null path, and the ?? turns that into an empty
    /// string.
    /// </summary>
    public string FileNameWithoutExtension => System.IO.Path.GetFileNameWithoutExtension(PathValue.path) ?? "";

    public string FullPath => PathValue.path;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object obj) => obj is IEntryFilter other && FilePath.IsSamePath(((IRecordSource<FilePath, EntryKey>)other).Record, PathValue);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool AreEqual(PathNode left, PathNode right) => FilePath.IsSamePath(left.PathValue, right.PathValue);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool AreNotEqual(PathNode left, PathNode right) => FilePath.IsNotSamePath(left.PathValue, right.PathValue);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static string ToText(PathNode node) => node.ToString();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static FilePath GetPath(PathNode node) => node.PathValue;
}
