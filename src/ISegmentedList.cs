using System.Collections.Generic;

/// <summary>A value made of a list of segments.</summary>
public interface ISegmentedList<TSelf, TSegment> : IRecord<TSelf, TSegment>, IReadOnlyList<TSegment>
	where TSelf : ISegmentedList<TSelf, TSegment>
{
}
