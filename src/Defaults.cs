/// <summary>The identity this build starts with: the version of the program's assembly, no other trait set.</summary>
public static class Defaults
{
    public static readonly ComponentId DefaultOptions = FromVersion(typeof(Defaults).Assembly.GetName().Version ?? new Version(1, 0));

    private static ComponentId FromVersion(Version version) =>
        new ComponentId(default, Spacer.None, default, default, MajorMinor.FromSystemVersion(version), (ushort)Math.Max(version.Build, 0), (ushort)Math.Max(version.Revision, 0));
}
