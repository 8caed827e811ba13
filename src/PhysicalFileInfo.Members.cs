using System;
using Microsoft.Extensions.FileProviders;

partial class PhysicalFileInfo : IEntryFactoryBase<PhysicalFileInfo>, INodeSink<FileSystemProvider, FileSystemNode, DirectoryNode, PhysicalFileInfo>, IFileEntry, ILinkNode<DirectoryNode, PhysicalFileInfo>
{
	long IFileInfo.Length => FileInfo is { Exists: true } info ? info.Length : -1;

	string IFileInfo.PhysicalPath => FullPath;

	DateTimeOffset IFileInfo.LastModified => LastWriteTimeUtc;

	bool IFileInfo.IsDirectory => false;
}
