/*
 * Removes every run from '<' to '>' with a source-generated regex, trims the result, then decodes
 * HTML entities; null or empty input gives an empty string.
 */
using System.Net;
using System.Text.RegularExpressions;

public static partial class HtmlText
{
    public static Regex TagRegex => HtmlTagRegex();

    [GeneratedRegex("<[^>]*>")]
    private static partial Regex HtmlTagRegex();

    public static string StripTags(string? html)
        => StringHelpers.IsNullOrEmptyText(html)
            ? ""
            : WebUtility.HtmlDecode(TagRegex.Replace(html, "").Trim());
}
