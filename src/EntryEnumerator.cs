/*
 * Lists directory and file paths under a root for a search by calling the Directory enumeration
 * wrappers on FileSystemProvider. Four list methods each pair one entry kind, directories or
 * files, with flat or recursive enumeration. Each method builds its EnumerationOptions on first
 * use and keeps them in a field. Visibility and match decisions go to MatchFlagHelpers using the
 * base class's Kind. A missing directory yields an empty list instead of an exception, but only
 * when the search is not recursive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

public class EntryEnumerator : TypedSearchEnumerator<FileSystemProvider, FileSystemNode, DirectoryNode, PhysicalFileInfo>
{
    /// <summary>
    /// One option set per combination of entry kind and recursion, each null until its property is
    /// first read.
    /// </summary>
    private EnumerationOptions recursiveDirectoryOptions;
    private EnumerationOptions directoryOptions;
    private EnumerationOptions recursiveFileOptions;
    private EnumerationOptions fileOptions;

    public EntryEnumerator(FilePath path, GlobPattern filter, Capabilities2 context, bool throwErrors = true)
        : base(FileSystemProvider.Instance, path, filter, context, throwErrors)
    {
    }

    protected override bool IsEntryVisible(TagValue entry)
    {
        return MatchFlagHelpers.IsDirectoryKept(Kind, entry.Text, false, entry.Weight);
    }

    protected override bool IsEntryMatch(TagValue entry)
    {
        return MatchFlagHelpers.IsFileKept(Kind, entry.Text, false, entry.Weight);
    }

    protected override bool IsFlatSearch => true;

    protected override IEnumerable<string> ListEntries(string path, string pattern = null)
    {
        // The exception filter lets DirectoryNotFoundException escape when IsRecursive is true;
        // otherwise the method falls through to the empty array below. A null pattern becomes "*",
        // which matches every name.
        try
        {
            return FileSystemProvider.EnumerateDirectoriesRaw(path, pattern ?? "*", DirectoryEnumerationOptions);
        }
        catch (DirectoryNotFoundException) when (!IsRecursive)
        {
        }
        return Array.Empty<string>();
    }

    protected override IEnumerable<string> ListNestedEntries(string path, string pattern = null)
    {
        try
        {
            // Uses the flat file options, so only files directly inside path are listed.
            return FileSystemProvider.EnumerateFilesRaw(path, pattern ?? "*", FileEnumerationOptions);
        }
        catch (DirectoryNotFoundException) when (!IsRecursive)
        {
        }
        return Array.Empty<string>();
    }

    protected override IEnumerable<string> ListSiblingEntries(string path, string pattern = null)
    {
        try
        {
            // Uses the recursive directory options, so subdirectories at every level down to
            // MaxDepth are returned, not only direct children.
            return FileSystemProvider.EnumerateDirectoriesRaw(path, pattern ?? "*", RecursiveDirectoryOptions);
        }
        catch (DirectoryNotFoundException) when (!IsRecursive)
        {
        }
        return Array.Empty<string>();
    }

    protected override IEnumerable<string> ListAllEntries(string path, string pattern = null)
    {
        try
        {
            // Uses the recursive file options, so files in every subdirectory down to MaxDepth are
            // returned.
            return FileSystemProvider.EnumerateFilesRaw(path, pattern ?? "*", RecursiveFileOptions);
        }
        catch (DirectoryNotFoundException) when (!IsRecursive)
        {
        }
        return Array.Empty<string>();
    }

    /// <summary>
    /// Decides whether reparse points are left out of a listing. It returns false when no kind flag
    /// is set and true when Kind is zero. In any other case it returns HasAllWildcard for
    /// directories and HasAllDotFlags for files.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private bool ShouldSkipReparsePoints(bool directories)
    {
        if (!HasAnyKind)
        {
            return false;
        }
        if ((ushort)Kind == 0)
        {
            return true;
        }
        return directories ? HasAllWildcard : HasAllDotFlags;
    }

    /// <summary>
    /// Each of these properties creates its options on first access and reuses them afterwards. The
    /// settings are read only once, at that point, so later changes to IsRecursive, MaxDepth or the
    /// kind flags do not reach options that are already cached.
    /// </summary>
    private EnumerationOptions RecursiveDirectoryOptions => recursiveDirectoryOptions ?? (recursiveDirectoryOptions = CreateOptions(true, true));

    private EnumerationOptions DirectoryEnumerationOptions => directoryOptions ?? (directoryOptions = CreateOptions(true, false));

    private EnumerationOptions RecursiveFileOptions => recursiveFileOptions ?? (recursiveFileOptions = CreateOptions(false, true));

    private EnumerationOptions FileEnumerationOptions => fileOptions ?? (fileOptions = CreateOptions(false, false));

    /// <summary>
    /// Builds options from the enumerator's current state. Inaccessible entries are ignored only
    /// for non-recursive searches, "." and ".." are never returned, and MatchType.Simple limits
    /// wildcards to plain * and ? without the legacy DOS matching rules.
    /// </summary>
    private EnumerationOptions CreateOptions(bool directories, bool recursive)
    {
        return new EnumerationOptions
        {
            AttributesToSkip = ShouldSkipReparsePoints(directories) ? FileAttributes.ReparsePoint : default,
            IgnoreInaccessible = !IsRecursive,
            MatchCasing = IsCaseInsensitive ? MatchCasing.CaseSensitive : MatchCasing.PlatformDefault,
            ReturnSpecialDirectories = false,
            MatchType = MatchType.Simple,
            RecurseSubdirectories = recursive,
            MaxRecursionDepth = MaxDepth
        };
    }
}
