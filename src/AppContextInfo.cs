using System.Runtime.CompilerServices;
using System.Windows.Forms;

#pragma warning disable CA1006, CS8632, CS8669, S101, S3903, S3218, S1133, S4487, SWC150, SWC153

static public class AppContextInfo
{
    internal static AppStartupBase AppHost => AppStartupBase.Current4;

    internal static ServiceApplicationBase AppState => (ServiceApplicationBase)AppStartupBase.Current4.GetFrame();

    internal static BuildInfo ConfigStore => AppState.Catalog;


    public static string BuildInfoString(bool includeMajor = true, bool includeMinor = true, bool includeBuild = true, bool includeTag = false, bool includeRevision = false) => LinkLauncher.BuildLocation(AppState, (PermissionFlags2)((includeMajor ? PermissionFlags2.Major : 0) | (includeMinor ? PermissionFlags2.Minor : 0) | (includeBuild ? PermissionFlags2.Build : 0) | (includeRevision ? PermissionFlags2.Revision : 0) | (includeTag ? PermissionFlags2.Tag : 0)), includeTag ? "" : null, null, false);
}
