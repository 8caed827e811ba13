/*
 * Joins many entry, time and label interfaces into one contract and maps tree children to the
 * directory side of a pair collection.
 */
using System.Collections;
using System.Collections.Generic;

public interface IEntryCollection : IDocumentRoot, IEntryFilter, IDisposableEntry, IAnnotated, IRecordSource<FilePath, EntryKey>, IIndexed<string>, ILabelled, IBaseLabel, IAttributed, ITimestamped, INullableTimestamps, IScheduleWindow, IToggleable3, INodeOwner, Checkable, IEnumerable, IAttributedValue, ITimestampedValue, IDateStamp, ICountdown, IPathRoot, ITreeNode<DirectoryNode>
{
    /// <summary>
    /// The cast requires every implementer to also implement IPairCollection&lt;DirectoryNode,
    /// PhysicalFileInfo&gt;; otherwise reading Children throws InvalidCastException.
    /// </summary>
    IEnumerable<DirectoryNode> ITreeNode<DirectoryNode>.Children => ((IPairCollection<DirectoryNode, PhysicalFileInfo>)this).Left;
}
