using System;

/// <summary>Options of a pattern search.</summary>
[Flags]
public enum Capabilities2
{
	None = 0,
	/// <summary>The pattern is matched against the whole path below the search root, not only the entry name.</summary>
	MatchFullPath = 1,
}
