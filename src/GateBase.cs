/// <summary>
/// Decides whether the app may proceed. IsValid runs Evaluate and stores the outcome as the session
/// phase. IsReady later reads that phase and calls OnDenied when it is anything but Supported.
/// IsReady therefore reports true only after the phase has become Supported.
/// </summary>
public abstract class GateBase : ContextBase, IStatusProvider, IValidatable2, ILicenseHost
{
    static GateBase? defaultGate;

    /// <summary>
    /// Created lazily on first access; the built-in default always evaluates to Supported.
    /// </summary>
    public static GateBase Default => defaultGate ?? (defaultGate = new GateBase.DefaultGate());
    protected virtual void OnDenied()
    {
    }
    public virtual bool IsReady()
    {
        bool ready = Engine.Session.Phase == Result3.Supported;
        if (!ready)
        {
            OnDenied();
        }

        return ready;
    }
    public bool IsValid()
    {
        Result3 result = Evaluate();
        // The result is stored even when it is not Supported, so a later IsReady call sees the
        // failure and triggers OnDenied.
        Engine.Session.SetPhase(result);
        return result == Result3.Supported;
    }
    protected abstract Result3 Evaluate();
    protected GateBase() : base(null, null)
    {
    }
    sealed class DefaultGate : GateBase
    {
        protected override Result3 Evaluate() => Result3.Supported;
    }
}
