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
    /// <summary>Gives <paramref name="target"/> the attributes and time stamps of <paramref name="source"/>.</summary>
	/// <param name="what">Nothing is copied when none.</param>
	/// <param name="options">With <see cref="LayoutFlags.ClearReadOnly"/> (and <see cref="LayoutFlags.Force"/>), a read-only target is made writable first.</param>
	public static void CompareAttributes(INodeOwner source, IDocumentRoot target, FeatureFlags2 what, LayoutFlags options)
	{
		if (what == FeatureFlags2.None || source == null || target == null || !((IToggleable3)target).IsEnabled)
			return;

		if (FileSystemEntry.ClearReadOnly(FilePath.ToStringOrEmpty(((IRecordSource<FilePath, EntryKey>)target).Record), options) == false)
			return;

		if (source is INullableTimestamps times)
		{
			((INullableTimestamps)target).StartedAt = times.StartedAt;
			((INullableTimestamps)target).EndedAt = times.EndedAt;
		}

		if (source is ITimestamped accessed)
			((ITimestamped)target).Accessed = accessed.Accessed;

		if (source is IAttributed attributed)
			((IAttributed)target).Attributes = attributed.Attributes;
	}
}

public enum Phase2
{
    Resolved = 1,
}
