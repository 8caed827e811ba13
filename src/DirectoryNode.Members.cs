using System.Collections.Generic;
using System.IO;
using System.Text;

partial class DirectoryNode : IEntryFactoryBase<DirectoryNode>, ITreeNode2<FileSystemProvider, FileSystemNode, DirectoryNode, PhysicalFileInfo>, IEnumerableCursor<DirectoryNode>, IEnumerable<PhysicalFileInfo>, IContainer2<DirectoryNode, PhysicalFileInfo>, IPairSource<DirectoryNode, PhysicalFileInfo>
{
	/// <param name="resolve">Whether the path is made a full path first.</param>
	public DirectoryNode(FilePath path, bool resolve)
		: base((resolve ? FilePath.FromString(FilePath.NormalizeFullPath(FilePath.ToStringOrEmpty(path))) : path).AsAbsolute())
	{
	}

	/// <param name="resolve">Whether the path is made a full path first.</param>
	public DirectoryNode(DirectoryInfo info, bool resolve)
		: this(new FilePath(info), resolve)
	{
		_systemInfo = info;
	}

	bool Checkable.IsEmpty => !IsAccessible || CoreHelpers.IsNullOrEmpty(Directory.EnumerateFileSystemEntries(FilePath.ToStringOrEmpty(PathValue), "*", SearchOption.TopDirectoryOnly));

	bool IStringBuilderVisitor.WriteTo(StringBuilder builder)
	{
		builder.Append(FullPath);
		return true;
	}
}
