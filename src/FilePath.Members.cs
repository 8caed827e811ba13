using System;
using System.Text;

partial struct FilePath
{
	bool IStringBuilderVisitor.WriteTo(StringBuilder builder)
	{
		builder.Append(path);
		return true;
	}

	partial struct PathSegmentEnumerator
	{
		public EntryKey Current => state.Current.ToItem(owner);
	}
}
