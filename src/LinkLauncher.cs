/*
 * Builds display strings and web addresses from the current application's catalog, session and
 * locale, then hands addresses to the shell. The Open methods differ only in how they build the
 * address: from a product id, an error code, a notification kind, a help code or a raw path. Every
 * one of them ends in LaunchTarget, which prefixes relative paths, may notify the profile holder
 * and starts the target through ShellLauncher. Permission flags decide whether session tracking
 * data is added to the query, whether the extended form is requested and whether notification
 * happens.
 */
using System;
using System.Diagnostics;
using System.Text;

public static class LinkLauncher
{
    public const string ProductId = "BM.COM.CLIENT";

    /// <summary>
    /// Evaluated once, at type initialization, in this fixed order. GetFolderPath returns an empty
    /// string for a folder that does not exist on the machine.
    /// </summary>
    public static readonly string[] SpecialFolders = new string[]
    {
        Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
        Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
        Environment.GetFolderPath(Environment.SpecialFolder.StartMenu),
        Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
        Environment.GetFolderPath(Environment.SpecialFolder.InternetCache),
        FilePath.ToStringOrEmpty(DirectoryEntry.TempPath)
    };

    /// <summary>
    /// Appends parts in a fixed order: prefix, company notice, package name, year, protocol name
    /// and its suffix, version, then suffix. Each part is added through AppendSpaced, and one
    /// trailing character is removed at the end. With default flags the method returns only the
    /// package name and never touches the session or the logger.
    /// </summary>
    public static string BuildLocation(ApplicationBase app, PermissionFlags2 flags = default, string prefix = null, string suffix = null, bool alwaysShowYear = false)
    {
        BuildInfo info = app.Catalog;
        if (flags == default)
        {
            return info.PackageName;
        }

        StringBuilder text = new StringBuilder();
        if (EnumHelpers.klm(flags, PermissionFlags2.Prefix) && StringHelpers.HasText(prefix))
        {
            StringHelpers.AppendSpaced(text, prefix, 1u);
        }
        if (EnumHelpers.klm(flags, PermissionFlags2.Company))
        {
            StringHelpers.AppendSpaced(text, info.Spec.Notice, 1u);
        }
        StringHelpers.AppendSpaced(text, info.PackageName, 1u);
        if (EnumHelpers.klm(flags, PermissionFlags2.Year) && info.HasBuild)
        {
            // The year is shown only when it is positive and, unless alwaysShowYear is set, not
            // earlier than the current UTC year. A Build equal to the current year is kept; a
            // smaller one is dropped.
            int year = info.Build;
            if (year > 0)
            {
                if (alwaysShowYear || DateTime.UtcNow.Year <= year)
                {
                    StringHelpers.AppendSpaced(text, year.ToString(), 1u);
                }
            }
        }
        // Protocol text needs a session. ProtocolSuffix is only checked inside this branch, so it
        // has no effect without the Protocol flag or without a session.
        if (app.Session != null && EnumHelpers.klm(flags, PermissionFlags2.Protocol))
        {
            StringHelpers.AppendSpaced(text, app.Session.ProtocolName, 1u);
            if (EnumHelpers.klm(flags, PermissionFlags2.ProtocolSuffix))
            {
                StringHelpers.AppendSpaced(text, Decoder2.Decode(""), 1u);
            }
        }
        if (EnumHelpers.klm(flags, PermissionFlags2.FullVersion))
        {
            StringHelpers.AppendSpaced(text, AppLogger.Current.AssemblyVersion.ToString(), 1u);
        }
        else if (EnumHelpers.klm(flags, PermissionFlags2.ShortVersion))
        {
            StringHelpers.AppendSpaced(text, AppLogger.Current.AssemblyVersion.ToString(2), 1u);
        }
        if (EnumHelpers.klm(flags, PermissionFlags2.Suffix) && StringHelpers.HasText(suffix))
        {
            StringHelpers.AppendSpaced(text, suffix, 1u);
        }
        // The guard keeps the length decrement from going below zero when nothing was appended.
        if (text.Length > 0)
        {
            text.Length--;
        }
        return text.ToString();
    }

