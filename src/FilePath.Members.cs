using System;
using System.Text;

partial struct FilePath
{
	bool IStringBuilderVisitor.WriteTo(StringBuilder builder)
	{
		builder.Append(path);
		return true;
	}

	/// <summary>Whether <paramref name="other"/> is the leading part of this path (either separator matches either).</summary>
	/// <param name="sides">With <see cref="SortOrder2.Both"/> the leading part must end where a segment of this path ends.</param>
	private bool StartsWithPathCore(FilePath other, SortOrder2 sides, StringComparison? comparison, SearchMode style)
	{
		string prefix = TrimTrailingSeparators(other.path, style);
		string text = path ?? "";
		if (prefix.Length == 0)
		{
			return true;
		}

		if (text.Length < prefix.Length)
		{
			return false;
		}

		StringComparison mode = comparison ?? DefaultStringComparison;
		for (int i = 0; i < prefix.Length; i++)
		{
			char a = text[i];
			char b = prefix[i];
			bool separators = IsSeparatorChar(a, style) && IsSeparatorChar(b, style);
			if (!separators && !MemoryExtensions.Equals(text.AsSpan(i, 1), prefix.AsSpan(i, 1), mode))
			{
				return false;
			}
		}

		return sides != SortOrder2.Both || text.Length == prefix.Length || IsSeparatorChar(text[prefix.Length], style);
	}

	/// <summary>Finds how many leading segments <paramref name="left"/> and <paramref name="right"/> share.</summary>
	/// <param name="leftEnd">The last shared segment of <paramref name="left"/>.</param>
	/// <param name="rightEnd">The last shared segment of <paramref name="right"/>.</param>
	/// <param name="leftNext">The first segment of <paramref name="left"/> after the shared ones; it has no range when there is none.</param>
	/// <param name="rightNext">The first segment of <paramref name="right"/> after the shared ones.</param>
	/// <param name="mode">With <see cref="ParseMode.ReplaceSeparators"/> or <see cref="ParseMode.CollapseSegments"/> both paths are normalized first.</param>
	/// <returns>The number of shared segments.</returns>
	private static int AlignPaths(ref FilePath left, ref FilePath right, out PathSegment leftEnd, out PathSegment rightEnd, out PathSegment leftNext, out PathSegment rightNext,
		StringComparison? comparison, SearchMode style, ParseMode mode)
	{
		if (EnumHelpers.HasAnyFlag(mode, ParseMode.ReplaceSeparators | ParseMode.CollapseSegments))
		{
			left = FromString(Normalize(ToStringOrEmpty(left), out _, mode, style));
			right = FromString(Normalize(ToStringOrEmpty(right), out _, mode, style));
		}

		Span<PathSegment> leftSegments = stackalloc PathSegment[40];
		Span<PathSegment> rightSegments = stackalloc PathSegment[40];
		int leftCount = TrySplitSegments(left.path, ref leftSegments, style);
		int rightCount = TrySplitSegments(right.path, ref rightSegments, style);
		StringComparison comparisonMode = comparison ?? DefaultStringComparison;

		int shared = 0;
		while (shared < leftCount && shared < rightCount
			&& MemoryExtensions.Equals(leftSegments[shared].ToSegmentSpan(left.path).AsSpan().TrimEnd("\\/"), rightSegments[shared].ToSegmentSpan(right.path).AsSpan().TrimEnd("\\/"), comparisonMode))
		{
			shared++;
		}

		leftEnd = shared > 0 ? leftSegments[shared - 1] : default;
		rightEnd = shared > 0 ? rightSegments[shared - 1] : default;
		leftNext = shared < leftCount ? leftSegments[shared] : default;
		rightNext = shared < rightCount ? rightSegments[shared] : default;
		return shared;
	}

	partial struct PathSegmentEnumerator
	{
		public EntryKey Current => state.Current.ToItem(owner);
	}
}
