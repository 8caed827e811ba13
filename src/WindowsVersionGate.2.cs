/*
 * Decides whether the application may activate on the running OS version and reports refusals.
 * Evaluate allows activation when DarkModeSupport is unavailable, for the None, Help and Version
 * modes, and on any exception. Otherwise it blocks unless a registry value matches and the version
 * checks pass. ReportFailure shows a dialog when there is active state and logs an error
 * otherwise.
 */
using System;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

public sealed partial class WindowsVersionGate : ActivationGate
{
    protected override void ReportFailure()
    {
        if (AppHost.HasActiveState)
        {
            ApplicationBase host = AppHost;
            string message = $"{AppHost.AppName}{DarkModeSupport.Separator}{AppHost.AppName}{DarkModeSupport.Separator}{AppHost.AppName}";
            // Only a confirmed dialog queues the system-requirements action on the progress
            // dispatcher.
            if (host.ShowMessage(new DialogRequest(message, ErrorScope.Application, ErrorKind.Unsupported, AppHost.AppName, null),
                                 null, default, CallFlags.None) == CallStatus.Confirmed)
            {
                Scheduler.Progress.Post(
                    () => ActionRunner.Run(ActionKind.ShowSystemRequirements, "", "", null, "", null, ActionPriority.Immediate),
                    false);
            }
        }
        else
        {
            ApplicationBase host = AppHost;
            // Without active state, the message is logged as an error and includes a description
            // of the system-requirements action.
            string message = $"{AppHost.AppName}{DarkModeSupport.Separator}{AppHost.AppName}{DarkModeSupport.Separator}{ActionRunner.Describe(Scheduler.ActiveScope, ActionKind.ShowSystemRequirements, "", "", null, "", ActionPriority.Deferred)}";
            host.Log(message, LogLevel.Error, true, null, default, null, null);
        }
    }

    protected override ActivationState Evaluate()
    {
        if (DarkModeSupport.IsAvailable)
        {
            try
            {
                ParseConfig config = Scheduler.ParseSettings;
                ResultMode mode = config.Mode;
                if (mode is ResultMode.None or ResultMode.Help or ResultMode.Version)
                    return ActivationState.Allowed;

                RegistryKey key = Registry.LocalMachine.OpenSubKey("", RegistryKeyPermissionCheck.ReadSubTree);
                string registryValue = key?.GetValue("")?.ToString();
                Version limit = new Version(10, 0, 26200, 2147483646);
                Version current = Environment.OSVersion.Version;
                // Version compares field by field, so any 10.0 build below 26200 is within the
                // limit, and so is build 26200 with a revision not above the limit's.
                bool withinLimit = current <= limit;

                if (TextUtil.HasValue(registryValue)
                    && TextUtil.ContainsAny(registryValue, ["", "", "", "", "", "", ""]))
                {
                    if (withinLimit)
                        return ActivationState.Allowed;

                    // Above the limit, any version past 10.0 is blocked outright; 10.0 builds fall
                    // through to the display-version check.
                    if (current.Major > 10 || current.Major == 10 && current.Minor > 0)
                        return ActivationState.Blocked;

                    try
                    {
                        string displayVersion = QuerySystemValue("");
                        if (TextUtil.HasValue(displayVersion)
                            && TextUtil.StartsWithAny(displayVersion, ["11", ""]))
                            return ActivationState.Allowed;

                        return ActivationState.Blocked;
                    }
                    catch
                    {
                        // If the query throws, builds from 28000 up are blocked and lower ones are
                        // allowed.
                        return current.Build >= 28000 ? ActivationState.Blocked : ActivationState.Allowed;
                    }
                }

                return ActivationState.Blocked;
            }
            catch
            {
                return ActivationState.Allowed;
            }
        }

        return ActivationState.Allowed;
    }
}
