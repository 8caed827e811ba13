/// <summary>Writes parts of a version as text.</summary>
public static class VersionFormatter
{
    /// <summary>The edition numbered <paramref name="value"/>.</summary>
    public static Stage4 FromInt(int value) => (Stage4)checked((byte)value);

    /// <summary>The number of an edition as decimal text.</summary>
    public static string ToDecimalText(Stage4 edition) => ((byte)edition).ToString(System.Globalization.CultureInfo.InvariantCulture);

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