    public static string CreateLocation(ApplicationBase app, string action = "Created", string label = null, string suffix = null)
    {
        // Uses the prefix, company notice and suffix, with no year or version. An empty action
        // makes the label the prefix. Otherwise the prefix is the action followed by a decoded
        // string, and the label is ignored.
        return BuildLocation(app, PermissionFlags2.Suffix | PermissionFlags2.Prefix | PermissionFlags2.Company,
            StringHelpers.IsNullOrEmptyText(action) ? label : string.Concat(action, Decoder2.Decode("")), suffix, false);
    }

    public static string ResolveName(Stage4 stage)
    {
        return ApplicationBase.Current.Catalog.ResultsByKey[stage].Name;
    }

    public static string BuildRequestUrl(ResultCode3 code, NotificationKind kind, string source = "", string page = "", string query = null, string anchor = "", Permission permission = Permission.IncludeSession | Permission.Extended)
    {
        // Alternate selects the secondary option. IncludeSession takes the session snapshot, whose
        // tracking query is combined with any caller query through AppendOrDefault. The default
        // permission here leaves out Notify, and OpenRequest's default also leaves out Extended,
        // so direct callers get neither unless they pass them.
        Option2 option = EnumHelpers.klm(permission, Permission.Alternate) ? Option2.Secondary : Option2.Primary;
        ClientSession2 session = EnumHelpers.klm(permission, Permission.IncludeSession) ? ApplicationBase.Current.Session.Snapshot : null;
        if (session != null)
        {
            query = string.Concat(StringHelpers.AppendOrDefault(query, "&", ""),
                UrlBuilder.BuildTrackingQuery(session, false, EnumHelpers.klm(permission, Permission.Extended), false));
        }
        return UrlBuilder.BuildActionPath(kind, code, page, option, true, source, true, query, anchor, null);
    }

    /// <summary>
    /// With no protocol kind the result is Purchase. With a protocol kind, when upgrades are
    /// allowed and the session can upgrade, the result is Upgrade; otherwise it is Update if
    /// HasUpdate is set, and Registered if not.
    /// </summary>
    public static NotificationKind ClassifyResult(ClientSession session, bool allowUpgrade = true)
    {
        if (session.ProtocolKind != default)
        {
            if (!allowUpgrade || !session.CanUpgrade)
            {
                if (!session.HasUpdate)
                {
                    return NotificationKind.Registered;
                }
                return NotificationKind.Update;
            }
            return NotificationKind.Upgrade;
        }
        return NotificationKind.Purchase;
    }

    public static void OpenLinkById(int id, string page = null, object sender = null, string label = null, Permission permission = Permission.Notify | Permission.IncludeSession | Permission.Extended)
    {
        LaunchTarget(UrlBuilder.BuildProductUrl(id, page,
            EnumHelpers.klm(permission, Permission.IncludeSession)
                ? UrlBuilder.BuildTrackingQuery(ApplicationBase.Current.Session.Snapshot, true, EnumHelpers.klm(permission, Permission.Extended), true)
                : "", true), permission, sender);
    }

    public static void OpenLink(ErrorCode2 code, object sender = null, string page = null, Permission permission = Permission.Notify | Permission.IncludeSession | Permission.Extended)
    {
        LaunchTarget(UrlBuilder.BuildUrl(code, page,
            EnumHelpers.klm(permission, Permission.IncludeSession)
                ? UrlBuilder.BuildTrackingQuery(ApplicationBase.Current.Session.Snapshot, true, EnumHelpers.klm(permission, Permission.Extended), true)
                : ""), permission, sender);
    }

    public static void OpenDefault(string source = "", string page = "", string query = null, string anchor = "", object sender = null, Permission permission = Permission.Notify | Permission.IncludeSession | Permission.Extended)
    {
        OpenRequest(ApplicationBase.Current.ActiveLocale, ClassifyResult(ApplicationBase.Current.Session, true), source, page, query, anchor, sender, permission);
    }

