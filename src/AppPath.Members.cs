using System;
using Microsoft.Extensions.FileProviders;

partial class AppPath : IEntryFactoryBase<AppPath>, INodeSink<FileSystemGateway, FileSystemEntry, DirectoryEntry, AppPath>, IFileEntry, ILinkNode<DirectoryEntry, AppPath>
{
	private AppPath cachedInfo;

	long IFileInfo.Length => UnderlyingFileInfo is { Exists: true } info ? info.Length : -1;

	string IFileInfo.PhysicalPath => FullPath;

	string IFileInfo.Name => EntryName;

	DateTimeOffset IFileInfo.LastModified => LastWriteTimeUtc;

	bool IFileInfo.IsDirectory => false;
}
