using System;
using System.IO;

public static class FileUtilities
{
    // The value, or the fallback when the value is empty; Resolved expands environment variables and makes the
    // value a full path, relative to the fallback folder.
    public static string ValueOrFallback(string value, string fallback, Phase2 mode)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return fallback;
        }
        if (mode != Phase2.Resolved)
        {
            return value;
        }
        value = Environment.ExpandEnvironmentVariables(value);
        return Path.GetFullPath(string.IsNullOrEmpty(fallback) ? value : Path.Combine(fallback, value));
    }
}

public enum Phase2
{
    Resolved = 1,
}
