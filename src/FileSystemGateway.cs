/*
 * Supplies the file-system side of path matching: existence checks, link inspection and
 * enumeration of directory or file paths, through a shared, lazily created instance. Each
 * enumeration call builds a new DirectoryEnumerator from the root and the key's name and flags;
 * the resulting paths can be turned into entry objects by a selector cached per entry type and an
 * optional filter. Link inspection tries directories before files and reports the immediate
 * target, its full form and the final target in one TagValue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public partial class FileSystemGateway: PatternMatcher, ITextTransform, IGlobSource, IProviderSet, IFileTypeResolver, ISourceMerger {
    private static FileSystemGateway instance;

    /// <summary>
    /// The instance is created on the first read and reused after that.
    /// </summary>
    public static FileSystemGateway Instance  {
        get {return instance ?? (instance = new FileSystemGateway());}
    }
    public override Stage3 Source {
        get {return Stage3.Links;}
    }
    public override AccessFlags2 Capabilities {
        // The reported capability flag differs between Windows and other platforms.
        get {return PlatformInfo.Windows? AccessFlags2.PrivateDataStreamsAreReparsePoints: AccessFlags2.FileNameLengthIsReparseDataSize;}
    }
    public override SearchMode Diagnostics {
        get {return FilePath.PlatformStyle;}
    }
    public override bool IsKnownName(string path) {
        return DirectoryEntry.DirectoryExists(path);
    }
    public override bool IsKnownExtension(string path) {
        return AppPath.FileExists(path);
    }
    /// <summary>
    /// Inspects the path as either a directory or a file.
    /// </summary>
    public override bool __ncbe8920e023c6716ded61855(string path, AccessMode mode, out TagValue info, bool checkExists = true) => __n2cbec6f4f63a3e4ab89d80b1(path, Priority3.Both, mode, out info, checkExists);
    /// <summary>
    /// Returns false only for a null or empty path or when no kinds are requested; every other case
    /// fills info and returns true, even when nothing exists at the path.
    /// </summary>
    public override bool __n2cbec6f4f63a3e4ab89d80b1(string path, Priority3 kinds, AccessMode mode, out TagValue info, bool checkExists = true) {
        if (string.IsNullOrEmpty(path) || kinds == 0) {info = new TagValue(path ?? "", null, null, null, null);return false;}
        // Mode zero asks for nothing, so info carries PathStyle.None and empty strings and no
        // file-system calls are made.
        if (mode == 0) {info = new TagValue(path, PathStyle.None, "", "", "");return true;}
        FileSystemInfo link = null, finalTarget = null;
        bool isDirectory = false, isFile = false, resolveLink = EnumHelpers.HasAnyFlags (mode, AccessMode.AnyLink), resolved = false;
        // With checkExists set, links are resolved only when the directory exists; without it,
        // resolution is attempted regardless.
        if (EnumHelpers.klm (kinds, Priority3.Directories)) {
            if (checkExists && Directory.Exists(path)) {isDirectory = true;}
            if (!checkExists | isDirectory) {
                if (resolveLink) {
                    link = Directory.ResolveLinkTarget (path, returnFinalTarget: false);resolved = true;
                }
                // The final target is resolved only when link reading was not requested, or when
                // it was and found a link.
                if (!resolveLink || link != null) {
                    if (EnumHelpers.klm (mode, AccessMode.Final)) {
                        finalTarget = Directory.ResolveLinkTarget (path, returnFinalTarget: true);resolved = true;
                    }
                }
            }
        }
        // The file branch runs only when the directory branch made no ResolveLinkTarget call, so a
        // path handled as a directory is never probed as a file.
        if (!resolved && EnumHelpers.klm (kinds, Priority3.Files)) {
            if (checkExists && File.Exists(path)) {
                isFile = true;
            }
            if (!checkExists | isFile) {
                if (resolveLink) {
                    link = File.ResolveLinkTarget (path, returnFinalTarget: false);
                }
                if (!resolveLink || link != null) {
                    if (EnumHelpers.klm (mode, AccessMode.Final)) {
                        finalTarget = File.ResolveLinkTarget (path, returnFinalTarget: true);
                    }
                }
            }
        }
        string linkTarget = link?.FullName;
        PathStyle? style = null;
        // The style is set only when Links is requested; on Windows a link's style is refined from
        // the bytes FileHandleReader reads for it.
        if (EnumHelpers.klm (mode, AccessMode.Links)) {
            style = link == null? PathStyle.None: PathStyle.Link;
            if (style == PathStyle.Link && PlatformInfo.Windows && FileHandleReader.TryReadBytes(FilePath.FromString(path), out ProjectFileInfo fileInfo, false)) {style = FileHandleReader.ToStatusKind(fileInfo);}
        }
        string fullTarget = null;
        // The full target is computed only when a link target exists and FollowLink is requested,
        // using the link's own directory as the base for normalization.
        if (!string.IsNullOrEmpty(linkTarget) && EnumHelpers.klm (mode, AccessMode.FollowLink)) {
            FilePath source = FilePath.FromString(path);
            fullTarget = FilePath.IsRelativeLike(linkTarget, Diagnostics) ? linkTarget : FilePath.NormalizeFullPath(linkTarget, FilePath.ToStringOrEmpty(source.Directory), SearchMode.NoTilde, false);
        }
        info = new TagValue(path, style, linkTarget, fullTarget, finalTarget?.FullName);
        return true;
    }
    /// <summary>
    /// Lists directory paths; an empty root is passed on as isEmptyRoot.
    /// </summary>
    public override IEnumerable <string> EnumerateMatches(FilePath root, NodeKey key = default) {
        return EnumeratePaths(root, key, Priority3.Directories, root.IsEmpty);
    }
    public IEnumerable <DirectoryEntry> EnumerateFiles(FilePath root, NodeKey key = default, IFileFilter <DirectoryEntry> filter = null) {
        return ToEntries <DirectoryEntry> (EnumerateMatches(root, key), filter);
    }
    /// <summary>
    /// Lists file paths, otherwise the same as EnumerateMatches.
    /// </summary>
    public override IEnumerable <string> EnumerateEntries(FilePath root, NodeKey key = default) {
        return EnumeratePaths(root, key, Priority3.Files, root.IsEmpty);
    }
    public IEnumerable <AppPath> EnumerateFileEntries(FilePath root, NodeKey key = default, IDirectoryFilter <AppPath> filter = null) {
        return ToEntries <AppPath> (EnumerateEntries(root, key), filter);
    }
    private static IEnumerable <string> EnumeratePaths(FilePath root, NodeKey key, Priority3 kinds, bool isEmptyRoot = false) {
        DirectoryEnumerator enumerator = new DirectoryEnumerator (root, key.Name, key.Flags, isEmptyRoot);
        return ((SearchEnumeratorBase) enumerator).Enumerate(kinds);
    }
    private static IEnumerable <TEntry> ToEntries <TEntry> (IEnumerable <string> paths, IEntryFilterBase <TEntry> filter = null) where TEntry: FileSystemEntry, IEntryFactoryBase <TEntry> {
        // The selector for each entry type is taken from the cache instance on first use and
        // stored for later calls.
        IEnumerable <TEntry> entries = paths.Select (ConverterCache<TEntry>.Selector ?? (ConverterCache<TEntry>.Selector = ConverterCache<TEntry>.Instance.rul));
        // The filter is applied with Where, so it runs per entry only as the sequence is
        // enumerated.
        return filter != null ? entries.Where (filter.Validate): entries;
    }
    /// <summary>
    /// The current path as a string, or an empty string when it has none.
    /// </summary>
    public string Build() {
        return FilePath.ToStringOrEmpty (DirectoryEntry.CurrentPath);
    }
    /// <summary>
    /// Normalizes the path against basePath in NoTilde mode.
    /// </summary>
    public string Combine(string path, string basePath = null) {
        return FilePath.NormalizeFullPath (path, basePath, SearchMode.NoTilde);
    }
    public static IEnumerable <string> EnumerateDirectoriesNative(string path, string pattern, EnumerationOptions options) => Directory.EnumerateDirectories (path, pattern, options);
    public static IEnumerable <string> EnumerateFilesNative(string path, string pattern, EnumerationOptions options) => Directory.EnumerateFiles (path, pattern, options);
    public FileSystemGateway() {
    }
    [Serializable]
    private sealed partial class ConverterCache <TEntry> where TEntry : FileSystemEntry, IEntryFactoryBase <TEntry>
    {
        internal static readonly ConverterCache<TEntry> Instance;
        internal static Func<string, TEntry> Selector;

        /// <summary>
        /// The static constructor runs once per closed entry type, giving each TEntry its own
        /// Instance.
        /// </summary>
        static ConverterCache() {Instance = new ConverterCache<TEntry>();}
        public ConverterCache() {}
    }
}
