/// <summary>The identity this build starts with: the version of the program's assembly, and the Debug scope in a Debug build.</summary>
public static class Defaults
{
    public static readonly ComponentId DefaultOptions = FromVersion(typeof(Defaults).Assembly.GetName().Version ?? new Version(1, 0));

#if DEBUG
    private const Spacer Scope = Spacer.Debug;
#else
    private const Spacer Scope = Spacer.None;
#endif

    private static ComponentId FromVersion(Version version) =>
        new ComponentId(default, Scope, default, default, MajorMinor.FromSystemVersion(version), (ushort)Math.Max(version.Build, 0), (ushort)Math.Max(version.Revision, 0));
}
