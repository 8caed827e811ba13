using System;
using Microsoft.Extensions.FileProviders;

// The IFileInfo members of a file entry that the first commit lacks.
public partial class AppPath
{
    long IFileInfo.Length => UnderlyingFileInfo is { Exists: true } info ? info.Length : -1L;

    string IFileInfo.PhysicalPath => FullPath;

    string IFileInfo.Name => EntryName;

    DateTimeOffset IFileInfo.LastModified => LastWriteTimeUtc;

    bool IFileInfo.IsDirectory => false;
}
