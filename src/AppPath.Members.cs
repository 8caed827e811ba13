using System;
using Microsoft.Extensions.FileProviders;

partial class AppPath : IEntryFactoryBase<AppPath>, INodeSink<FileSystemGateway, FileSystemEntry, DirectoryEntry, AppPath>, IFileEntry, ILinkNode<DirectoryEntry, AppPath>
{
	private AppPath cachedInfo;

}
