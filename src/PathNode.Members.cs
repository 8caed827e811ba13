partial class PathNode
{
	/// <summary>The path of the entry.</summary>
	public FilePath Location => PathValue;

	FilePath IRecordSource<FilePath, EntryKey>.Record => PathValue;

	string ILabelled.Label => Name;

	public bool Equals(FilePath other) => FilePath.IsSamePath(PathValue, other);

	public bool Equals(string other) => FilePath.IsSamePath(PathValue, FilePath.FromString(other));

	public override int GetHashCode() => PathValue.GetHashCode();

	public override string ToString() => FullPath;
}
