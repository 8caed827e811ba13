/// <summary>
/// A base for components that need the running engine and host configuration; when none is passed,
/// it falls back to the process-wide current instances.
/// </summary>
public abstract class ContextBase
{
    public ApplicationBase Engine { get; }
    public AppHost2 Config { get; }
    protected ContextBase(ApplicationBase? engine = null, AppHost2? config = null)
    {
        Engine = engine ?? ApplicationBase.Current;
        Config = config ?? AppHost2.Current3;
    }
}
