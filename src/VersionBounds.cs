/*
 * Parses two Version bounds once; a failed parse falls back to new Version(), which is 0.0.
 */
using System;

public static class VersionBounds
{
    public static readonly Version MinVersion = Version.TryParse(Decoder2.Decode(""), out var min) ? min : new Version();
    public static readonly Version MaxVersion = Version.TryParse(Decoder2.Decode(""), out var max) ? max : new Version();
}
