using System;
using System.IO;

/// <summary>Filters file-system entries.</summary>
public interface IEntryFilter
{
}

/// <summary>A file-system entry that can be disposed.</summary>
public interface IDisposableEntry
{
}

/// <summary>Carries annotations.</summary>
public interface IAnnotated
{
}

/// <summary>Has a time window.</summary>
public interface IScheduleWindow
{
}

/// <summary>Owns nodes of a tree.</summary>
public interface INodeOwner
{
}

/// <summary>A set of providers.</summary>
public interface IProviderSet
{
}

/// <summary>Resolves file types.</summary>
public interface IFileTypeResolver
{
}

/// <summary>A source of pairs.</summary>
public interface IPairSource<TLeft, TRight>
{
}

/// <summary>Links a <typeparamref name="TRight"/> node to its <typeparamref name="TLeft"/> owner.</summary>
public interface ILinkNode<TLeft, TRight>
{
}

public interface IPathRoot
{
}

public interface IAttributedValue
{
}

public interface ITimestampedValue
{
}

/// <summary>A file (not a directory).</summary>
public interface IFileEntry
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
    System.DateTime? OptionalTimestamp { get; }
}
