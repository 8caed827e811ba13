// The rest of FilePath.PathSegmentEnumerator: the current segment as an entry key.
public partial struct FilePath
{
    public partial struct PathSegmentEnumerator
    {
        public EntryKey Current => state.Current.ToItem(owner);
    }
}