    public static void OpenKind(NotificationKind kind, string source = "", string page = "", string query = null, string anchor = "", object sender = null, Permission permission = Permission.Notify | Permission.IncludeSession | Permission.Extended)
    {
        OpenRequest(ApplicationBase.Current.ActiveLocale, kind, source, page, query, anchor, sender, permission);
    }

    public static void OpenRequest(ResultCode3 code, NotificationKind kind = NotificationKind.Home, string source = "", string page = "", string query = null, string anchor = "", object sender = null, Permission permission = Permission.Notify | Permission.IncludeSession)
    {
        LaunchTarget(BuildRequestUrl(code, kind, source, page, query, anchor, permission), permission, sender);
    }

    public static void OpenWithStatus(ErrorCode? code = default, string section = null, string topic = null, string query = null, object sender = null, Permission permission = Permission.Notify | Permission.IncludeSession | Permission.Extended)
    {
        // A null code selects AltHelp when IsModeTwo is set, and Help otherwise. A supplied code,
        // even the default one, is passed through unchanged.
        ErrorCode? requested = code;
        OpenPanel(requested.HasValue
            ? requested.GetValueOrDefault()
            : ApplicationBase.Current.IsModeTwo ? ErrorCode.AltHelp : ErrorCode.Help, section, topic, query, sender, permission);
    }

    public static void OpenPanel(ErrorCode code = default, string section = null, string topic = null, string query = null, object sender = null, Permission permission = Permission.Notify | Permission.IncludeSession | Permission.Extended)
    {
        // The query carries the active locale and the environment's version text. Tracking data is
        // added only when IncludeSession is set; otherwise an empty string is passed.
        LaunchTarget(UrlBuilder.BuildQuery(code, section, topic, ApplicationBase.Current.ActiveLocale, query, true, null,
            ApplicationBase.Current.Environment.AsVersion.ToString(),
            EnumHelpers.klm(permission, Permission.IncludeSession)
                ? UrlBuilder.BuildTrackingQuery(ApplicationBase.Current.Session.Snapshot, false, EnumHelpers.klm(permission, Permission.Extended), true)
                : "", null), permission, sender);
    }

    public static void OpenPath(string path, Permission permission = default, object sender = null, string extra = null)
    {
        string target = path;
        // Query data is merged only into paths that start with '/' or with one of two decoded
        // prefixes. Any other path is launched unchanged, and extra is ignored for it.
        if (StringHelpers.StartsWithAnyOf(target, ["/", Decoder2.Decode(""), Decoder2.Decode("")]))
        {
            string query = (permission & Permission.IncludeSession) != 0
                ? UrlBuilder.BuildTrackingQuery(ApplicationBase.Current.Session.Snapshot, true, (permission & Permission.Extended) != 0, true)
                : "";
            // extra goes after the tracking query, preceded by a decoded string. The two are
            // joined with '&' only when tracking text already exists.
            if (StringHelpers.HasText(extra))
            {
                if (StringHelpers.HasText(query))
                {
                    query += "&";
                }
                query = string.Concat(query, Decoder2.Decode(""), extra);
            }
            path = QueryStrings.MergeQueryString(path, StringSegment.FromString(query), Array.Empty<string>());
        }
        LaunchTarget(path, permission, sender);
    }

    internal static void LaunchTarget(string target, Permission permission = default, object sender = null)
    {
        // A null or empty target returns at once, with no notification and no launch.
        if (string.IsNullOrEmpty(target))
        {
            return;
        }
        // A leading '/' gets a decoded string put in front of it before the launch.
        if (target.StartsWith('/'))
        {
            target = string.Concat(Decoder2.Decode(""), target);
        }
        // Notification needs the Notify flag and is skipped while the logger reports termination.
        // It is also skipped when the host does not implement IProfileHolder.
        if (EnumHelpers.klm(permission, Permission.Notify) && !AppLogger.Current.IsTerminating)
        {
            (AppHost2.Current3 as IProfileHolder)?.__nda09a6f52469456d06526797(sender);
        }
        Process process;
        // The out Process is not used after the call.
        ShellLauncher.OpenWithShell(target, out process, false);
    }
}
