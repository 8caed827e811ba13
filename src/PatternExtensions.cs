using System;

/// <summary>Matching of file names and formats in the log file settings.</summary>
public static class PatternExtensions
{
    /// <summary>Whether <paramref name="text"/> ends with <paramref name="segment"/> (case ignored unless <paramref name="comparison"/> says otherwise).</summary>
    public static bool EndsWithSegment(string? text, string segment, StringComparison? comparison)
        => text is not null && text.EndsWith(segment, comparison ?? StringComparison.OrdinalIgnoreCase);

    /// <summary>The name of <paramref name="format"/>, or <paramref name="fallback"/> where it names no format.</summary>
    public static string UnpackOr(FileFormat format, string fallback)
        => Enum.IsDefined(format) ? format.ToString() : fallback;
}
