using Microsoft.Extensions.FileProviders;
using System.IO;

/// <summary>
/// Represents a file system file.
/// </summary>
public class PhysicalFileInfo :
    FileSystemNode,
    INodeWithParent,
    IPathItem,
    IFileSystemEntry,
    IPathHolder,
    IPathSource<EntryPath, PathResult>,
    INamed<string>,
    IDescribedItem,
    IComparableItem,
    IAttributed,
    ITimestamped,
    ICreationTimed,
    ITimeSupplier,
    IMetadataItem,
    IFileEntry,
    IDirectoryEntry,
    IEntryWithChildren,
    IPathFormattable,
    IComparableItem2,
    IChildrenProvider,
    IFileInfo
{
    private FileInfo? fileInfo;

    private PhysicalFileInfo? cachedInfo;

    static NodeKind ITimestamped.Kind => NodeKind.File;

    static NodeKind ITimestamped.TargetKind => NodeKind.File;

    static FileAttributes IAttributed.SupportedAttributes =>
        FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.System | FileAttributes.Archive |
        FileAttributes.Normal | FileAttributes.Temporary | FileAttributes.SparseFile | FileAttributes.NotContentIndexed;

    public PhysicalFileInfo(string location) : base(new EntryPath(location, EntryTarget.File, false)) { }

    public PhysicalFileInfo(EntryPath location) : base(location.Normalize()) { }

    public PhysicalFileInfo(FileInfo file) : base(new EntryPath(file.FullName, EntryTarget.File, false))
    {
        fileInfo = file;
    }

    public PhysicalFileInfo(FileStream stream) : base(new EntryPath(stream.Name, EntryTarget.File, false)) 
    { 
    }

    public FileInfo? FileInfo => RefreshedInfo as FileInfo;

    public SummaryOptions Length =>
        SummaryOptions.FromBytes(CollectionHelpers.Assign(FileInfo, out var info).Exists ? info.Length : 0L);

    public override DirectoryNode Parent => base.Parent;

    protected internal override PhysicalFileInfo Resolve(bool? refresh = null) =>
        cachedInfo ?? (cachedInfo = this.ResolveInfo<PhysicalFileInfo, FileInfo>(refresh));

    #region IFileInfo

    Stream IFileInfo.CreateReadStream() =>
        Open(FileMode.Open, FileAccess.Read, FileShare.Read, FileOptions.None);

    bool IFileInfo.Exists { get => Exists; }

    #endregion

    public static bool Exists2(string path) => File.Exists(path);

    public override bool Delete(DeleteOptions options = default) =>
        DeleteAt(EntryPath.ToPath(Location), options);

    public static bool DeleteAt(string location, DeleteOptions options = default)
    {
        if (TextUtil.IsNullOrEmpty(location) || EnumUtil.HasFlag(options, DeleteOptions.Ignore) && !File.Exists(location))
        {
            return true;
        }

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
            if (EnumUtil.HasFlag(options, DeleteOptions.Silence))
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

    public override bool Equals(object? obj) => obj is PhysicalFileInfo file && EntryPath.AreEqual(file.Location, Location);

    public FileStream Open(FileMode mode, FileAccess access, FileShare share = FileShare.Read,
        FileOptions options = FileOptions.None)
    {
        if (options is not FileOptions.None)
        {
            return File.Open(EntryPath.ToPath(Location), new FileStreamOptions
            {
                Mode = mode,
                Access = access,
                Share = share,
                Options = options
            });
        }
        return File.Open(EntryPath.ToPath(Location), mode, access, share);
    }

    public FileStream OpenRead(FileShare share = FileShare.Read) =>
        Open(FileMode.Open, FileAccess.Read, share, FileOptions.None);

    public FileStream OpenWrite(FileShare share = FileShare.None) =>
        Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, share, FileOptions.None);

    public static PhysicalFileInfo FromPath(string path) => new(path);

    public static PhysicalFileInfo FromLocation(EntryPath location) => new(location);

    public static PhysicalFileInfo? FromFileInfo(FileInfo? file) => file is not null ? new PhysicalFileInfo(file) : null;

    public static PhysicalFileInfo? FromStream(FileStream? stream) => stream is not null ? new PhysicalFileInfo(stream) : null;

    public static PhysicalFileInfo? FromPathOrNull(string? path) => path is not null ? new PhysicalFileInfo(path) : null;

    public static PhysicalFileInfo Wrap(EntryPath location) => new(location);

    public static PhysicalFileInfo? FromFileInfoOrNull(FileInfo? file) => FromFileInfo(file);

    public static PhysicalFileInfo? FromStreamOrNull(FileStream? stream) => FromStream(stream);

    public static string? ToPathString(PhysicalFileInfo? file) => file?.ToString();

    public static FileInfo? ToFileInfo(PhysicalFileInfo? file) => file?.FileInfo;
}
