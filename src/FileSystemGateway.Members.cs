partial class FileSystemGateway : INodeCore<FileSystemGateway, FileSystemEntry, DirectoryEntry, AppPath>
{
	private sealed partial class ConverterCache<TEntry>
	{
		internal TEntry rul(string path) => TEntry.FromPath(path);
	}
}
