using System;

public static class VersionBounds
{
    public static readonly Version MinVersion = Version.Parse(Decoder2.Decode(""));
    public static readonly Version MaxVersion = Version.Parse(Decoder2.Decode(""));
}
