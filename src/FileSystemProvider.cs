using System.Collections.Generic;
using System.IO;
using System.Linq;

public class FileSystemProvider : FileSystemProviderBase, IDirectoryEntryProvider, IFileEntryProvider, IEntryProvider, IPathProvider, ChildrenCombiner
{
    private static FileSystemProvider instance;

    public static FileSystemProvider Instance => instance ?? (instance = new FileSystemProvider());

    public override EntryKind Kind => EntryKind.Physical;

    public override FeatureFlags SupportedFeatures
    {
        get
        {
            if (!DarkModeSupport.IsWindows)
            {
                return FeatureFlags.Read | FeatureFlags.Write | FeatureFlags.Enumerate | FeatureFlags.Watch | FeatureFlags.CaseSensitive | FeatureFlags.Links;
            }
            return FeatureFlags.Read | FeatureFlags.Write | FeatureFlags.Enumerate | FeatureFlags.Watch | FeatureFlags.CaseInsensitive | FeatureFlags.Links;
        }
    }

    public override PathCheckKind DefaultRoot => EntryPath.DefaultCheckKind;

    public override bool IsDirectoryName(string path)
    {
        return DirectoryNode.DirectoryExists(path);
    }

    public override bool IsFileName(string path)
    {
        return PhysicalFileInfo.Exists2(path);
    }

    public override bool TryGetEntry(string path, EntryMode mode, out EntryResult result, bool checkExists = true)
    {
        return TryGetEntryInternal(path, EntryTarget.Directory, mode, out result, checkExists);
    }

    public override bool TryGetEntryInternal(string path, EntryTarget target, EntryMode mode, out EntryResult result, bool checkExists = true)
    {
        if (string.IsNullOrEmpty(path) || target == EntryTarget.None)
        {
            result = new EntryResult(path ?? "", null, null, null, null);
            return false;
        }
        if (mode == EntryMode.None)
        {
            result = new EntryResult(path, LinkKind.None, "", "", "");
            return true;
        }

        FileSystemInfo link = null;
        FileSystemInfo finalTarget = null;
        bool directoryExists = false;
        bool fileExists = false;
        bool needsLink = EnumUtil.HasAnyFlag(mode, EntryMode.LinkTarget | EntryMode.ResolvedTarget | EntryMode.LinkType);
        bool resolved = false;
        if (EnumUtil.HasFlag(target, EntryTarget.Directory))
        {
            if (checkExists && Directory.Exists(path))
            {
                directoryExists = true;
            }
            if (!checkExists || directoryExists)
            {
                if (needsLink)
                {
                    link = Directory.ResolveLinkTarget(path, false);
                    resolved = true;
                }
                if (!needsLink || link != null)
                {
                    if (EnumUtil.HasFlag(mode, EntryMode.FinalTarget))
                    {
                        finalTarget = Directory.ResolveLinkTarget(path, true);
                        resolved = true;
                    }
                }
            }
        }
        if (!resolved && EnumUtil.HasFlag(target, EntryTarget.File))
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
                    if (EnumUtil.HasFlag(mode, EntryMode.FinalTarget))
                    {
                        finalTarget = File.ResolveLinkTarget(path, true);
                    }
                }
            }
        }

        string linkTarget = link?.FullName;
        LinkKind? linkKind = null;
        if (EnumUtil.HasFlag(mode, EntryMode.LinkType))
        {
            linkKind = link == null ? LinkKind.None : LinkKind.SymbolicLink;
            if (linkKind == LinkKind.SymbolicLink && DarkModeSupport.IsWindows && NativeFileReader.TryQueryStatus(EntryPath.Parse(path), out FileStatus status, false))
            {
                linkKind = NativeFileReader.ClassifyStatus(status);
            }
        }

        string resolvedTarget = null;
        if (!string.IsNullOrEmpty(linkTarget) && EnumUtil.HasFlag(mode, EntryMode.ResolvedTarget))
        {
            EntryPath entryPath = EntryPath.Parse(path);
            resolvedTarget = EntryPath.IsFullPath(linkTarget, DefaultRoot)
                ? linkTarget
                : EntryPath.Resolve(linkTarget, EntryPath.ToPathString(entryPath.Parent), PathCheckKind.None, false);
        }

        result = new EntryResult(path, linkKind, linkTarget, resolvedTarget, finalTarget?.FullName);
        return true;
    }

    public override IEnumerable<string> EnumerateDirectoryPaths(EntryPath path, EnumerationOptionsArg options = default)
    {
        return EnumeratePaths(path, options, EntryTarget.Directory, path.ThrowErrors);
    }

    public IEnumerable<DirectoryNode> EnumerateFileEntries(EntryPath path, EnumerationOptionsArg options = default, IDirectoryValidator<DirectoryNode> validator = null)
    {
        return CreateEntries(EnumerateDirectoryPaths(path, options), validator);
    }

    public override IEnumerable<string> EnumerateFilePaths(EntryPath path, EnumerationOptionsArg options = default)
    {
        return EnumeratePaths(path, options, EntryTarget.File, path.ThrowErrors);
    }

    public IEnumerable<PhysicalFileInfo> EnumerateDirectoryEntries(EntryPath path, EnumerationOptionsArg options = default, IFileValidator<PhysicalFileInfo> validator = null)
    {
        return CreateEntries(EnumerateFilePaths(path, options), validator);
    }

    private static IEnumerable<string> EnumeratePaths(EntryPath path, EnumerationOptionsArg options, EntryTarget target, bool throwErrors = false)
    {
        IEntryEnumerator enumerator = new EntryEnumerator(path, options.Filter, options.Context, throwErrors);
        return enumerator.Enumerate(target);
    }

    private static IEnumerable<T> CreateEntries<T>(IEnumerable<string> paths, IEntryValidator<T> validator = null) where T : FileSystemNode, IPathFactory<T>
    {
        IEnumerable<T> entries = paths.Select(entryPath => T.Create(entryPath));
        if (validator != null)
        {
            return entries.Where(validator.Validate);
        }
        return entries;
    }

    public string GetCurrentDirectory()
    {
        return EntryPath.ToPathString(DirectoryNode.CurrentPath());
    }

    public string CombinePath(string path, string basePath = null)
    {
        return EntryPath.Resolve(path, basePath, PathCheckKind.None, null);
    }

    public static IEnumerable<string> EnumerateDirectoriesRaw(string path, string pattern, EnumerationOptions options)
    {
        return Directory.EnumerateDirectories(path, pattern, options);
    }

    public static IEnumerable<string> EnumerateFilesRaw(string path, string pattern, EnumerationOptions options)
    {
        return Directory.EnumerateFiles(path, pattern, options);
    }
}
