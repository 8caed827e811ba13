using System.IO;
using System.Security.Principal;

/// <summary>Reads what the file system records about an entry: when it was made and who owns it.</summary>
public static class FileRecordReader
{
    /// <summary>The record of a folder; <see langword="null"/> when it does not exist.</summary>
    public static FileRecord OpenFileRecord(DirectoryEntry directory)
    {
        var info = new DirectoryInfo(((PathEntryBase)directory).FullPath);
        if (!info.Exists)
            return null;
        return new FileRecord(info.CreationTimeUtc.Ticks.ToString(), info.GetAccessControl().GetOwner(typeof(NTAccount))?.Value);
    }
}

/// <summary>What <see cref="FileRecordReader"/> reads: the creation stamp (<see cref="Comment"/>) and the owner (<see cref="Author"/>).</summary>
public sealed record FileRecord(string Comment, string Author);
