/*
 * Static access to ApplicationBase.Current: its session, catalog and environment, plus version and
 * channel strings derived from the catalog and cached. Most properties dereference Instance or
 * Session without null checks, so they need a running application. CurrentSubscription instead
 * falls back to Subscription.Empty when the instance, session or connection is null. The
 * build-kind flags are constant values.
 */
using System;
using System.Reflection;

public static class BuildInfo2
{
    private static string _buildVersion;
    private static string _buildChannel;

    public const string BuildFree = "BUILD_FREE";
    public const string BuildFull = "BUILD_FULL";
    public const string BuildGift = "BUILD_GIFT";
    public const string BuildBeta = "BUILD_BETA";
    public const string BuildCustom = "BUILD_CUSTOM";
    public const string BuildCommon = "BUILD_COMMON";

    internal static ApplicationBase Instance => ApplicationBase.Current;

    public static ClientSession CurrentHost => Instance.Session;

    public static Subscription CurrentSubscription => Instance?.Session?.Connection ?? Subscription.Empty;

    internal static BuildInfo CurrentManifest => Instance.Catalog;

    internal static ComponentId CurrentInfo => Instance.Environment;

    /// <summary>
    /// Lookup order: first an Assembly stored in AppContext data under the given key, then the
    /// assembly of the current AppLogger's type, then the process entry assembly. The first
    /// non-null result wins.
    /// </summary>
    public static Assembly EntryAssembly =>
        AppContext.GetData(545732.ToString()) as Assembly
        ?? AppLogger.Current?.GetType()?.Assembly
        ?? Assembly.GetEntryAssembly();

    public static Stage4 CurrentPlan => CurrentHost.ProtocolKind;

    public static ResultCode3 CurrentEndpoint => CurrentHost.Protocol;

    /// <summary>
    /// The string is computed on first read and kept in the static field. A null result is not
    /// kept, so it is computed again on the next read. BuildChannel below follows the same pattern.
    /// </summary>
    public static string BuildVersion => _buildVersion ?? (_buildVersion = UShortConverter.FormatYlbText(CurrentManifest));

    public static string BuildChannel => _buildChannel ?? (_buildChannel = UShortConverter.FormatYlgText(CurrentManifest));

    public static string Edition
    {
        get
        {
            // A session with a non-default ProtocolKind takes the session's protocol name plus a
            // suffix. Otherwise the catalog's first entry label is used, and one of two suffixes
            // is chosen by comparing the label with a decoded value.
            if (CurrentHost.ProtocolKind != default)
            {
                return string.Concat(CurrentHost.ProtocolName, Decoder2.Decode(""));
            }
            return CoreHelpers.IfElse<string, string>(CurrentManifest.FirstEntryLabel,
                label => label == Decoder2.Decode(""),
                label => string.Concat(label, Decoder2.Decode("")),
                label => string.Concat(label, Decoder2.Decode("")));
        }
    }

    public static bool IsFreeBuild => true;

    public static bool IsGiftBuild => false;

    public static bool IsBetaBuild => false;

    public static bool IsCustomBuild => false;

    public static bool IsCommonBuild => false;

    public static bool IsTrialBuild => false;
}
