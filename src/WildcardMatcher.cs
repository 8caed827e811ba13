using System;
using System.IO.Enumeration;

public static class WildcardMatcher
{
	/// <summary>Matches the name at <paramref name="start"/> in <paramref name="text"/> against a pattern of '*' and '?'.</summary>
	/// <param name="win32">Whether the Win32 wildcards ('&lt;', '&gt;', '"') also count.</param>
	public static bool IsMatch(string pattern, string text, bool ignoreCase, int start, int length, bool win32)
	{
		var name = text.AsSpan(start, length);
		return win32
			? FileSystemName.MatchesWin32Expression(pattern, name, ignoreCase)
			: FileSystemName.MatchesSimpleExpression(pattern, name, ignoreCase);
	}
}
