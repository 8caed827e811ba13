using System;
using System.IO;

// Roles of the file-system entries that the entry classes and IDocumentRoot name.

public interface IEntryFilter
{
}

public interface IDisposableEntry
{
}

public interface IAnnotated
{
}

public interface IPathRoot
{
}

public interface IScheduleWindow
{
}

public interface IDateStamp
{
}

public interface ICountdown
{
}

public interface IAttributedValue
{
}

public interface ITimestampedValue
{
}

public interface IMarked
{
}

/// <summary>A file (not a directory).</summary>
public interface IFileEntry
{
}

/// <summary>The directory that holds entries.</summary>
public interface INodeOwner
{
}

/// <summary>An entry with file attributes.</summary>
public interface IAttributed
{
	FileAttributes? Attributes { get; set; }

	/// <summary>The attributes the entry type can carry.</summary>
	static virtual FileAttributes SupportedAttributes => default;
}

/// <summary>An entry with time stamps.</summary>
public interface ITimestamped
{
	DateTime? Accessed { get; set; }

	/// <summary>The time stamps the entry type can read.</summary>
	static virtual ColorModel ReadableTimestamps => default;

	/// <summary>The time stamps the entry type can write.</summary>
	static virtual ColorModel WritableTimestamps => default;
}
