using System;

/// <summary>Traits of an entry provider.</summary>
[Flags]
public enum AccessFlags2
{
	None = 0,
	/// <summary>The provider can tell links from plain entries.</summary>
	Attributes = 1,
	/// <summary>A search needs a non-empty root.</summary>
	NonEmptyRoot = 2,
	/// <summary>The traits of the Windows file system.</summary>
	PrivateDataStreamsAreReparsePoints = Attributes | 4,
	/// <summary>The traits of a Unix file system.</summary>
	FileNameLengthIsReparseDataSize = Attributes | 8,
}
