// Base of the build information: names the product package.
public abstract class LocaleBase
{
    public abstract PackageSpec Spec { get; }
}
