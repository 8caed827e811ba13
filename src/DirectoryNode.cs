/*
 * Wraps one directory path as a tree node that can list its subdirectories and files, create or
 * delete itself on disk, and resolve links to the directory they point at. Static state holds the
 * root-directory provider and a lazily computed root path, which is cleared whenever the provider
 * is replaced. When a directory is created from a template chain, EnsureCreated walks the
 * template's Root chain and this node's ParentDirectory chain in step, copying attributes while
 * their labels and names match. Enumeration options are built once in the static constructor and
 * shared by every listing property.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.FileProviders.Physical;

public partial class DirectoryNode :
    FileSystemNode,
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
    INodeOwner,
    Checkable,
    IEnumerable,
    IAttributedValue,
    ITimestampedValue,
    IDateStamp,
    ICountdown,
    IPathRoot,
    IEnumerable<IFileInfo>,
    IStringBuilderVisitor
{
    /// <summary>
    /// Returns the root directory string; when null, or when it returns null, GetRootPath falls
    /// back to the temporary path.
    /// </summary>
    private static Func<string> _rootDirectoryProvider;
    /// <summary>
    /// Read by CurrentPath; when null, or when it returns null, the process's current directory is
    /// used instead.
    /// </summary>
    private static Func<string> _currentDirectoryProvider;
    /// <summary>
    /// Filled on the first read of Root and reset to default by the RootDirectoryProvider setter,
    /// so the next read calls the new provider.
    /// </summary>
    private static FilePath? _root;
    private static DirectoryNode _cachedRootNode;
    /// <summary>
    /// Recursion stops at depth 40; both option sets skip entries that cannot be opened and skip no
    /// attributes, so hidden and system entries are listed.
    /// </summary>
    private static readonly EnumerationOptions RecursiveEnumeration;
    private static readonly EnumerationOptions NonRecursiveEnumeration;

    /// <summary>
    /// Once set by ResolveDirectory it is never recomputed, so the resolveLinks argument only
    /// matters on the first call.
    /// </summary>
    private DirectoryNode _resolvedDirectory;

    static ColorModel ITimestamped.ReadableTimestamps => ColorModel.All;

    static ColorModel ITimestamped.WritableTimestamps => ColorModel.All;

    static FileAttributes IAttributed.SupportedAttributes =>
        FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.System | FileAttributes.Archive |
        FileAttributes.Normal | FileAttributes.Temporary | FileAttributes.NotContentIndexed;

    /// <summary>
    /// Each read builds a new instance, so two reads are different objects that still compare equal
    /// by path.
    /// </summary>
    public static DirectoryNode Empty => new(FilePath.Empty, false);

    public DirectoryNode(string path) : this(path, false) { }

    public DirectoryNode(string path, bool resolve) : this(FilePath.FromString(path), resolve) { }

    /// <summary>
    /// RefreshedInfo re-reads the disk state first; the as cast yields null if the cached info is
    /// not a DirectoryInfo.
    /// </summary>
    public DirectoryInfo DirectoryInfo => RefreshedInfo as DirectoryInfo;

    /// <summary>
    /// Counts only immediate subdirectories and walks the whole listing on every read; it returns 0
    /// when IsAccessible, which is cached for up to five seconds, is false.
    /// </summary>
    public int SubdirectoryCount => IsAccessible ? Directory.EnumerateDirectories(FilePath.ToStringOrEmpty(PathValue), "*", NonRecursiveEnumeration).Count() : 0;

    /// <summary>
    /// True only when the top level holds at least one file and also at least one subdirectory;
    /// unlike SubdirectoryCount this does not check IsAccessible first.
    /// </summary>
    public bool HasFilesAndFolders =>
        !CoreHelpers.IsNullOrEmpty(Directory.EnumerateFiles(FilePath.ToStringOrEmpty(PathValue), "*", SearchOption.TopDirectoryOnly)) &&
        !CoreHelpers.IsNullOrEmpty(Directory.EnumerateDirectories(FilePath.ToStringOrEmpty(PathValue), "*", SearchOption.TopDirectoryOnly));

    /// <summary>
    /// A null checkExists means Exists is queried, which refreshes the info. Off Windows the
    /// platform LinkTarget is used; on Windows only reparse points are read, first through
    /// NativeFileReader and then through LinkTarget when that returns null.
    /// </summary>
    protected override string ResolveLinkTarget(bool? checkExists = default)
    {
        if (!(checkExists ?? Exists)) return null;

        if (!PlatformInfo.Windows) return SystemInfo.LinkTarget;

        if ((SystemInfo.Attributes & FileAttributes.ReparsePoint) != FileAttributes.ReparsePoint) return null;

        return NativeFileReader.ReadAllText(PathValue, false) ?? SystemInfo.LinkTarget;
    }

    protected internal override DirectoryNode ResolveDirectory(bool? resolveLinks = default)
    {
        return _resolvedDirectory ??= this.ResolveAs<DirectoryNode, DirectoryInfo>(resolveLinks);
    }

    /// <summary>
    /// TryClearReadOnly returns null when ClearReadOnly is not requested, so deletion goes ahead.
    /// It returns false for a read-only entry without Force, which skips deletion. With Silent set,
    /// any exception becomes a false result; without it, exceptions propagate.
    /// </summary>
    public override bool Delete(LayoutFlags options = default)
    {
        try
        {
            var cleared = TryClearReadOnly(Path.path, options);

            if (cleared == false) return false;

            // Without the Recursive flag, the platform call refuses a non-empty directory.
            Directory.Delete(FilePath.ToStringOrEmpty(PathValue), EnumUtil.HasFlag(options, LayoutFlags.Recursive));
            return true;
        }
        catch when (EnumUtil.HasFlag(options, LayoutFlags.Silent))
        {
            return false;
        }
    }

    /// <summary>
    /// Always returns this, even when an exception is swallowed because Silent is set. Attributes
    /// are copied from the template only when its Label matches this Name under
    /// FilePath.DefaultStringComparison; otherwise the directory is just created if it is missing.
    /// </summary>
    public DirectoryNode EnsureCreated(INodeOwner template = null, FeatureFlags2 flags = FeatureFlags2.All, bool allAncestors = false, LayoutFlags options = default)
    {
        try
        {
            var exists = Exists;

            // Drops any bits outside FeatureFlags2.All, so a flags value holding only such bits
            // counts as zero and skips the template path.
            flags &= FeatureFlags2.All;

            if (template != null && flags != 0 && string.Equals(Name, ((ILabelled)template).Label, FilePath.DefaultStringComparison))
            {
                // Count how many ancestors do not exist yet
                var missing = 0;
                // Example: for /a/b/c where only /a exists and allAncestors is false, the loop
                // counts c and b, so missing is 2; an existing directory leaves missing at 0 and
                // nothing is copied.
                if (!exists)
                {
                    if (!allAncestors)
                    {
                        for (var s = PathValue.path; TextUtil.HasContent(s) && !Directory.Exists(s); s = System.IO.Path.GetDirectoryName(s))
                        {
                            missing++;
                        }
                    }

                    // Replaces the cached info with the one for the new directory, so later reads
                    // see it as existing.
                    _systemInfo = Directory.CreateDirectory(FilePath.ToStringOrEmpty(PathValue));
                }

                if (allAncestors || missing > 0)
                {
                    var source = template;
                    var target = this;

                    // With allAncestors, missing stays 0, so every visited level gets
                    // ClearReadOnly|Force. Otherwise the loop stops at level < missing, so only
                    // the newly created levels are visited, with default options. The walk also
                    // ends when either chain runs out or a label stops matching a name.
                    for (var level = 0;
                         source != null && target != null && (allAncestors || level < missing) && string.Equals(((ILabelled)source).Label, target.Name, FilePath.DefaultStringComparison);
                         source = ((IDocumentRoot)source).Root, target = target.ParentDirectory)
                    {
                        FileUtilities.CompareAttributes(source, target, flags, level++ >= missing ? LayoutFlags.ClearReadOnly | LayoutFlags.Force : default);
                    }
                }
            }
            else if (!exists)
            {
                _systemInfo = Directory.CreateDirectory(FilePath.ToStringOrEmpty(PathValue));
            }
        }
        catch when ((options & LayoutFlags.Silent) != 0)
        {
        }

        return this;
    }

    public static bool DirectoryExists(string path)
    {
        return Directory.Exists(path);
    }

    public static Func<string> RootDirectoryProvider
    {
        get => _rootDirectoryProvider;
        // Clearing both caches makes the next Root read call the new provider.
        set
        {
            _rootDirectoryProvider = value;
            CachedRootNode = null;
            _root = default;
        }
    }

    public static Func<string> CurrentDirectoryProvider => _currentDirectoryProvider;

    public static FilePath CurrentPath()
    {
        return FilePath.FromString(CurrentDirectoryProvider?.Invoke() ?? Directory.GetCurrentDirectory());
    }

    /// <summary>Gets the temporary path without its trailing directory separator</summary>
    public static bool TryGetTempPath(out string path)
    {
        // GetTempPath ends with a directory separator, which the Substring drops; any exception
        // yields false with a null path.
        try
        {
            var temp = System.IO.Path.GetTempPath();
            path = temp.Substring(0, temp.Length - 1);
            return true;
        }
        catch
        {
            path = null;
            return false;
        }
    }

    /// <summary>Defaults to the temporary path without its trailing directory separator, unless overridden by <see cref="RootDirectoryProvider"/></summary>
    public static FilePath GetRootPath()
    {
        // Unlike TryGetTempPath, exceptions from the temporary path call are not caught here.
        var path = RootDirectoryProvider?.Invoke();
        if (path == null)
        {
            var temp = System.IO.Path.GetTempPath();
            path = temp.Substring(0, temp.Length - 1);
        }

        return FilePath.FromString(path);
    }

    public static FilePath Root
    {
        get
        {
            // Computed once and reused until RootDirectoryProvider is set again.
            if (!_root.HasValue)
            {
                _root = GetRootPath();
            }

            return _root.Value;
        }
    }

    private static DirectoryNode CachedRootNode
    {
        set => _cachedRootNode = value;
    }

    /// <summary>
    /// IsAccessible is checked when the property is read, but the returned listing is lazy and
    /// touches the disk only when enumerated.
    /// </summary>
    public IEnumerable<string> SubdirectoryPaths => IsAccessible ? Directory.EnumerateDirectories(PathValue.path, "*", NonRecursiveEnumeration)
                                                                 : Array.Empty<string>();

    /// <summary>
    /// Each path is wrapped in a new node without link resolution.
    /// </summary>
    public IEnumerable<DirectoryNode> Subdirectories => SubdirectoryPaths.Select(c => new DirectoryNode(c));

    public IEnumerable<string> FilePaths => IsAccessible ? Directory.EnumerateFiles(PathValue.path, "*", NonRecursiveEnumeration)
                                                         : Array.Empty<string>();

    public IEnumerable<PhysicalFileInfo> Files => FilePaths.Select(c => new PhysicalFileInfo(c));

    #region IEnumerable, IEnumerator

    /// <summary>
    /// As an iterator, nothing runs until the first MoveNext, so Exists is checked then rather than
    /// when GetEnumerator is called.
    /// </summary>
    public IEnumerator<DirectoryNode> GetEnumerator()
    {
        if (!Exists) yield break;

        foreach (var s in FileSystemProvider.Instance.EnumerateFileEntries(PathValue, default, null))
            yield return s;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    IEnumerator<PhysicalFileInfo> IEnumerable<PhysicalFileInfo>.GetEnumerator()
    {
        if (!Exists) yield break;

        foreach (var s in FileSystemProvider.Instance.EnumerateDirectoryEntries(PathValue, default, null))
            yield return s;
    }

    /// <summary>
    /// Both sources are passed as lambdas, so neither listing is built until the merged sequence is
    /// enumerated.
    /// </summary>
    IEnumerable<FileSystemNode> ITreeNode<FileSystemNode>.Children =>
        Exists
            ? ISourceMerger.SelectSources<FileSystemNode, DirectoryNode, PhysicalFileInfo>(Priority3.Both, () => Subdirectories, () => Files)
            : Array.Empty<FileSystemNode>();

    IEnumerator<FileSystemNode> IEnumerable<FileSystemNode>.GetEnumerator()
    {
        return ((ITreeNode<FileSystemNode>)this).Children.GetEnumerator();
    }

    IEnumerator<IFileInfo> IEnumerable<IFileInfo>.GetEnumerator()
    {
        // Yields the same entries as the PhysicalFileInfo enumeration.
        return ((IEnumerable<PhysicalFileInfo>)this).GetEnumerator();
    }

    #endregion IEnumerable, IEnumerator

    public PhysicalFileProvider CreatePhysicalFileProvider(ExclusionFilters exclusions = ExclusionFilters.None)
    {
        return new PhysicalFileProvider(FilePath.ToStringOrEmpty(PathValue), exclusions);
    }

    public override bool Equals(object obj)
    {
        // Only another DirectoryNode can be equal; paths are compared with FilePath.IsSamePath.
        return obj is DirectoryNode other && FilePath.IsSamePath(other.PathValue, PathValue);
    }

    public static DirectoryNode FromPath(string path)
    {
        return new DirectoryNode(path);
    }

    public static DirectoryNode FromFilePath(FilePath path)
    {
        return new DirectoryNode(path, false);
    }

    public static DirectoryNode FromDirectoryInfo(DirectoryInfo info)
    {
        return info is not null ? new DirectoryNode(info, false) : null;
    }

    public static DirectoryNode ParseText(string text, IFormatProvider provider)
    {
        return new DirectoryNode(text);
    }

    public static bool TryParse(string text, IFormatProvider provider, out DirectoryNode result)
    {
        // The provider is not used, and the constructor either returns an instance or throws, so
        // this returns true for any text that does not throw.
        return (result = new DirectoryNode(text)) != null;
    }

    public static DirectoryNode FromPathString(string path)
    {
        return new DirectoryNode(path);
    }

    public static DirectoryNode FromPathValue(FilePath path)
    {
        return new DirectoryNode(path, false);
    }

    public static DirectoryNode FromDirectoryInfoOrNull(DirectoryInfo info)
    {
        return info is not null ? new DirectoryNode(info, false) : null;
    }

    public static string ToPathString(DirectoryNode directory)
    {
        return directory?.ToString();
    }

    public static DirectoryInfo ToDirectoryInfo(DirectoryNode directory)
    {
        return directory?.DirectoryInfo;
    }

    public static DirectoryNode Combine(DirectoryNode directory, string relative)
    {
        return CombineSpan(directory, relative.AsSpan());
    }

    public static DirectoryNode CombineWithPath(DirectoryNode directory, FilePath relative)
    {
        return CombineSpan(directory, relative.PathSpan);
    }

    public static DirectoryNode CombineSpan(DirectoryNode directory, ReadOnlySpan<char> relative)
    {
        // A null directory gives null; a relative part that is empty or only separators returns
        // the same instance instead of a new node.
        if (directory is null) return null;

        return FilePath.IsEmptyOrSeparator(relative, SearchMode.All)
            ? directory
            : new DirectoryNode(directory.Path.JoinSpan(relative, Priority3.First, false), false);
    }

    static DirectoryNode()
    {
        // Both option sets use simple matching, so "*" matches every name without legacy wildcard
        // rules.
        RecursiveEnumeration = new EnumerationOptions
        {
            IgnoreInaccessible = true,
            MatchType = MatchType.Simple,
            RecurseSubdirectories = true,
            MaxRecursionDepth = 40,
            AttributesToSkip = 0
        };
        NonRecursiveEnumeration = new EnumerationOptions
        {
            IgnoreInaccessible = true,
            MatchType = MatchType.Simple,
            RecurseSubdirectories = false,
            AttributesToSkip = 0
        };
    }
}
