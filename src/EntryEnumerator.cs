using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

public class EntryEnumerator : EntryEnumeratorBase<FileSystemProvider, FileSystemNode, DirectoryNode, PhysicalFileInfo>
{
    private EnumerationOptions recursiveDirectoryOptions;
    private EnumerationOptions directoryOptions;
    private EnumerationOptions recursiveFileOptions;
    private EnumerationOptions fileOptions;

    public EntryEnumerator(EntryPath path, EnumerationFilter filter, EnumerationContext context, bool throwErrors = true)
        : base(FileSystemProvider.Instance, path, filter, context, throwErrors)
    {
    }

    protected override bool IsDirectoryMatch(EntryResult entry)
    {
        return SpanHelper.MatchDirectory(FilterKind, entry.Path, false, entry.LinkTarget);
    }

    protected override bool IsFileMatch(EntryResult entry)
    {
        return SpanHelper.MatchFile(FilterKind, entry.Path, false, entry.LinkTarget);
    }

    protected override bool ReturnSpecialDirectories => true;

    protected override IEnumerable<string> EnumerateDirectories(string path, string pattern = null)
    {
        try
        {
            return FileSystemProvider.EnumerateDirectoriesRaw(path, pattern ?? "*", DirectoryEnumerationOptions);
        }
        catch (DirectoryNotFoundException) when (!ThrowErrors)
        {
        }
        return Array.Empty<string>();
    }

    protected override IEnumerable<string> EnumerateFiles(string path, string pattern = null)
    {
        try
        {
            return FileSystemProvider.EnumerateFilesRaw(path, pattern ?? "*", FileEnumerationOptions);
        }
        catch (DirectoryNotFoundException) when (!ThrowErrors)
        {
        }
        return Array.Empty<string>();
    }

    protected override IEnumerable<string> EnumerateRecursiveDirectories(string path, string pattern = null)
    {
        try
        {
            return FileSystemProvider.EnumerateDirectoriesRaw(path, pattern ?? "*", RecursiveDirectoryOptions);
        }
        catch (DirectoryNotFoundException) when (!ThrowErrors)
        {
        }
        return Array.Empty<string>();
    }

    protected override IEnumerable<string> EnumerateRecursiveFiles(string path, string pattern = null)
    {
        try
        {
            return FileSystemProvider.EnumerateFilesRaw(path, pattern ?? "*", RecursiveFileOptions);
        }
        catch (DirectoryNotFoundException) when (!ThrowErrors)
        {
        }
        return Array.Empty<string>();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private bool ShouldSkipReparsePoints(bool directories)
    {
        if (!IgnoreLinks)
        {
            return false;
        }
        if ((ushort)FilterKind == 0)
        {
            return true;
        }
        return directories ? IgnoreDirectoryLinks : IgnoreFileLinks;
    }

    private EnumerationOptions RecursiveDirectoryOptions => recursiveDirectoryOptions ?? (recursiveDirectoryOptions = CreateOptions(true, true));

    private EnumerationOptions DirectoryEnumerationOptions => directoryOptions ?? (directoryOptions = CreateOptions(true, false));

    private EnumerationOptions RecursiveFileOptions => recursiveFileOptions ?? (recursiveFileOptions = CreateOptions(false, true));

    private EnumerationOptions FileEnumerationOptions => fileOptions ?? (fileOptions = CreateOptions(false, false));

    private EnumerationOptions CreateOptions(bool directories, bool recursive)
    {
        return new EnumerationOptions
        {
            AttributesToSkip = ShouldSkipReparsePoints(directories) ? FileAttributes.ReparsePoint : default,
            IgnoreInaccessible = !ThrowErrors,
            MatchCasing = CaseSensitive ? MatchCasing.CaseSensitive : MatchCasing.PlatformDefault,
            ReturnSpecialDirectories = false,
            MatchType = MatchType.Simple,
            RecurseSubdirectories = recursive,
            MaxRecursionDepth = MaxDepth
        };
    }
}
