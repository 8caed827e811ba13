/*
 * Part of DirectoryEntry that works on the directory on disk: it deletes it, creates it while
 * copying attributes from an ancestor chain, enumerates its top-level files and subdirectories,
 * and supplies the temporary and current directory paths. The temporary path is built by the
 * provider in PathProvider or taken from the system, then cached in s_systemTempPath until the
 * provider is replaced. Enumeration members first check IsAccessible or Exists, so a missing or
 * unreachable directory yields an empty sequence instead of an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.FileProviders.Physical;

partial class DirectoryEntry
{
	public override bool DeleteDirectory(LayoutFlags options = LayoutFlags.None)
	{
		// The try also covers ClearReadOnly, so a failure to read or change attributes is
		// swallowed too when Silent is set.
		try
		{
			// ClearReadOnly returns null when the ClearReadOnly flag is absent, and the delete
			// then goes ahead; only false (read-only without Force) stops it.
			if (ClearReadOnly(PathValue.path, options) == false)
				return false;

			// Recursive deletion is requested only when the entry itself is not a reparse point on
			// Windows, or not a link elsewhere; a linked directory always goes to the
			// non-recursive call.
			var recursive = EnumHelpers.HasFlags(options, LayoutFlags.Recursive) && (PlatformInfo.Windows ? !IsReparsePoint : !IsLink);
			if (recursive)
			{
				Directory.Delete(FilePath.ToStringOrEmpty(entryPath), recursive);
			}
			else
			{
				Directory.Delete(FilePath.ToStringOrEmpty(entryPath));
			}

			return true;
		}
		catch when (EnumHelpers.HasFlags(options, LayoutFlags.Silent))
		{
		}

		// Reached only when an exception was swallowed under Silent; without Silent, exceptions
		// propagate to the caller.
		return false;
	}

	/// <exception cref="UnauthorizedAccessException"/>
	/// <exception cref="DirectoryNotFoundException"/>
	/// <exception cref="IOException"/>
	public DirectoryEntry EnsureCreated(INodeOwner ancestor = null, FeatureFlags2 attributes = FeatureFlags2.All, bool all = false, LayoutFlags options = LayoutFlags.None)
	{
		// Ensures the directory exists and, when an ancestor with the same label is given, walks
		// this entry and that ancestor chain in step and compares attributes level by level;
		// exceptions are swallowed only under Silent.
		try
		{
			// Existence is read once, before any creation, so the later steps know whether this
			// call created the directory.
			var exists = Exists;
			// Masks out any bits outside FeatureFlags2.All; a result of zero turns off attribute
			// comparison.
			attributes &= FeatureFlags2.All;

			if (ancestor != null && attributes != 0 && string.Equals(EntryName, ((ILabelled)ancestor).Label, FilePath.DefaultStringComparison))
			{
				var level = 0;
				if (!exists)
				{
					if (!all)
					{
						// Counts how many path levels are missing by walking up until an existing
						// directory or an empty path. Example: with /a present, /a/b/c gives level
						// 2 (c and b).
						for (var path = entryPath.path; StringHelpers.HasText(path) && !Directory.Exists(path); path = Path.GetDirectoryName(path))
						{
							level++;
						}
					}

					// CreateDirectory also creates every missing ancestor, and the returned info
					// replaces the cached fileSystemInfo.
					fileSystemInfo = Directory.CreateDirectory(FilePath.ToStringOrEmpty(entryPath));
				}

				if (all ||
					 level > 0)
				{
					var info = ancestor;
					var subPath = this;
					// Walks the ancestor chain through Root and this chain through ParentNode
					// together, stopping when either ends or their names differ; without all, only
					// the newly created levels are visited.
					for (int a = 0; info != null && subPath != null && (all || a < level) && string.Equals(((ILabelled)info).Label, subPath.EntryName, FilePath.DefaultStringComparison); info = ((IDocumentRoot)info).Root, subPath = subPath.ParentNode)
					{
						// Levels below level get LayoutFlags.None; further levels, reached only
						// with all, get ClearReadOnly and Force. Example: level 2 and all gives
						// None for a = 0 and 1, then both flags from a = 2.
						FileUtilities.CompareAttributes(info, subPath, attributes, a++ >= level ? LayoutFlags.ClearReadOnly | LayoutFlags.Force : LayoutFlags.None);
					}
				}
			}
			else if (!exists)
			{
				fileSystemInfo = Directory.CreateDirectory(FilePath.ToStringOrEmpty(entryPath));
			}
		}
		catch when ((options & LayoutFlags.Silent) != 0)
		{
		}

		// Returns this even when an exception was swallowed, so callers cannot tell from the
		// result whether creation succeeded.
		return this;
	}

	public static bool DirectoryExists(string path)
		=> Directory.Exists(path);

	/// <summary>
	/// Provides the temporary directory path; when unset, the system's temporary directory is used.
	/// </summary>
	public static Func<string> PathProvider
	{
		get => tempPathFactory;
		set
		{
			// Setting a provider clears both cached temporary values so that the next TempPath
			// read calls the new provider.
			tempPathFactory = value;
			SystemTempPathDirectoryInfo = null;
			s_systemTempPath = null;
		}
	}

	public static Func<string> DefaultPathProvider
		=> currentDirectoryFactory;

	/// <summary>
	/// Falls back to Environment.CurrentDirectory both when no provider is set and when the
	/// provider returns null.
	/// </summary>
	public static FilePath CurrentPath
		=> FilePath.FromString(DefaultPathProvider?.Invoke() ?? Environment.CurrentDirectory);

	public static DirectoryEntry CurrentDirectory
		=> new(DefaultPathProvider?.Invoke() ?? Environment.CurrentDirectory);

	public static bool TryGetTempPath(out string path)
	{
		try
		{
			var source = System.IO.Path.GetTempPath();
			// Path.GetTempPath ends with a directory separator; the range drops that last
			// character, so "C:\Temp\" becomes "C:\Temp". PathProvider is not consulted here.
			path = source[..^1];
			return true;
		}
		catch
		{
			path = null;
			return false;
		}
	}

	public static FilePath GetTempPath()
	{
		// A provider that returns null falls back to the system temporary path, trimmed of its
		// trailing separator as in TryGetTempPath.
		var source = PathProvider?.Invoke();
		if (source == null)
		{
			var systemTemp = Path.GetTempPath();
			source = systemTemp[..^1];
		}

		return FilePath.FromString(source);
	}

	public static FilePath TempPath
	{
		get
		{
			// Computed at most once per provider; the PathProvider setter resets the cache.
			s_systemTempPath ??= GetTempPath();
			return s_systemTempPath.Value;
		}
	}

	private static DirectoryEntry SystemTempPathDirectoryInfo
	{
		set { s_systemTempPathDirectoryInfo = value; }
	}

	public static bool TryGetSpecialFolder(Environment.SpecialFolder specialFolder, out string folderPath, Environment.SpecialFolderOption options = default)
	{
		folderPath = null;
		try
		{
			// An empty folder path is turned into null, so the method returns true only for a
			// non-empty path obtained without an exception.
			folderPath = StringHelpers.NullIfEmpty(Environment.GetFolderPath(specialFolder, options));
		}
		catch
		{
		}

		return folderPath != null;
	}

	/// <summary>
	/// Lazily lists only immediate subdirectories, skipping inaccessible ones per
	/// TopEnumerationOnly.
	/// </summary>
	public IEnumerable<string> DirectoryPaths =>
		false == IsAccessible
			? []
			: Directory.EnumerateDirectories(
				entryPath.path,
				"*",
				TopEnumerationOnly);

	public IEnumerable<DirectoryEntry> Subdirectories => DirectoryPaths.Select(d => new DirectoryEntry(d));

	public IEnumerable<string> FilePaths =>
		false == IsAccessible
			? []
			: TopLevelFilePaths;

	/// <summary>
	/// Performs no accessibility check of its own; FilePaths guards it.
	/// </summary>
	private IEnumerable<string> TopLevelFilePaths => Directory.EnumerateFiles(entryPath.path, "*", TopEnumerationOnly);

	public IEnumerable<AppPath> Files => FilePaths.Select(f => new AppPath(f));

	public IEnumerator<DirectoryEntry> GetEnumerator()
	{
		// Because this is an iterator, Exists is checked on the first MoveNext, not when
		// GetEnumerator is called.
		if (false == Exists)
			yield break;

		foreach
		(
			var directory
			in FileSystemGateway.Instance.EnumerateFiles(entryPath, default(NodeKey), null)
		)
		{
			yield return directory;
		}
	}

	IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

	IEnumerator<AppPath> IEnumerable<AppPath>.GetEnumerator()
	{
		if (false == Exists)
			yield break;

		foreach
		(
			var file
			in FileSystemGateway.Instance.EnumerateFileEntries(entryPath, default(NodeKey), null)
		)
		{
			yield return file;
		}
	}

	/// <summary>
	/// Both sources are passed as lambdas, so subdirectories and files are enumerated only when
	/// SelectSources asks for them.
	/// </summary>
	IEnumerable<FileSystemEntry> ITreeNode<FileSystemEntry>.Children =>
		false == Exists
			? []
			: ISourceMerger.SelectSources<FileSystemEntry, DirectoryEntry, AppPath>(Priority3.Both, () => Subdirectories, () => Files);

	IEnumerator<FileSystemEntry> IEnumerable<FileSystemEntry>.GetEnumerator() => ((ITreeNode<FileSystemEntry>)this).Children.GetEnumerator();

	/// <summary>
	/// Reuses the AppPath enumerator; the covariant IEnumerator lets each AppPath be returned as
	/// IFileInfo.
	/// </summary>
	IEnumerator<IFileInfo> IEnumerable<IFileInfo>.GetEnumerator() => ((IEnumerable<AppPath>)this).GetEnumerator();

	/// <summary>
	/// PhysicalFileProvider rejects a non-rooted path with an exception, so this entry's path must
	/// be absolute.
	/// </summary>
	public PhysicalFileProvider CreatePhysicalFileProvider(ExclusionFilters filters = ExclusionFilters.None)
		=> new(FilePath.ToStringOrEmpty(entryPath), filters);

	public override bool Equals(object obj)
	{
		var other = obj as DirectoryEntry;
		// Only DirectoryEntry instances can compare equal; paths are compared with
		// FilePath.IsSamePath.
		return other != null && FilePath.IsSamePath(other.entryPath, entryPath);
	}
}
