public static class TextUtil
{
	public static bool IsNullOrEmpty(string text) => string.IsNullOrEmpty(text);

	public static bool HasContent(string text) => !string.IsNullOrEmpty(text);

	/// <summary>The text, or null when it is empty.</summary>
	public static string kus(string text) => string.IsNullOrEmpty(text) ? null : text;

	/// <summary>The text, or null when it is empty or white space.</summary>
	public static string kut(string text) => string.IsNullOrWhiteSpace(text) ? null : text;
}
