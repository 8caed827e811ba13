using System.Collections.Generic;

/// <summary>A source of file-system entries for pattern searches.</summary>
public abstract class PatternMatcher : IGlobSource
{
	public abstract Stage3 Source { get; }

	public abstract AccessFlags2 Capabilities { get; }

	public abstract SearchMode Diagnostics { get; }

	Stage3 IGlobSource.Primary => Source;

	AccessFlags2 IGlobSource.Secondary => Capabilities;

	SearchMode IGlobSource.Tertiary => Diagnostics;

	public abstract bool IsKnownName(string path);

	public abstract bool IsKnownExtension(string path);

	public abstract bool __ncbe8920e023c6716ded61855(string path, AccessMode mode, out TagValue info, bool checkExists = true);

	public abstract bool __n2cbec6f4f63a3e4ab89d80b1(string path, Priority3 kinds, AccessMode mode, out TagValue info, bool checkExists = true);

	/// <summary>The paths of the directories below <paramref name="root"/> that match <paramref name="key"/>.</summary>
	public abstract IEnumerable<string> EnumerateMatches(FilePath root, NodeKey key = default);

	/// <summary>The paths of the files below <paramref name="root"/> that match <paramref name="key"/>.</summary>
	public abstract IEnumerable<string> EnumerateEntries(FilePath root, NodeKey key = default);
}
