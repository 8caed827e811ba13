/// <summary>
/// Records the most recently constructed registry as Current. IsSuppressed reads, sets or clears
/// the Suppressed flag on ApplicationBase.Instance, so it needs an application to have been
/// constructed first.
/// </summary>
public abstract class ApplicationRegistry : ServiceHost
{
    private static ApplicationRegistry? _current;

    public static ApplicationRegistry Current => _current!;

    protected ApplicationRegistry()
    {
        _current = this;
    }

    public static bool IsSuppressed
    {
        get => ApplicationBase.Instance.StateFlags.HasFlag( RunFlags.Suppressed );
        set
        {
            if ( value )
                ApplicationBase.Instance.StateFlags |= RunFlags.Suppressed;
            else
                ApplicationBase.Instance.StateFlags &= ~RunFlags.Suppressed;
        }
    }
}
