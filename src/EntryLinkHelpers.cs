using System.IO;

/// <summary>Follows the link an entry stands for.</summary>
public static class EntryLinkHelpers
{
	/// <summary>The entry at the final target of <paramref name="entry"/>'s link, or at its own path when it is no link.</summary>
	/// <param name="refresh">Whether the entry is read afresh from the disk first.</param>
	public static TEntry ResolveLinked<TEntry, TInfo>(this FileSystemEntry entry, bool? refresh = null)
		where TEntry : FileSystemEntry, IEntryFactoryBase<TEntry>
		where TInfo : FileSystemInfo
	{
		var info = refresh == true ? entry.RefreshedInfo : entry.Info;
		var target = entry.IsLink ? info.ResolveLinkTarget(true) as TInfo : null;
		if (target == null && entry is TEntry self)
			return self;

		return TEntry.FromPath(target?.FullName ?? entry.FullPath);
	}

	/// <inheritdoc cref="ResolveLinked{TEntry, TInfo}"/>
	public static TEntry GetOrCreateCached<TEntry, TInfo>(this FileSystemEntry entry, bool? refresh = null)
		where TEntry : FileSystemEntry, IEntryFactoryBase<TEntry>
		where TInfo : FileSystemInfo
		=> entry.ResolveLinked<TEntry, TInfo>(refresh);

	/// <summary>The node at the final target of <paramref name="node"/>'s link, or at its own path when it is no link.</summary>
	/// <param name="refresh">Whether the node is read afresh from the disk first.</param>
	public static TNode ResolveAs<TNode, TInfo>(this FileSystemNode node, bool? refresh = null)
		where TNode : FileSystemNode, IEntryFactoryBase<TNode>
		where TInfo : FileSystemInfo
	{
		var info = refresh == true ? node.RefreshedInfo : node.SystemInfo;
		var target = node.IsSymbolicLink ? info.ResolveLinkTarget(true) as TInfo : null;
		if (target == null && node is TNode self)
			return self;

		return TNode.FromPath(target?.FullName ?? node.FullPath);
	}

	/// <inheritdoc cref="ResolveAs{TNode, TInfo}"/>
	public static TNode ResolveInfo<TNode, TInfo>(this FileSystemNode node, bool? refresh = null)
		where TNode : FileSystemNode, IEntryFactoryBase<TNode>
		where TInfo : FileSystemInfo
		=> node.ResolveAs<TNode, TInfo>(refresh);
}
