#nullable enable

/// <summary>
/// Null-safe text tests and small text edits.
/// </summary>
public static class TextUtil {
	public static bool IsNullOrEmpty(string? text) => string.IsNullOrEmpty(text);

	public static bool IsEmpty(string? text) => string.IsNullOrEmpty(text);

	public static bool HasContent(string? text) => !string.IsNullOrEmpty(text);

	public static bool IsBlank(string? text) => string.IsNullOrWhiteSpace(text);

	public static bool HasText(string? text) => !string.IsNullOrWhiteSpace(text);

	/// <summary>The text, or <paramref name="fallback"/> when it is null or empty.</summary>
	public static string OrDefault(string? text, string fallback) => string.IsNullOrEmpty(text) ? fallback : text;

	/// <summary>The first text that is neither null nor empty, or null.</summary>
	public static string? FirstNonEmpty(params string?[] texts) => texts.FirstOrDefault(static text => !string.IsNullOrEmpty(text));

	/// <summary>The text, or null when it is null, empty or white space.</summary>
	public static string? NullIfBlank(string? text) => string.IsNullOrWhiteSpace(text) ? null : text;

	public static string? NonBlankOrNull(string? text) => NullIfBlank(text);

	public static bool StartsWith(string? text, string value) => text is not null && text.StartsWith(value, StringComparison.Ordinal);

	public static bool EndsWithText(string? text, string value) => text is not null && text.EndsWith(value, StringComparison.Ordinal);

	public static bool EndsWithAny(string? text, string[] values) => values.Any(value => EndsWithText(text, value));

	public static bool ContainsText(string? text, string value) => text is not null && text.Contains(value, StringComparison.Ordinal);

	/// <summary>Whether a command alias names the given command (case is ignored).</summary>
	public static bool Matches(string? alias, string? name) => string.Equals(alias, name, StringComparison.OrdinalIgnoreCase);

	public static string Join(string separator, string?[] parts) => string.Join(separator, parts);

	/// <summary>Joins two parts; unless <paramref name="includeEmpty"/>, a null or empty part is left out with its separator.</summary>
	public static string Join(string? first, string? second, string separator, bool includeEmpty)
		=> includeEmpty || !string.IsNullOrEmpty(first) && !string.IsNullOrEmpty(second) ? first + separator + second : first + second;

	/// <summary>Joins two path parts with one separator between them.</summary>
	public static string CombinePath<TSeparator>(string? first, string? second, TSeparator separator) where TSeparator : notnull {
		var sep = separator.ToString()!;
		if (string.IsNullOrEmpty(first)) return second ?? "";
		if (string.IsNullOrEmpty(second)) return first;
		return first.EndsWith(sep, StringComparison.Ordinal) || second.StartsWith(sep, StringComparison.Ordinal) ? first + second : first + sep + second;
	}

	/// <summary>The text between <paramref name="before"/> and <paramref name="after"/> (which defaults to <paramref name="before"/>); null for null or empty text.</summary>
	public static string? Enclose(string? text, string? before, string? after) => string.IsNullOrEmpty(text) ? null : before + text + (after ?? before);

	public static string AppendText(string? text, string? suffix) => text + suffix;

	public static string RemoveText(string text, string value, StringComparison comparison) => string.IsNullOrEmpty(value) ? text : text.Replace(value, "", comparison);

	/// <summary>The text without its last <paramref name="count"/> characters.</summary>
	public static string RemoveLast(string text, int count) => count >= text.Length ? "" : text[..^count];

	/// <summary>The text with every one of <paramref name="chars"/> taken out.</summary>
	public static string Strip(string text, char[] chars) => string.Concat(text.Where(c => Array.IndexOf(chars, c) < 0));
}
