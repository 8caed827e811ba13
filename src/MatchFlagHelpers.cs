using System;
using System.IO;

public static class MatchFlagHelpers
{
    // False, with the error to raise, when file exists and may not be overwritten.
    public static bool CheckOverwrite(AppPath file, bool overwrite, out Exception error)
    {
        error = !overwrite && file.Exists ? new IOException($"{file}") : null;
        return error == null;
    }

    // The directory at path, or null when there is no path.
    public static DirectoryEntry GetDirectory(string path, bool resolve) => string.IsNullOrEmpty(path) ? null : new DirectoryEntry(path, resolve);
}
