using System;
using System.Linq;
using System.Security.Cryptography;

// Builds the site paths LinkLauncher opens, from the parts it passes: path segments, a query and an anchor. The
// paths are site-relative ("/…"); LinkLauncher.LaunchTarget puts the site in front of them.
public static class UrlBuilder
{
    public static string BuildTrackingQuery(ClientSession2 session, bool escape, bool extended, bool includeEmpty)
    {
        return Join(Pair(nameof(session.Category), UShortConverter.UShortToString(session.Category), escape),
            extended ? Pair(nameof(session.Token), TokenOf(session), escape) : null);
    }

    // The session's token, or none where the session can't be written: its JSON names and its key are hidden strings,
    // so the names collide and the cipher takes no key.
    private static string TokenOf(ClientSession2 session)
    {
        try
        {
            return session.ToKey();
        }
        catch (Exception e) when (e is InvalidOperationException or CryptographicException)
        {
            return null;
        }
    }

    public static string BuildActionPath(NotificationKind kind, ResultCode3 code, string page, Option2 option, bool flag,
        string source, bool includeSource, string query, string anchor, string extra)
    {
        string path = Path(kind.ToString(), UShortConverter.UShortToString(code), page, extra);
        if (includeSource && StringHelpers.HasText(source))
        {
            query = Join(query, Pair(nameof(source), source, true));
        }
        return Finish(path, query, anchor);
    }

    public static string BuildProductUrl(int id, string page, string query, bool flag) =>
        Finish(Path(id.ToString(), page), query, null);

    public static string BuildUrl(ErrorCode2 code, string page, string query) =>
        Finish(Path(code.ToString(), page), query, null);

    public static string BuildQuery(ErrorCode code, string section, string topic, ResultCode3 locale, string query, bool flag,
        string anchor, string version, string tracking, string extra)
    {
        string parts = Join(query, Pair(nameof(locale), UShortConverter.UShortToString(locale), true), Pair(nameof(version), version, true), tracking);
        return Finish(Path(code.ToString(), section, topic, extra), parts, anchor);
    }

    private static string Join(params string[] parts) => string.Join("&", parts.Where(StringHelpers.HasText));

    private static string Pair(string key, string value, bool escape) =>
        StringHelpers.HasText(value) ? string.Concat(key, "=", escape ? Uri.EscapeDataString(value) : value) : "";

    private static string Path(params string[] segments) =>
        "/" + string.Join("/", segments.Where(StringHelpers.HasText).Select(Uri.EscapeDataString));

    private static string Finish(string path, string query, string anchor)
    {
        string url = QueryStrings.AppendQuery(path, query?.TrimStart('?', '&'));
        return StringHelpers.HasText(anchor) ? string.Concat(url, "#", anchor.TrimStart('#')) : url;
    }
}
