public sealed partial class WindowsVersionGate : GateBase
{
    /// <summary>
    /// Runs when IsReady finds the phase is not Supported. With an active host, a Yes/No warning
    /// dialog asks the user whether to open the unsupported-Windows link. Without one, the same
    /// text with a request URL appended is logged at Error level.
    /// </summary>
    protected override void OnDenied()
    {
        if (Config.IsHostActive2)
        {
            AppHost2 host = Config;
            string message = $"{Config.ExecutablePath}{Decoder2.Decode("")}{PlatformInfo.PlatformName}{Decoder2.Decode("")}{Config.ExecutablePath}{Decoder2.Decode("")}{PlatformInfo.PlatformName}{Decoder2.Decode("")}{Config.ExecutablePath}{Decoder2.Decode("")}";
            // Only a Yes answer opens the link; any other outcome returns without further action.
            if (host.ShowDialog(new ValidationMessage(message, DialogKind.Warning, DialogIcon.YesNo, Config.ExecutablePath, null), null, default(Notice), default(BindingOptions)) == DialogOutcome.Yes)
            {
                // The link is posted to the UI dispatcher rather than opened inline.
                Engine.UiDispatcher.Post(delegate {
                    LinkLauncher.OpenKind(NotificationKind.UnsupportedWindows, Decoder2.Decode(""), Decoder2.Decode(""), null, Decoder2.Decode(""), null, Permission.External);
                }, false);
            }
        }
        else
        {
            AppHost2 host = Config;
            string message = $"{Config.ExecutablePath}{Decoder2.Decode("")}{PlatformInfo.PlatformName}{Decoder2.Decode("")}{Config.ExecutablePath}{Decoder2.Decode("")}{PlatformInfo.PlatformName}{Decoder2.Decode("")}{LinkLauncher.BuildRequestUrl(Engine.ActiveLocale, NotificationKind.UnsupportedWindows, Decoder2.Decode(""), Decoder2.Decode(""), null, Decoder2.Decode(""), Permission.Reference)}";
            // With no active host the dialog cannot be shown, so the message goes to the log
            // instead.
            host.WriteLogWithFallback(message, Microsoft.Extensions.Logging.LogLevel.Error, true);
        }
    }
    /// <summary>
    /// Checks support in layers. Non-Windows platforms and Unknown, Debug or Sandbox scopes pass at
    /// once. Otherwise the registry product name must exist and start with one of the accepted
    /// prefixes, and then the OS version decides. A version past the known range may also need an
    /// OS caption lookup. Any exception in this process yields Supported.
    /// </summary>
    protected override Result3 Evaluate()
    {
        if (!PlatformInfo.Windows)
        {
            return Result3.Supported;
        }

        try
        {
            switch (Engine.Environment.Scope)
            {
                case Spacer.Unknown:
                case Spacer.Debug:
                case Spacer.Sandbox:
                    return Result3.Supported;
            }

            // A missing key or value leaves productName null, which falls through to Unsupported.
            Microsoft.Win32.RegistryKey? key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Decoder2.Decode(""), Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
            string? productName = key?.GetValue(Decoder2.Decode(""))?.ToString();

            // The upper bound of versions treated as known: 10.0 with a build up to 28999.
            System.Version maxKnownVersion = new System.Version(10, 0, 28999, 2147483646);
            System.Version current = System.Environment.OSVersion.Version;
            // Versions compare component by component, so 10.0.22631.0 is within range while
            // 10.0.29000.0 is not.
            bool withinKnownRange = current <= maxKnownVersion;
            if (StringHelpers.HasText(productName))
            {
                if (StringHelpers.StartsWithAnyOf(productName, [Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode("")]))
                {
                    if (withinKnownRange)
                    {
                        return Result3.Supported;
                    }

                    if (current.Major > 10 || current.Major == 10 && current.Minor > 0)
                    {
                        return Result3.Unsupported;
                    }

                    try
                    {
                        // Only a 10.0 version past the known range reaches this point, where the
                        // version numbers alone cannot decide, so the OS caption does.
                        string? caption = QueryOsProperty(Decoder2.Decode(""));
                        if (StringHelpers.HasText(caption))
                        {
                            // A caption containing the text 11, or the second decoded marker,
                            // ignoring case, counts as supported.
                            if (StringHelpers.ContainsAnyIgnoreCase(caption, [11.ToString(System.Globalization.CultureInfo.InvariantCulture), Decoder2.Decode("")]))
                            {
                                return Result3.Supported;
                            }
                        }

                        return Result3.Unsupported;
                    }
                    catch
                    {
                        // If the caption query throws, the build number alone decides: a build
                        // above 28999 is Unsupported.
                        return current.Build > 28999 ? Result3.Unsupported : Result3.Supported;
                    }
                }
            }

            // A missing product name, or one matching none of the prefixes, is Unsupported.
            return Result3.Unsupported;
        }
        catch
        {
            // Any failure, including a registry access error, counts as Supported.
            return Result3.Supported;
        }
    }
}
