/*
 * Builds failure text that puts the entry assembly's build-configuration id above the flattened
 * exception, and gives the host a joined path under its base directory and a cast of its HighWord.
 * FormatFailure reads BuildInfo2.EntryAssembly and counts on TryGetBuildConfig to return false
 * rather than throw, so the id line is simply left out when no id can be read.
 */
using System;
using System.Reflection;

public static class AssemblyInfoHelper
{
    public static FilePath FindAttribute(this AppHost2 host, string name)
    {
        return FilePath.JoinString(((PathEntryBase)host.BaseDirectory).PathValue, name);
    }

    public static ResultCode4 AsWrapper(this AppHost2 host)
    {
        return (ResultCode4)host.HighWord;
    }

    public static bool TryGetBuildConfig(Assembly assembly, out ComponentId id)
    {
        id = default(ComponentId);
        if (assembly == null)
        {
            return false;
        }
        string configuration = null;
        // Reading the attribute can throw for some assemblies; any exception is swallowed, and the
        // null configuration then leads to a false result.
        try
        {
            configuration = assembly.GetCustomAttribute<AssemblyConfigurationAttribute>()?.Configuration;
        }
        catch
        {
        }
        if (configuration == null)
        {
            return false;
        }
        return ComponentId.TryParse(configuration, null, out id);
    }

    public static string FormatFailure(Exception exception)
    {
        if (exception == null)
        {
            return "";
        }
        try
        {
            // The buffer is released in finally, even after ReleaseString has run. If any step in
            // the try throws, the outer catch returns the plain flattened exception without the id
            // line.
            PooledCharBuffer buffer = default(PooledCharBuffer);
            try
            {
                ComponentId config;
                if (TryGetBuildConfig(BuildInfo2.EntryAssembly, out config))
                {
                    buffer.AppendString(config.GuidText());
                    buffer.AppendString("\r\n");
                }
                buffer.AppendString(ExceptionHelper.FlattenToString(exception, ExceptionFormat.Full, null));
                return buffer.ReleaseString();
            }
            finally
            {
                buffer.Release();
            }
        }
        catch
        {
            return ExceptionHelper.FlattenToString(exception, ExceptionFormat.Full, null);
        }
    }
}
