/// <summary>Writes parts of a version as text.</summary>
public static class VersionFormatter
{
    /// <summary>The name of a release scope, or its first letter when <paramref name="full"/> is not set.</summary>
    public static string ToGradeLetter(Spacer scope, bool full)
    {
        string name = scope.ToString();
        return full ? name : name.Substring(0, 1);
    }

    /// <summary>The label of a release track; the first track has none.</summary>
    public static string GetLabel(WorkerState track)
    {
        return track == default ? "" : track.ToString();
    }
}
