using System;
using System.IO;

partial class EntryBase
{
	/// <summary>Whether the entry stands on the disk.</summary>
	public abstract bool Exists { get; }

	/// <summary>The directory that holds the entry.</summary>
	protected abstract INodeOwner TreeParent { get; }

	protected abstract DateTime? CreationTime { get; set; }

	protected abstract DateTime? LastWriteTime { get; set; }

	protected abstract DateTime? LastAccessTime { get; set; }

	protected abstract FileAttributes? Attributes2 { get; set; }

	bool IToggleable3.IsEnabled => Exists;

	DateTime? ITimestamped.OptionalTimestamp => LastWriteTime;
}
