using System.IO;

partial class FileSystemNode
{
	/// <summary>Deletes the entry.</summary>
	public abstract bool Delete(LayoutFlags options = LayoutFlags.None);

	/// <summary>The directory this entry links to, or the entry's own path as a directory.</summary>
	protected internal virtual DirectoryNode ResolveDirectory(bool? resolveLinks = null) => this.ResolveAs<DirectoryNode, DirectoryInfo>(resolveLinks);

	/// <summary>The file this entry links to, or the entry's own path as a file.</summary>
	protected internal virtual PhysicalFileInfo Resolve(bool? refresh = null) => this.ResolveInfo<PhysicalFileInfo, FileInfo>(refresh);
}
