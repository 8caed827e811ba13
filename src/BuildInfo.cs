public abstract partial class BuildInfo
{
    private PackageSpec spec;
}
