using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>A search pattern: '*' and '?' match within one segment, '**' across segments, '/' or '\' part segments.</summary>
public readonly struct GlobPattern
{
	private static readonly char[] WildcardChars = ['*', '?'];
	private static readonly char[] Separators = ['/', '\\'];

	private readonly string text;

	private GlobPattern(string text)
	{
		this.text = text;
	}

	public static string SingleWildcard => "*";

	public static GlobPattern Create(string text) => new(text);

	/// <summary>The pattern takes every entry.</summary>
	public bool MatchesAll => string.IsNullOrEmpty(text) || text == "*" || text == "**";

	/// <summary>The pattern is a single segment that the file system's own search can take.</summary>
	public bool IsSafePath => MatchesAll || IsSafePathText(text);

	/// <summary>The pattern starts at a root.</summary>
	public bool IsAbsolute => !string.IsNullOrEmpty(text) && (FilePath.IsSeparatorChar(text[0], SearchMode.Any) || Path.IsPathRooted(text));

	/// <summary>The last segment of the pattern is a plain name pattern.</summary>
	public bool IsSafeFileName => !string.IsNullOrEmpty(text) && IsSafePathText(text.Substring(text.LastIndexOfAny(Separators) + 1));

	/// <summary>The pattern as the file system's own search takes it.</summary>
	public string Escaped => MatchesAll ? "*" : text;

	public override string ToString() => text ?? "";

	/// <summary>Whether <paramref name="text"/> is one segment without '**'.</summary>
	public static bool IsSafePathText(string text)
		=> !string.IsNullOrEmpty(text) && text.IndexOfAny(Separators) < 0 && !text.Contains("**", StringComparison.Ordinal);

	/// <summary>Splits a pattern into the plain directory before its first wildcard segment and the rest.</summary>
	/// <param name="directory">The plain leading directories, "." when there are none.</param>
	/// <param name="remainder">The segments from the first one with a wildcard on, null when there is none.</param>
	/// <param name="anchored">Whether the pattern ends with a separator, so that it takes directories.</param>
	public static bool TrySplit(string text, out string directory, out string remainder, out bool anchored)
	{
		text ??= "";
		anchored = text.Length > 1 && FilePath.IsSeparatorChar(text[text.Length - 1], SearchMode.Any);
		if (anchored)
			text = text.TrimEnd(Separators);

		var wildcard = text.IndexOfAny(WildcardChars);
		if (wildcard < 0)
		{
			directory = text.Length == 0 ? "." : text;
			remainder = null;
			return false;
		}

		var split = text.LastIndexOfAny(Separators, wildcard);
		directory = split < 0 ? "." : split == 0 ? text.Substring(0, 1) : text.Substring(0, split);
		remainder = text.Substring(split + 1);
		return true;
	}

	/// <summary>Turns a pattern into a regular expression over a path below the search root (which starts with a separator).</summary>
	/// <param name="multiSegment">Whether the pattern has several segments.</param>
	/// <param name="timeout">The match timeout, none when default.</param>
	/// <param name="prefixOnly">Whether the expression may match only the start of the path.</param>
	public static Regex ToRegex(string pattern, RegexOptions options, bool multiSegment, TimeSpan timeout = default, bool prefixOnly = false)
	{
		var builder = new StringBuilder(@"^[\\/]?");
		for (var i = 0; i < pattern.Length; i++)
		{
			var c = pattern[i];
			if (c == '*' && i + 1 < pattern.Length && pattern[i + 1] == '*')
			{
				i++;
				if (i + 1 < pattern.Length && (pattern[i + 1] == '/' || pattern[i + 1] == '\\'))
				{
					i++;
					builder.Append(@"(?:.*[\\/])?");
				}
				else
				{
					builder.Append(".*");
				}
			}
			else if (c == '*')
			{
				builder.Append(@"[^\\/]*");
			}
			else if (c == '?')
			{
				builder.Append(@"[^\\/]");
			}
			else if (c == '/' || c == '\\')
			{
				builder.Append(@"[\\/]");
			}
			else
			{
				builder.Append(Regex.Escape(c.ToString()));
			}
		}

		if (!prefixOnly)
			builder.Append('$');

		return timeout == default
			? new Regex(builder.ToString(), options)
			: new Regex(builder.ToString(), options, timeout);
	}
}
