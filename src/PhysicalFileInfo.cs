/*
 * Wraps one file path as a node that also meets Microsoft.Extensions.FileProviders' IFileInfo.
 * Constructors turn a string, FilePath, FileInfo or FileStream into a FilePath for the base class.
 * File operations such as Open and DeleteAt work on the location string through System.IO.File.
 * FileInfo and Length come from the base class's RefreshedInfo. Static factories wrap the
 * constructors and pass null inputs through as null.
 */
using Microsoft.Extensions.FileProviders;
using System.IO;

/// <summary>
/// Represents a file system file.
/// </summary>
public partial class PhysicalFileInfo :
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
    IMarked,
    IAttributedValue,
    ITimestampedValue,
    IDateStamp,
    ICountdown,
    IPathRoot,
    IFileInfo
{
    /// <summary>
    /// Holds the FileInfo handed to the FileInfo constructor.
    /// </summary>
    private FileInfo? fileInfo;

    /// <summary>
    /// Resolve stores its first result here; later calls return it whatever refresh value they
    /// pass.
    /// </summary>
    private PhysicalFileInfo? cachedInfo;

    static ColorModel ITimestamped.ReadableTimestamps => ColorModel.Full;

    static ColorModel ITimestamped.WritableTimestamps => ColorModel.Full;

    /// <summary>
    /// Attributes outside this set, such as ReadOnly's neighbours Directory or ReparsePoint, are
    /// not listed as supported for files.
    /// </summary>
    static FileAttributes IAttributed.SupportedAttributes =>
        FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.System | FileAttributes.Archive |
        FileAttributes.Normal | FileAttributes.Temporary | FileAttributes.SparseFile | FileAttributes.NotContentIndexed;

    /// <summary>
    /// String, FileInfo and stream constructors all build the path with Priority3.Files and false;
    /// a given FilePath is made rooted instead.
    /// </summary>
    public PhysicalFileInfo(string location) : base(new FilePath(location, Priority3.Files, false)) { }

    public PhysicalFileInfo(FilePath location) : base(location.AsRooted()) { }

    public PhysicalFileInfo(FileInfo file) : base(new FilePath(file.FullName, Priority3.Files, false))
    {
        fileInfo = file;
    }

    /// <summary>
    /// Only the stream's Name is used; the stream itself is not kept.
    /// </summary>
    public PhysicalFileInfo(FileStream stream) : base(new FilePath(stream.Name, Priority3.Files, false)) 
    { 
    }

    /// <summary>
    /// Null when the base's refreshed info is not a FileInfo.
    /// </summary>
    public FileInfo? FileInfo => RefreshedInfo as FileInfo;

    /// <summary>
    /// A file that does not exist reports a length of 0 bytes.
    /// </summary>
    public ByteSize Length =>
        new ByteSize(CoreHelpers.AssignOut(FileInfo, out var info).Exists ? info.Length : 0L);

    public override DirectoryNode Parent => base.Parent;

    protected internal override PhysicalFileInfo Resolve(bool? refresh = null) =>
        cachedInfo ?? (cachedInfo = this.ResolveInfo<PhysicalFileInfo, FileInfo>(refresh));

    #region IFileInfo

    /// <summary>
    /// The provider stream opens read-only and lets others read but not write.
    /// </summary>
    Stream IFileInfo.CreateReadStream() =>
        Open(FileMode.Open, FileAccess.Read, FileShare.Read, FileOptions.None);

    bool IFileInfo.Exists { get => Exists; }

    #endregion

    public static bool Exists2(string path) => File.Exists(path);

    public override bool Delete(LayoutFlags options = default) =>
        DeleteAt(FilePath.ToStringOrEmpty(Location), options);

    public static bool DeleteAt(string location, LayoutFlags options = default)
    {
        // An empty location, or a missing file with MissingIsSuccess, counts as deleted without
        // touching the disk.
        if (TextUtil.IsNullOrEmpty(location) || EnumUtil.HasFlag(options, LayoutFlags.MissingIsSuccess) && !File.Exists(location))
        {
            return true;
        }

        // A false result from clearing the read-only attribute stops before any delete is tried.
        if (TryClearReadOnly(location, options) == false)
        {
            return false;
        }

        try
        {
            File.Delete(location);
            return true;
        }
        catch (DirectoryNotFoundException)
        {
            return true;
        }
        catch
        {
            // With VerifyOnFailure, success means the file is gone after all. A failing existence
            // check returns false, and without the flag the original exception is rethrown.
            if (EnumUtil.HasFlag(options, LayoutFlags.VerifyOnFailure))
            {
                try
                {
                    return File.Exists(location) is false;
                }
                catch
                {
                    return false;
                }
            }

            throw;
        }
    }

    /// <summary>
    /// Two instances are equal when FilePath.IsSamePath treats their locations as the same path.
    /// </summary>
    public override bool Equals(object? obj) => obj is PhysicalFileInfo file && FilePath.IsSamePath(file.Location, Location);

    public FileStream Open(FileMode mode, FileAccess access, FileShare share = FileShare.Read,
        FileOptions options = FileOptions.None)
    {
        // FileStreamOptions is needed only to pass FileOptions; otherwise the four-argument
        // overload is used.
        if (options is not FileOptions.None)
        {
            return File.Open(FilePath.ToStringOrEmpty(Location), new FileStreamOptions
            {
                Mode = mode,
                Access = access,
                Share = share,
                Options = options
            });
        }
        return File.Open(FilePath.ToStringOrEmpty(Location), mode, access, share);
    }

    public FileStream OpenRead(FileShare share = FileShare.Read) =>
        Open(FileMode.Open, FileAccess.Read, share, FileOptions.None);

    /// <summary>
    /// OpenOrCreate does not truncate, so writing over an existing longer file leaves its tail in
    /// place.
    /// </summary>
    public FileStream OpenWrite(FileShare share = FileShare.None) =>
        Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, share, FileOptions.None);

    public static PhysicalFileInfo FromPath(string path) => new(path);

    public static PhysicalFileInfo FromLocation(FilePath location) => new(location);

    public static PhysicalFileInfo? FromFileInfo(FileInfo? file) => file is not null ? new PhysicalFileInfo(file) : null;

    public static PhysicalFileInfo? FromStream(FileStream? stream) => stream is not null ? new PhysicalFileInfo(stream) : null;

    public static PhysicalFileInfo? FromPathOrNull(string? path) => path is not null ? new PhysicalFileInfo(path) : null;

    public static PhysicalFileInfo Wrap(FilePath location) => new(location);

    public static PhysicalFileInfo? FromFileInfoOrNull(FileInfo? file) => FromFileInfo(file);

    public static PhysicalFileInfo? FromStreamOrNull(FileStream? stream) => FromStream(stream);

    /// <summary>
    /// The path string is whatever ToString returns; null in gives null out.
    /// </summary>
    public static string? ToPathString(PhysicalFileInfo? file) => file?.ToString();

    public static FileInfo? ToFileInfo(PhysicalFileInfo? file) => file?.FileInfo;
}
