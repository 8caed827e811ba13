public abstract partial class ApplicationBase3 : ShellBase
{
    /// <summary>
    /// When no host is passed, the instance held in ApplicationHost.Current2 is used; the
    /// ApplicationHost constructor sets that to itself. The new instance is then recorded in gha.
    /// </summary>
    protected ApplicationBase3(
        RunOptions options,
        ApplicationHost? host = null) : base(options, host ?? ApplicationHost.Current2)
    {
        gha = this;
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    public override DefaultSession CreateDefaultLayer()
    {
        // The session is created on the first call and cached in ghb. Later calls return that same
        // instance.
        return ghb ?? (ghb = new DefaultSession());
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    public override ConfigurablePanel GetServiceOptions()
    {
        return ghc ?? (ghc = new ConfigurablePanel());
    }
    /// <summary>
    /// If wss is set, the call ends at once with CallStatus.None. Otherwise wsq is cast to Query
    /// and handled by the overload below, so a wsq that is not a Query throws InvalidCastException.
    /// </summary>
    protected internal override CallResult<object> CheckAvailability(Request<bool> request, CallMode mode, CallOptions context = default)
    {
        if (request.wss)
            return CallResult<object>.sxy(CallStatus.None);
        return CheckAvailability((Query)request.wsq, mode, context);
    }
    protected internal override CallResult<object> CheckAvailability(Query query, CallMode mode, CallOptions context = default)
    {
        bool report;
        // Only the Notify and Interactive modes reach Storage.ShowErrorReport. Every other mode
        // returns CallStatus.None.
        switch (mode)
        {
            case CallMode.Notify:
            case CallMode.Interactive:
                report = true;
                break;
            default:
                report = false;
                break;
        }
        if (report)
            return Product.wzv.Storage.ShowErrorReport(query, default, context);
        return CallResult<object>.sxy(CallStatus.None);
    }
    public override CallResult<object> QueryStatus(CallOptions context)
    {
        return Product.wzv.Storage.ShowDialogInfo(context, null);
    }
}
