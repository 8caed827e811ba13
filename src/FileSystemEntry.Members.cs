using System;
using System.IO;

partial class FileSystemEntry
{
	/// <summary>Deletes the entry (a directory deletes itself through <see cref="DeleteDirectory"/>, a file through <see cref="DeleteFile"/>).</summary>
	public virtual bool DeleteDirectory(LayoutFlags options = LayoutFlags.None) => DeleteFile(options);

	/// <inheritdoc cref="DeleteDirectory"/>
	public virtual bool DeleteFile(LayoutFlags flags = LayoutFlags.None) => DeleteDirectory(flags);

	/// <summary>The directory this entry links to, or the entry's own path as a directory.</summary>
	protected internal virtual DirectoryEntry ResolveDirectory(bool? refresh = null) => this.ResolveLinked<DirectoryEntry, DirectoryInfo>(refresh);

	/// <summary>The file this entry links to, or the entry's own path as a file.</summary>
	protected internal virtual AppPath GetCachedInstance(bool? refresh = null) => this.GetOrCreateCached<AppPath, FileInfo>(refresh);

	DateTime ITimestamp.Timestamp
	{
		get => CreationTimeUtc;
		set => CreationTimeUtc = value;
	}

	DateTime IMomentStamp.Moment
	{
		get => LastWriteTimeUtc;
		set => LastWriteTimeUtc = value;
	}
}
