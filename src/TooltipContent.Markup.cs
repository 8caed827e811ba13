using System.Net;
using System.Text.RegularExpressions;

// The rest of TooltipContent (src/TooltipContent.cs): how markup is told apart from plain text and taken off it.
public sealed partial class TooltipContent
{
    /// <summary>A markup tag.</summary>
    [GeneratedRegex("<[^<>]+>")]
    private static partial Regex HtmlTagRegex();

    /// <summary>The text without its markup tags, its entities decoded.</summary>
    private static string ExtractPlainText(string markup)
        => markup is null ? null : WebUtility.HtmlDecode(MarkupRegex.Replace(markup, ""));

    /// <summary>Whether the tooltip has body text, which its pager and pin button act on.</summary>
    public bool IsInteractive => StringHelpers.HasText(text);
}
