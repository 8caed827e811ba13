/// <summary>The context the app root's CreateContext makes (WindowHostBase: a dialog command handler).</summary>
public abstract class CachedLicenseCheck
{
}

public sealed class DialogCommandHandler(ContextDefaults mode) : CachedLicenseCheck
{
    public ContextDefaults Mode { get; } = mode;
}

public enum ContextDefaults
{
    Dialog,
}
