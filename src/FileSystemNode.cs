/*
 * Base for file and directory nodes that keeps a lazily created FileSystemInfo and refreshes it on
 * every timestamp, attribute or existence read. The parent node and the link target are each
 * worked out once and cached. Accessibility comes from a five-second expiring cache that, for a
 * link, checks whether the resolved directory exists. The nullable timestamp and attribute
 * overrides feed the interface members of the base class, and a null written to them is ignored.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

///<summary>Represents all things that have an <see cref="FilePath"/>, and can be thought of as a <i>file system entry</i></summary>
public abstract partial class FileSystemNode :
    TypedNode<FileSystemProvider, FileSystemNode, DirectoryNode, PhysicalFileInfo>,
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
    IAttributedValue,
    ITimestampedValue,
    IDateStamp,
    ICountdown,
    IPathRoot
{
    /// <summary>
    /// Created by SystemInfo on first use; subclasses may replace it, as DirectoryNode does after
    /// creating a directory.
    /// </summary>
    protected FileSystemInfo _systemInfo;
    /// <summary>
    /// A null result is not kept, so for a root directory Parent is recomputed on every read.
    /// </summary>
    private DirectoryNode _parent;
    private string _linkTarget;
    /// <summary>
    /// Kept apart from _linkTarget so that a null target still counts as resolved and is not looked
    /// up again.
    /// </summary>
    private bool _linkTargetResolved;
    private readonly ExpiringFunction<FileSystemNode, (bool, bool)> _existenceCache;

    protected FileSystemNode(FilePath p) : base(p)
    {
        // The tuple holds the link flag, also kept in isLink, and then existence, taken from the
        // resolved directory for a link or from this node otherwise. The result is reused for five
        // seconds.
        _existenceCache = new ExpiringFunction<FileSystemNode, (bool, bool)>(
            node => (CoreHelpers.AssignOut(node.IsSymbolicLink, out var isLink),
                isLink
                    ? node.ResolveDirectory(true).Exists
                    : node.Exists), TimeSpan.FromSeconds(5));
    }

    /// <summary>
    /// A DirectoryInfo is chosen unless the node implements IFileEntry. The cached object is not
    /// refreshed here.
    /// </summary>
    public FileSystemInfo SystemInfo => _systemInfo ??= this is not IFileEntry
                                                        ? new DirectoryInfo(FilePath.ToStringOrEmpty(PathValue))
                                                        : new FileInfo(FilePath.ToStringOrEmpty(PathValue));

    public FileSystemInfo RefreshedInfo
    {
        get
        {
            // The SystemInfo getter makes sure the field is set before it is returned.
            SystemInfo.Refresh();
            return _systemInfo;
        }
    }

    ///<summary>Indicates whether this object exists (on disk)</summary>
    public override bool Exists => RefreshedInfo.Exists;

    ///<summary>Returns the nearest ancestor folder</summary>
    public override DirectoryNode Parent
    {
        get
        {
            // A file's parent comes from its DirectoryName; a directory with no Parent, such as a
            // drive root, yields null.
            return _parent ??= SystemInfo switch
            {
                FileInfo file => new DirectoryNode(file.DirectoryName),
                DirectoryInfo { Parent: { } parent } => new DirectoryNode(parent, false),
                _ => null
            };
        }
    }

    /// <summary>Gets the name and file extension of the file system object</summary>
    public override string Name => SystemInfo.Name;

    public virtual bool IsSymbolicLink
    {
        get
        {
            // Off Windows a link is any entry whose cached target is non-null.
            if (!PlatformInfo.Windows)
                return CachedLinkTarget != null;

            // The attributes are refreshed; a negative value is rejected before the reparse bit is
            // tested, and the target is read without an existence check.
            return (int)CoreHelpers.AssignOut(RefreshedInfo.Attributes, out FileAttributes attributes) >= 0
                && (attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint
                && GetLinkTarget(true) != null;
        }
    }

    protected string CachedLinkTarget
    {
        get
        {
            // This and GetLinkTarget share one flag, so whichever runs first fixes the value, and
            // later checkExists arguments have no effect.
            if (!_linkTargetResolved)
            {
                _linkTargetResolved = true;
                return _linkTarget = ResolveLinkTarget();
            }

            return _linkTarget;
        }
    }

    protected string GetLinkTarget(bool? checkExists = default)
    {
        if (!_linkTargetResolved)
        {
            _linkTargetResolved = true;
            return _linkTarget = ResolveLinkTarget(checkExists);
        }

        return _linkTarget;
    }

    protected virtual string ResolveLinkTarget(bool? checkExists = default)
    {
        // When checkExists is null, Exists decides, which refreshes the info.
        return !(checkExists ?? Exists) ? null : SystemInfo.LinkTarget;
    }

    /// <summary>
    /// May be out of date by up to five seconds after the disk changes.
    /// </summary>
    public bool IsAccessible => _existenceCache.Get(this).Item2;

    #region System.IO properties

    protected override DateTime? CreationTimeOrNull
    {
        get => CreationTimeUtc;
        // A null value is ignored, so the nullable form can never clear a timestamp; the getter
        // never returns null.
        set
        {
            if (value.HasValue)
            {
                CreationTimeUtc = value.Value;
            }
        }
    }

    /// <summary>Gets the creation time, in coordinated universal time (UTC), of the current file or directory</summary>
    [JsonPropertyName("")]
    public DateTime CreationTimeUtc
    {
        get => RefreshedInfo.CreationTimeUtc;
        // Writes through the cached info without a refresh; only the getter re-reads the disk.
        set => SystemInfo.CreationTimeUtc = value;
    }

    protected override DateTime? LastWriteTimeOrNull
    {
        get => LastWriteTimeUtc;
        set
        {
            if (value.HasValue)
            {
                LastWriteTimeUtc = value.Value;
            }
        }
    }

    /// <summary>Gets the time when the current file or directory was last written to, in coordinated universal time (UTC)</summary>
    [JsonPropertyName("")]
    public DateTime LastWriteTimeUtc
    {
        get => RefreshedInfo.LastWriteTimeUtc;
        set => SystemInfo.LastWriteTimeUtc = value;
    }

    protected override DateTime? LastAccessTimeOrNull
    {
        get => LastAccessTimeUtc;
        set
        {
            if (value.HasValue)
            {
                LastAccessTimeUtc = value.Value;
            }
        }
    }

    /// <summary>Gets the time when the current file or directory was last accessed, in coordinated universal time (UTC)</summary>
    [JsonPropertyName("")]
    public DateTime LastAccessTimeUtc
    {
        get => RefreshedInfo.LastAccessTimeUtc;
        set => SystemInfo.LastAccessTimeUtc = value;
    }

    protected override FileAttributes? AttributesOrNull
    {
        get => Attributes;
        set
        {
            if (value.HasValue)
            {
                Attributes = value.Value;
            }
        }
    }

    /// <summary>Gets or sets the attributes of the current file or directory</summary>
    [JsonPropertyName("")]
    public FileAttributes Attributes
    {
        get => RefreshedInfo.Attributes;
        set => SystemInfo.Attributes = value;
    }

    #endregion System.IO properties

    /// <summary>
    /// Returns null when ClearReadOnly is not requested, false when the entry is read-only and
    /// Force is absent, and true otherwise. Because ReadOnly is known to be set at that point, the
    /// XOR clears only that bit. Exceptions from the attribute calls propagate.
    /// </summary>
    public static bool? TryClearReadOnly(string path, LayoutFlags options)
    {
        if ((options & LayoutFlags.ClearReadOnly) == 0)
            return null;

        var attributes = File.GetAttributes(path);

        var isReadOnly = (attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;

        if (isReadOnly && (options & LayoutFlags.Force) == 0)
            return false;

        if (isReadOnly)
            File.SetAttributes(path, attributes ^ FileAttributes.ReadOnly);

        return true;
    }

    public override bool Equals(object obj)
    {
        return obj is FileSystemNode other && FilePath.IsSamePath(other.PathValue, PathValue);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool NodesEqual(FileSystemNode left, FileSystemNode right)
        => left is null && right is null || left is not null && right is not null && FilePath.IsSamePath(left.PathValue, right.PathValue);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool NodesNotEqual(FileSystemNode left, FileSystemNode right)
        => (left is not null || right is not null) && (left is null || right is null || !FilePath.IsSamePath(left.PathValue, right.PathValue));

    /// <summary>
    /// A null node throws a NullReferenceException.
    /// </summary>
    public static string FormatNode(FileSystemNode node) => node.ToString();

    public static FilePath GetPathValue(FileSystemNode node) => node.PathValue;
}
