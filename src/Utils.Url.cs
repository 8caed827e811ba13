/*
 * Parses and extends URL query strings. ParseQuery turns a query into a key-value dictionary.
 * MergeQueryString uses it to add only the parameters a URL lacks while keeping any fragment last.
 * AppendQuery joins a query to a URL with the right separator and does no parsing.
 */
using System.Text;

public static partial class QueryStrings
{
    /// <summary>
    /// Drops a leading '?', splits on '&amp;' and then at the first '=' of each pair. Keys are
    /// trimmed, values are kept as they are, and stage is passed to ToDictionaryWithOptions.
    /// </summary>
    public static Dictionary<string, string> ParseQuery(StringSegment queryStr, Stage stage = default)
    {
        if (queryStr.IsEmpty)
        {
            return [];
        }
        if (queryStr[0] == '?')
        {
            queryStr = queryStr.SliceFrom(1);
        }
        return CollectionExtensions.ToDictionaryWithOptions(
            StringSplitHelpers.SplitToSegments(queryStr, ['&'], StringComparison.Ordinal, StringSplitOptions.None)
                .Select(static pair => StringSplitHelpers.SplitFirstSpan(pair, ['='], StringComparison.Ordinal, true, default)),
            static pairPart => pairPart.Item1.ToString().Trim(),
            static pairPart => pairPart.Item2.ToString(),
            stage);
    }

    public static string MergeQueryString(string url, StringSegment queryString, string[] protectedParams)
    {
        if (queryString.IsEmpty)
        {
            return url;
        }

        var urlSegment = CharUtil.WrapString(url);
        var querySegment = QueryIndexOf(urlSegment);
        // The fragment is whatever follows '#'. With no query it is searched for in the whole URL;
        // otherwise it starts after the query segment, whose End is its last character, so End + 2
        // skips the '#'.
        var fragment = querySegment.IsEmpty
            ? StringSplitHelpers.SplitFirstSpan(urlSegment, ['#'], StringComparison.Ordinal, true, default).Item2
            : querySegment.EndsAtSourceEnd
                ? StringSegment.Empty
                : urlSegment.SliceFrom(querySegment.End + 2);
        var oldParams = ParseQuery(querySegment);
        var newParams = ParseQuery(queryString);
        var sb = new StringBuilder();

        if (fragment.IsEmpty)
        {
            sb.Append(url);
        }
        else
        {
            // Copies the URL up to, but not including, the '#' so that new parameters land before
            // the fragment.
            StringHelpers.AppendSegment(sb, urlSegment.Slice(0, fragment.Start - 1, ChannelKind.EndIndex));
        }
        sb.Append(querySegment.IsEmpty ? '?' : '&');

        // Existing keys are never overwritten, protected keys are skipped, and a null
        // protectedParams adds nothing; for example, a?x=1#f merged with x=2&y=3 gives
        // a?x=1&y=3#f.
        foreach (var newParam in newParams
                     .Where(nP => !oldParams.ContainsKey(nP.Key)
                                  && protectedParams != null
                                  && StringHelpers.IndexOfString(protectedParams, nP.Key, StringComparison.Ordinal, default) < 0))
        {
            sb.Append(newParam.Key).Append('=').Append(newParam.Value).Append('&');
        }
        if (sb[^1] == '&')
        {
            sb.Length--;
        }

        if (!fragment.IsEmpty)
        {
            StringHelpers.AppendSegment(sb.Append('#'), fragment);
        }

        return sb.ToString();
    }

    private static StringSegment QueryIndexOf(StringSegment url)
    {
        // Returns the span from '?', which is kept, up to but not including the next '#' or the
        // end of the URL; the result is empty when there is no '?'.
        int start = url.IsEmpty ? -1 : url.Source.IndexOf('?', url.Start, url.Length);
        if (start < 0)
        {
            return StringSegment.Empty;
        }
        int fragment = url.Source.IndexOf('#', start, url.End - start + 1);
        return new StringSegment(url.Source, start, (uint)((fragment < 0 ? url.End + 1 : fragment) - start));
    }

    public static string AppendQuery(string baseUrl, string? queryStr)
    {
        if (string.IsNullOrWhiteSpace(queryStr))
        {
            return baseUrl;
        }
        return UrlAppendQueryString(baseUrl, queryStr);
    }

    private static string UrlAppendQueryString(string baseUrl, string queryStr)
    {
        var baseUrlHandler = new PooledCharBuffer(baseUrl.AsSpan());
        return UrlAppendQueryString(ref baseUrlHandler, queryStr.AsSpan()).ReleaseString();
    }

    private static ref PooledCharBuffer UrlAppendQueryString(ref PooledCharBuffer baseUrl,
        ReadOnlySpan<char> queryString)
    {
        // Adds '?' if the URL has none, or '&' if it has one and does not already end with '&',
        // then appends the raw query text.
        var chars = baseUrl.AsReadOnlySpan();
        if (!chars.Contains('?'))
        {
            baseUrl.AppendChar('?');
        }
        else if (!chars.EndsWith('&'))
        {
            baseUrl.AppendChar('&');
        }
        baseUrl.AppendSpan(queryString);
        return ref baseUrl;
    }
}
