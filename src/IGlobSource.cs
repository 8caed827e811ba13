using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>A source of entries that a pattern search lists.</summary>
public interface IGlobSource
{
	Stage3 Primary { get; }

	AccessFlags2 Secondary { get; }

	SearchMode Tertiary { get; }

	/// <summary>Whether a directory stands at <paramref name="path"/>.</summary>
	bool IsKnownName(string path);

	/// <summary>Whether a file stands at <paramref name="path"/>.</summary>
	bool IsKnownExtension(string path);

	/// <summary>Reads what the entry at <paramref name="path"/> is and where it links to.</summary>
	bool __ncbe8920e023c6716ded61855(string path, AccessMode mode, out TagValue info, bool checkExists = true);
}

public interface ISourceMerger
{
	/// <summary>The directories, the files or both, as entries.</summary>
	static IEnumerable<TEntry> SelectSources<TEntry, TDirectory, TFile>(Priority3 kinds, Func<IEnumerable<TDirectory>> directories, Func<IEnumerable<TFile>> files)
		where TDirectory : TEntry
		where TFile : TEntry
	{
		var result = Enumerable.Empty<TEntry>();
		if (EnumHelpers.HasFlags(kinds, Priority3.Directories))
			result = result.Concat(directories().Cast<TEntry>());
		if (EnumHelpers.HasFlags(kinds, Priority3.Files))
			result = result.Concat(files().Cast<TEntry>());
		return result;
	}
}
