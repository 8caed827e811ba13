using System.Collections.Generic;
using System.IO;
using System.Text;

partial class DirectoryEntry : IEntryFactoryBase<DirectoryEntry>, ITreeNode2<FileSystemGateway, FileSystemEntry, DirectoryEntry, AppPath>, IEnumerableCursor<DirectoryEntry>, IEnumerable<AppPath>, IContainer2<DirectoryEntry, AppPath>, IPairSource<DirectoryEntry, AppPath>
{
	/// <param name="resolve">Whether the path is made a full path first.</param>
	public DirectoryEntry(FilePath path, bool resolve)
		: base((resolve ? FilePath.FromString(FilePath.NormalizeFullPath(FilePath.ToStringOrEmpty(path))) : path).AsAbsolute())
	{
	}

	/// <param name="resolve">Whether the path is made a full path first.</param>
	public DirectoryEntry(DirectoryInfo info, bool resolve)
		: this(new FilePath(info), resolve)
	{
		fileSystemInfo = info;
	}

	bool IStringBuilderVisitor.WriteTo(StringBuilder builder)
	{
		builder.Append(FullPath);
		return true;
	}
}
