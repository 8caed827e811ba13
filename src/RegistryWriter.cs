using System;
using Microsoft.Win32;

/// <summary>
/// Writes the per-user entry that starts a program when the user signs in.
/// </summary>
public static class RegistryWriter
{
    private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

    public static bool SetRegistryValue(string path, string name, bool enabled, out Exception? error)
    {
        error = null;
        try
        {
            using RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey, true);
            if (enabled)
                key.SetValue(name, "\"" + path + "\"");
            else
                key.DeleteValue(name, false);
            return true;
        }
        catch (Exception ex)
        {
            error = ex;
            return false;
        }
    }
}
