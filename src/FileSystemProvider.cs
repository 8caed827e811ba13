/*
 * Exposes the physical file system as a node source. One lazily created shared instance answers
 * existence checks, resolves link information for a path, and enumerates directories or files.
 * Each enumeration call builds a new EntryEnumerator. When entry objects are wanted, each returned
 * path is mapped through the node type's static FromPath factory and an optional filter. Link
 * resolution tries directories first and files only when no directory resolution ran, then packs
 * the link kind, immediate target, normalized target and final target into a TagValue.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class FileSystemProvider : PatternMatcher, ITextTransform, IGlobSource, IProviderSet, IFileTypeResolver, ISourceMerger, INodeCore<FileSystemProvider, FileSystemNode, DirectoryNode, PhysicalFileInfo>
{
    private static FileSystemProvider instance;

    /// <summary>
    /// Created on first access and reused for every later read.
    /// </summary>
    public static FileSystemProvider Instance => instance ?? (instance = new FileSystemProvider());

    public override Stage3 Source => Stage3.Links;

    public override AccessFlags2 Capabilities
    {
        get
        {
            if (!PlatformInfo.Windows)
            {
                return AccessFlags2.FileNameLengthIsReparseDataSize;
            }
            return AccessFlags2.PrivateDataStreamsAreReparsePoints;
        }
    }

    public override SearchMode Diagnostics => FilePath.PlatformStyle;

    public override bool IsKnownName(string path)
    {
        return DirectoryNode.DirectoryExists(path);
    }

    public override bool IsKnownExtension(string path)
    {
        return PhysicalFileInfo.Exists2(path);
    }

    /// <summary>
    /// Forwards with Priority3.Both so that both directories and files are considered.
    /// </summary>
    public override bool __ncbe8920e023c6716ded61855(string path, AccessMode mode, out TagValue result, bool checkExists = true)
    {
        return __n2cbec6f4f63a3e4ab89d80b1(path, Priority3.Both, mode, out result, checkExists);
    }

    /// <summary>
    /// Fills result with link details for path and returns whether the path could be examined. A
    /// null or empty path, or a Priority3.Unknown target, returns false with a TagValue holding
    /// only the path, or an empty string for null. AccessMode.None returns true with PathStyle.None
    /// and empty strings, without touching the file system.
    /// </summary>
    public override bool __n2cbec6f4f63a3e4ab89d80b1(string path, Priority3 target, AccessMode mode, out TagValue result, bool checkExists = true)
    {
        if (string.IsNullOrEmpty(path) || target == Priority3.Unknown)
        {
            result = new TagValue(path ?? "", null, null, null, null);
            return false;
        }
        if (mode == AccessMode.None)
        {
            result = new TagValue(path, PathStyle.None, "", "", "");
            return true;
        }

        FileSystemInfo link = null;
        FileSystemInfo finalTarget = null;
        bool directoryExists = false;
        bool fileExists = false;
        // AnyLink asks whether the entry itself is a link. When it is requested and the entry
        // turns out not to be a link, Final resolution is skipped as well.
        bool needsLink = EnumUtil.HasAnyFlag(mode, AccessMode.AnyLink);
        bool resolved = false;
        if (EnumUtil.HasFlag(target, Priority3.Directories))
        {
            if (checkExists && Directory.Exists(path))
            {
                directoryExists = true;
            }
            // With checkExists false the existence test is skipped and the path is resolved as a
            // directory regardless.
            if (!checkExists || directoryExists)
            {
                if (needsLink)
                {
                    link = Directory.ResolveLinkTarget(path, false);
                    resolved = true;
                }
                if (!needsLink || link != null)
                {
                    if (EnumUtil.HasFlag(mode, AccessMode.Final))
                    {
                        // ResolveLinkTarget with returnFinalTarget true follows the whole chain of
                        // links to the last target.
                        finalTarget = Directory.ResolveLinkTarget(path, true);
                        resolved = true;
                    }
                }
            }
        }
        // Files are tried only when no directory resolution ran. An existing directory with
        // neither AnyLink nor Final set still falls through to this branch. A directory whose
        // AnyLink lookup found no link does not.
        if (!resolved && EnumUtil.HasFlag(target, Priority3.Files))
        {
            if (checkExists && File.Exists(path))
            {
                fileExists = true;
            }
            if (!checkExists || fileExists)
            {
                if (needsLink)
                {
                    link = File.ResolveLinkTarget(path, false);
                }
                if (!needsLink || link != null)
                {
                    if (EnumUtil.HasFlag(mode, AccessMode.Final))
                    {
                        finalTarget = File.ResolveLinkTarget(path, true);
                    }
                }
            }
        }

        string linkTarget = link?.FullName;
        PathStyle? linkKind = null;
        // When Links is requested, a non-link is marked PathStyle.None and a link PathStyle.Link.
        // On Windows, if the native status can be read, ClassifyStatus refines the kind of the
        // link.
        if (EnumUtil.HasFlag(mode, AccessMode.Links))
        {
            linkKind = link == null ? PathStyle.None : PathStyle.Link;
            if (linkKind == PathStyle.Link && PlatformInfo.Windows && NativeFileReader.TryQueryStatus(FilePath.FromString(path), out ProjectFileInfo status, false))
            {
                linkKind = NativeFileReader.ClassifyStatus(status);
            }
        }

        string resolvedTarget = null;
        // FollowLink fills the resolved target. A target that looks relative is kept as it is; any
        // other target is normalized against the directory that contains path.
        if (!string.IsNullOrEmpty(linkTarget) && EnumUtil.HasFlag(mode, AccessMode.FollowLink))
        {
            FilePath entryPath = FilePath.FromString(path);
            resolvedTarget = FilePath.IsRelativeLike(linkTarget, Diagnostics)
                ? linkTarget
                : FilePath.NormalizeFullPath(linkTarget, FilePath.ToStringOrEmpty(entryPath.Directory), SearchMode.NoTilde, false);
        }

        // Parts whose AccessMode flag was not set, or whose lookup did not run, stay null in the
        // result.
        result = new TagValue(path, linkKind, linkTarget, resolvedTarget, finalTarget?.FullName);
        return true;
    }

    /// <summary>
    /// Enumerates directories; errors are thrown only when path is empty, because path.IsEmpty is
    /// passed as throwErrors.
    /// </summary>
    public override IEnumerable<string> EnumerateMatches(FilePath path, NodeKey options = default)
    {
        return EnumeratePaths(path, options, Priority3.Directories, path.IsEmpty);
    }

    /// <summary>
    /// Wraps each directory path as a DirectoryNode and, if a validator is given, keeps only the
    /// entries it accepts. The mapping is deferred until the result is enumerated.
    /// </summary>
    public IEnumerable<DirectoryNode> EnumerateFileEntries(FilePath path, NodeKey options = default, IFileFilter<DirectoryNode> validator = null)
    {
        return CreateEntries(EnumerateMatches(path, options), validator);
    }

    /// <summary>
    /// Enumerates files, with the same rule as directories: errors are thrown only for an empty
    /// path.
    /// </summary>
    public override IEnumerable<string> EnumerateEntries(FilePath path, NodeKey options = default)
    {
        return EnumeratePaths(path, options, Priority3.Files, path.IsEmpty);
    }

    public IEnumerable<PhysicalFileInfo> EnumerateDirectoryEntries(FilePath path, NodeKey options = default, IDirectoryFilter<PhysicalFileInfo> validator = null)
    {
        return CreateEntries(EnumerateEntries(path, options), validator);
    }

    /// <summary>
    /// The node key's Name becomes the glob filter and its Flags the enumerator context.
    /// </summary>
    private static IEnumerable<string> EnumeratePaths(FilePath path, NodeKey options, Priority3 target, bool throwErrors = false)
    {
        SearchEnumeratorBase enumerator = new EntryEnumerator(path, options.Name, options.Flags, throwErrors);
        return enumerator.Enumerate(target);
    }

    /// <summary>
    /// T.FromPath is a call to a static interface member, resolved for each node type through
    /// IEntryFactoryBase&lt;T&gt;.
    /// </summary>
    private static IEnumerable<T> CreateEntries<T>(IEnumerable<string> paths, IEntryFilterBase<T> validator = null) where T : FileSystemNode, IEntryFactoryBase<T>
    {
        IEnumerable<T> entries = paths.Select(entryPath => T.FromPath(entryPath));
        if (validator != null)
        {
            return entries.Where(validator.Validate);
        }
        return entries;
    }

    /// <summary>
    /// Returns the current directory as a string, or an empty string when none is returned.
    /// </summary>
    public string Build()
    {
        return FilePath.ToStringOrEmpty(DirectoryNode.CurrentPath());
    }

    /// <summary>
    /// Normalizes path to a full path against basePath, passing SearchMode.NoTilde.
    /// </summary>
    public string Combine(string path, string basePath = null)
    {
        return FilePath.NormalizeFullPath(path, basePath, SearchMode.NoTilde, null);
    }

    /// <summary>
    /// Thin wrappers that let EntryEnumerator reach Directory enumeration through the provider;
    /// both return the lazy sequences from Directory.EnumerateDirectories and
    /// Directory.EnumerateFiles.
    /// </summary>
    public static IEnumerable<string> EnumerateDirectoriesRaw(string path, string pattern, EnumerationOptions options)
    {
        return Directory.EnumerateDirectories(path, pattern, options);
    }

    public static IEnumerable<string> EnumerateFilesRaw(string path, string pattern, EnumerationOptions options)
    {
        return Directory.EnumerateFiles(path, pattern, options);
    }
}
