using System.Text.RegularExpressions;

/// <summary>The settings of a pattern search below a root path.</summary>
public abstract class MatchSpec
{
	protected MatchSpec(FilePath root, GlobPattern pattern, Capabilities2 flags, bool throwErrors)
	{
		Root = root;
		Pattern = pattern;
		Flags = flags;
		IsRecursive = throwErrors;
		IsCaseInsensitive = FilePath.IsCaseSensitive;
	}

	/// <summary>Where the search starts.</summary>
	public FilePath Root { get; protected set; }

	public GlobPattern Pattern { get; }

	public Capabilities2 Flags { get; protected set; }

	/// <summary>Whether errors of the file system are thrown rather than skipped.</summary>
	public bool IsRecursive { get; }

	/// <summary>Whether the root is checked to exist before it is listed.</summary>
	public bool CaseSensitive { get; protected set; }

	/// <summary>Whether names are matched with their case.</summary>
	public bool IsCaseInsensitive { get; protected set; }

	/// <summary>Whether the search goes down into subdirectories (it matches paths, not names).</summary>
	public bool IsNegated => EnumHelpers.HasFlags(Flags, Capabilities2.MatchFullPath);

	/// <summary>The order of a walk down the tree; null for the default one.</summary>
	public Mode? Locale { get; protected set; }

	/// <summary>Which links the search keeps (<see cref="DisplayMode.BuiltInLinks"/>: all).</summary>
	public DisplayMode Kind { get; protected set; }

	public DisplayMode EffectiveKind => Kind;

	/// <summary>Whether links are skipped while listing.</summary>
	public bool HasAnyKind { get; protected set; }

	/// <summary>Whether directory links are skipped.</summary>
	public bool HasAllWildcard { get; protected set; }

	/// <summary>Whether file links are skipped.</summary>
	public bool HasAllDotFlags { get; protected set; }

	/// <summary>Whether files are filtered by their link kind.</summary>
	public bool HasDotFlags { get; protected set; }

	/// <summary>Whether the root is resolved when it may be a link.</summary>
	public bool HasWildcard { get; protected set; }

	/// <summary>Whether links are not followed.</summary>
	public bool IsAnchored { get; protected set; }

	/// <summary>Whether the source may resolve links by their prefix.</summary>
	public bool AllowsPrefix { get; protected set; }

	public RegexOptions RegexFlags => IsCaseInsensitive ? RegexOptions.CultureInvariant : RegexOptions.CultureInvariant | RegexOptions.IgnoreCase;
}
