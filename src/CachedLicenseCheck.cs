public abstract class CachedLicenseCheck : ResolverBase, IItemProvider, IResolvable, IValidatable2, IDisposableResolver
{
    private LoadResult? cachedResult;

    protected RegionContext Context => Host.Environment;

    public void ReportFailure()
    {
        LoadResult.Clear(Host.Protocol, out _);
    }

    public void ReportAndNotify()
    {
        ReportFailure();
        Config.RestartApplication(null, "", true, default, null);
    }

    public CachedLicenseCheck(string? name = null) : base(name) { }

    public override ConnectionState TryResolve(out Subscription request)
    {
        request = Subscription.Empty;
        ConnectionState kind = ConnectionState.None;

        if (cachedResult == null)
        {
            cachedResult = LoadResult.Load(Host, out kind);
        }

        if (cachedResult == null) return kind;

        TicketCode context = cachedResult.Context;
        DateOffset stamp = DateOffset.ForStamp(context.Schedule, cachedResult.Timestamp, 0);

        request = new(stamp, context, Phase3.Licensed);

        return kind;
    }

    public ResolveRequest CreateRequest(RequestKind kind, TicketCode context)
    {
        ClientInfo record = Host.ConnectionInfo;
        record.CodeDescriptor = context.Descriptor;
        record.Tag = context.ToString();

        return new(kind, record, Host.Environment);
    }

    protected LoadResult? ResolveWithRetry(TicketCode context)
    {
        LoadResult? result = null;

        do
        {
            try
            {
                result = Task.Run(() => ResolveAsync(context)).GetAwaiter().GetResult();
            }
            catch { }

            if (result != null && result.IsSuccess) return result;

            if (result == null || !result.CanRetry) return null;
        }
        while (Config.ShowDialog(new ValidationMessage(Decoder2.Decode(""), DialogKind.Error, DialogIcon.RetryCancel, Decoder2.Decode(""), null), null, default, default) == DialogOutcome.Retry);

        Config.RequestExit(default, default);

        return null;
    }

    public async Task<LoadResult?> ResolveAsync(TicketCode? context)
    {
        if (context == null) return LoadResult.Fail(null, Decoder2.Decode(""));

        ResolveRequest request = CreateRequest(RequestKind.Default, context);

        ParsedReference? reference;

        try { reference = await request.SendAsync(); }
        catch { reference = null; }

        if (reference == null) return LoadResult.Fail(null, Decoder2.Decode(""));

        return ResolveReference(context, reference);
    }

    public LoadResult? ResolveFromText(TicketCode? context, string text)
    {
        if (context == null) return LoadResult.Fail(null, Decoder2.Decode(""));

        ParsedReference? reference;

        try { reference = ParsedReference.Parse(text); }
        catch { reference = null; }

        return reference != null ? ResolveReference(context, reference) : LoadResult.Fail(null, Decoder2.Decode(""));
    }

    private LoadResult? ResolveReference(TicketCode context, ParsedReference reference)
    {
        if (reference.Kind == ReferenceKind.Consult)
        {
            LoadResult? result = LoadResult.Create(reference, Context, context, TextUtil.OrDefault(reference.Text, $"{Decoder2.Decode("")}{Config.RootName}!"));
            if (result == null) return LoadResult.Fail(reference, Decoder2.Decode(""));

            if (result.Store()) cachedResult = result;
            return result;
        }

        return LoadResult.Fail(reference, reference.Kind == ReferenceKind.Information ? TextUtil.OrDefault(reference.Text, $"{Decoder2.Decode("")}{Config.RootName}{Decoder2.Decode("")}") : TextUtil.OrDefault(reference.Text, Decoder2.Decode("")));
    }
}
