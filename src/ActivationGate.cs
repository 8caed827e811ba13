public abstract partial class ActivationGate : HostBase, IActivationGate, IRunnable, IDisposableResolver
{
    /// <summary>
    /// Holds the instance that Default hands out.
    /// </summary>
    private static ActivationGate defaultInstance;

    /// <summary>
    /// Builds a DefaultActivation on first read and reuses that instance afterwards.
    /// </summary>
    public static ActivationGate Default => defaultInstance ?? (defaultInstance = new DefaultActivation());

    protected virtual void ReportFailure()
    {
    }

    /// <summary>
    /// Reads the state stored by the latest Validate call; any state other than Allowed calls
    /// ReportFailure.
    /// </summary>
    public virtual bool EnsureActive()
    {
        bool active = Scheduler.State.Activation == ActivationState.Allowed;
        if (!active)
            ReportFailure();
        return active;
    }

    /// <summary>
    /// Stores Evaluate's result on the scheduler, which is where EnsureActive later reads it.
    /// </summary>
    public bool Validate()
    {
        ActivationState state = Evaluate();
        Scheduler.State.SetActivation(state);
        return state == ActivationState.Allowed;
    }

    protected ActivationGate() : base(null, null) { }

    private sealed class DefaultActivation : ActivationGate
    {
        /// <summary>
        /// Allows activation unconditionally.
        /// </summary>
        protected override ActivationState Evaluate() => ActivationState.Allowed;
    }
}
