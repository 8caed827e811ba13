using System.Collections.Generic;

partial class DirectoryEntry : IEntryFactoryBase<DirectoryEntry>, ITreeNode2<FileSystemGateway, FileSystemEntry, DirectoryEntry, AppPath>, IEnumerableCursor<DirectoryEntry>, IEnumerable<AppPath>, IContainer2<DirectoryEntry, AppPath>, IPairSource<DirectoryEntry, AppPath>
{
	/// <summary>The directory at <paramref name="path"/>; <paramref name="rooted"/> makes the path a full one.</summary>
	public DirectoryEntry(FilePath path, bool rooted)
		: base(rooted ? path.AsRooted() : path)
	{
	}

	/// <summary>The directory that <paramref name="info"/> describes.</summary>
	public DirectoryEntry(System.IO.DirectoryInfo info, bool rooted)
		: this(new FilePath(info), rooted)
	{
		fileSystemInfo = info;
	}

	bool IStringBuilderVisitor.WriteTo(System.Text.StringBuilder builder) => ((IStringBuilderVisitor)entryPath).WriteTo(builder);
}
