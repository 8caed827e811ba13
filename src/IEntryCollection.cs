using System.Collections;
using System.Collections.Generic;

public interface IEntryCollection : INodeWithParent, IPathItem, IFileSystemEntry, IPathHolder, IPathSource<EntryPath, PathResult>, INamed<string>, IDescribedItem, IComparableItem, IAttributed, ITimestamped, ICreationTimed, ITimeSupplier, IMetadataItem, INodeBase, IItemSource, IEnumerable, IDirectoryEntry, IEntryWithChildren, IPathFormattable, IComparableItem2, IChildrenProvider
{
    IEnumerable<DirectoryNode> IChildSource<DirectoryNode>.Children => ((IDirectoryContent<DirectoryNode, PhysicalFileInfo>)this).Directories;
}
