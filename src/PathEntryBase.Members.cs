using System;

partial class PathEntryBase
{
	/// <summary>The path of the entry.</summary>
	public FilePath Location => entryPath;

	FilePath IRecordSource<FilePath, EntryKey>.Record => entryPath;

	string ILabelled.Label => EntryName;

	public bool Equals(FilePath other) => FilePath.IsSamePath(entryPath, other);

	public bool Equals(string other) => FilePath.IsSamePath(entryPath, FilePath.FromString(other));

	public override int GetHashCode() => entryPath.GetHashCode();

	public override string ToString() => FullPath;
}
