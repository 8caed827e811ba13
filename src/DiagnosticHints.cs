using System;
using System.Diagnostics;

#pragma warning disable CS8981

static public class DiagnosticHints
{
    public static string PlatformSuffix
    {
        get
        {
            var localeCode = (ushort)AppContextInfo.AppState.ActiveLocale;
            bool isRegional = localeCode is 16 or 17;
            return string.Concat(Decoder2.Decode(""), isRegional ? Decoder2.Decode("") : "", ".", !Environment.Is64BitOperatingSystem && AppContextInfo.ConfigStore.IsEnabled ? "32" : "");
        }
    }

    public static string ElevatedSuffix => !PlatformInfo.IsPrivileged ? "32" : "";

    public static string GetExceptionDetail(Exception exception) => exception switch
    {
        OutOfMemoryException => PlatformSuffix,
        UnauthorizedAccessException => ElevatedSuffix,
        System.ComponentModel.Win32Exception { TargetSite.Name: nameof(Process.Start) } => nameof(Process.Start),
        System.Security.Cryptography.CryptographicException => nameof(Environment.SpecialFolder.ApplicationData),
        _ => ""
    };
}
