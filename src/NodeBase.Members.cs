using System;
using System.IO;

partial class NodeBase
{
	/// <summary>Whether the entry stands on the disk.</summary>
	public abstract bool Exists { get; }

	/// <summary>The directory that holds the entry.</summary>
	protected abstract INodeOwner ParentNode { get; }

	protected abstract DateTime? CreationTimeOrNull { get; set; }

	protected abstract DateTime? LastWriteTimeOrNull { get; set; }

	protected abstract DateTime? LastAccessTimeOrNull { get; set; }

	protected abstract FileAttributes? AttributesOrNull { get; set; }

	bool IToggleable3.IsEnabled => Exists;

	DateTime? ITimestamped.OptionalTimestamp => LastWriteTimeOrNull;
}
