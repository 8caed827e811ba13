/*
 * Lists directory and file paths for the base search enumerator through the gateway's native
 * enumeration, using one of four EnumerationOptions: directories or files, each flat or recursive.
 * Each options object is built on first use and then reused, so the settings it reads are fixed
 * from that point for this enumerator. Whether an entry is kept is decided by MatchFlagHelpers
 * from the enumerator's Kind and the entry's text and weight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

public interface IFileSystemEntry: IDocumentRoot, IEntryFilter, IDisposableEntry, IAnnotated, IRecordSource<FilePath, EntryKey>, IIndexed<string>, ILabelled, IBaseLabel, IAttributed, ITimestamped, INullableTimestamps, IScheduleWindow, IToggleable3, INodeOwner, Checkable, System.Collections.IEnumerable, IAttributedValue, ITimestampedValue, IMomentStamp, ITimestamp, IDateStamp, ICountdown, IPathRoot, ITreeNode<DirectoryEntry> {
    /// <summary>
    /// The cast makes Children throw InvalidCastException for any implementer that is not also an
    /// IPairCollection of DirectoryEntry and AppPath.
    /// </summary>
    IEnumerable <DirectoryEntry> ITreeNode<DirectoryEntry>.Children  {
        get {return ((IPairCollection <DirectoryEntry, AppPath>) this).Left;}
    }
}

public class DirectoryEnumerator: TypedSearchEnumerator <FileSystemGateway, FileSystemEntry, DirectoryEntry, AppPath> {
    private EnumerationOptions recursiveDirectoryOptions;
    private EnumerationOptions flatDirectoryOptions;
    private EnumerationOptions recursiveFileOptions;
    private EnumerationOptions flatFileOptions;

    public DirectoryEnumerator(FilePath root, GlobPattern pattern, Capabilities2 capabilities, bool isEmptyRoot = true): base(FileSystemGateway.Instance, root, pattern, capabilities, isEmptyRoot) {
    }
    protected override bool IsEntryVisible(TagValue entry) {
        return MatchFlagHelpers.IsDirectoryKept(Kind, entry.Text, false, entry.Weight);
    }
    protected override bool IsEntryMatch(TagValue entry) {
        return MatchFlagHelpers.IsFileKept(Kind, entry.Text, false, entry.Weight);
    }
    protected override bool IsFlatSearch => true;
    /// <summary>
    /// Directories one level deep. A missing directory yields an empty list only when the search is
    /// not recursive; in recursive searches the exception propagates.
    /// </summary>
    protected override IEnumerable <string> ListEntries(string path, string pattern = null) {
        try {
            return FileSystemGateway.EnumerateDirectoriesNative(path, pattern ?? "*", FlatDirectoryOptions);
        } catch (DirectoryNotFoundException) when(!IsRecursive) {
        }
        return Array.Empty <string> ();
    }
    /// <summary>
    /// Files one level deep, with the same missing-directory rule.
    /// </summary>
    protected override IEnumerable <string> ListNestedEntries(string path, string pattern = null) {
        try {
            return FileSystemGateway.EnumerateFilesNative(path, pattern ?? "*", FlatFileOptions);
        } catch (DirectoryNotFoundException) when(!IsRecursive) {
        }
        return Array.Empty <string> ();
    }
    /// <summary>
    /// Directories at every depth up to MaxDepth, with the same missing-directory rule.
    /// </summary>
    protected override IEnumerable <string> ListSiblingEntries(string path, string pattern = null) {
        try {
            return FileSystemGateway.EnumerateDirectoriesNative(path, pattern ?? "*", RecursiveDirectoryOptions);
        } catch (DirectoryNotFoundException) when(!IsRecursive) {
        }
        return Array.Empty <string> ();
    }
    /// <summary>
    /// Files at every depth up to MaxDepth, with the same missing-directory rule.
    /// </summary>
    protected override IEnumerable <string> ListAllEntries(string path, string pattern = null) {
        try {
            return FileSystemGateway.EnumerateFilesNative(path, pattern ?? "*", RecursiveFileOptions);
        } catch (DirectoryNotFoundException) when(!IsRecursive) {
        }
        return Array.Empty <string> ();
    }
    private EnumerationOptions RecursiveDirectoryOptions => recursiveDirectoryOptions ?? (recursiveDirectoryOptions = CreateOptions(true, true));
    private EnumerationOptions FlatDirectoryOptions => flatDirectoryOptions ?? (flatDirectoryOptions = CreateOptions(true, false));
    private EnumerationOptions RecursiveFileOptions => recursiveFileOptions ?? (recursiveFileOptions = CreateOptions(false, true));
    private EnumerationOptions FlatFileOptions => flatFileOptions ?? (flatFileOptions = CreateOptions(false, false));
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private bool SkipsReparsePoints(bool forDirectories) {
        if (HasAnyKind) {
            if (Kind != 0) {
                if (!forDirectories) {return HasAllDotFlags;}
                return HasAllWildcard;
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Inaccessible entries are ignored only in non-recursive searches, "." and ".." are never
    /// returned, and Simple matching treats only "*" and "?" as wildcards.
    /// </summary>
    private EnumerationOptions CreateOptions(bool forDirectories, bool recurse) => new EnumerationOptions {
    AttributesToSkip = SkipsReparsePoints(forDirectories) ? FileAttributes.ReparsePoint : 0, IgnoreInaccessible = !IsRecursive, MatchCasing = IsCaseInsensitive ? MatchCasing.CaseSensitive: MatchCasing.PlatformDefault, ReturnSpecialDirectories = false, MatchType = MatchType.Simple, RecurseSubdirectories = recurse, MaxRecursionDepth = MaxDepth
    };
}
