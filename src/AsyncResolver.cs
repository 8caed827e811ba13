public abstract class AsyncResolver : ResolverBase, IItemProvider, IResolvable, IRunnable, IDisposableResolver
{
    private LoadResult? cachedResult;

    protected ResolverContext Context => Scheduler.CurrentHost.Context;

    public void ReportFailure()
    {
        LoadResult.Clear(Host.Scope, out _);
    }

    public void ReportAndNotify()
    {
        ReportFailure();
        AppHost.Close(null, "", true, default, null);
    }

    public AsyncResolver(string? name = null) : base(name) { }

    public override MessageKind TryResolve(out ActionRequest request)
    {
        request = ActionRequest.None;
        MessageKind kind = MessageKind.Unknown;

        if (cachedResult == null)
        {
            cachedResult = LoadResult.Load(Host, out kind);
        }

        if (cachedResult == null) return kind;

        RequestContext2 context = cachedResult.Context;
        CacheTimestamp stamp = CacheTimestamp.Create(context.Serial, DateConverter.Convert(cachedResult.Timestamp, DateTimeKind.Utc), 0);

        request = new(stamp, context, RequestFlags.Cached);

        return kind;
    }

    public ResolveRequest CreateRequest(RequestKind kind, RequestContext2 context)
    {
        LogRecord record = Host.Record;
        record.Source = context.Origin;
        record.Details = context.ToString();

        return new(kind, Scheduler.Product.Note, record, Host.Options);
    }

    protected LoadResult? ResolveWithRetry(RequestContext2 context)
    {
        LoadResult? result = null;

        do
        {
            try
            {
                result = Task.Run(() => ResolveAsync(context)).GetAwaiter().GetResult();
            }
            catch { }

            if (result != null && result.Succeeded) return result;

            if (result == null || !result.CanRetry) return null;
        }
        while (AppHost.ShowMessage(new DialogRequest(Localizer.Get(""), ErrorScope.Remote, ErrorKind.NoConnection, Localizer.Get(""), null), null, default, CallFlags.None) == CallStatus.Retry);

        AppHost.Activate(default, ExitArgs.Error);

        return null;
    }

    public async Task<LoadResult?> ResolveAsync(RequestContext2? context)
    {
        if (context == null) return LoadResult.Fail(null, Localizer.Get(""));

        ResolveRequest request = CreateRequest(RequestKind.Default, context);

        ParsedReference? reference;

        try { reference = await request.SendAsync(); }
        catch { reference = null; }

        if (reference == null) return LoadResult.Fail(null, Localizer.Get(""));

        return ResolveReference(context, reference);
    }

    public LoadResult? ResolveFromText(RequestContext2? context, string text)
    {
        if (context == null) return LoadResult.Fail(null, Localizer.Get(""));

        ParsedReference? reference;

        try { reference = ParsedReference.Parse(text); }
        catch { reference = null; }

        return reference != null ? ResolveReference(context, reference) : LoadResult.Fail(null, Localizer.Get(""));
    }

    private LoadResult? ResolveReference(RequestContext2 context, ParsedReference reference)
    {
        if (reference.Kind == ReferenceKind.Consult)
        {
            LoadResult? result = LoadResult.Create(reference, Context, context, TextUtil.OrDefault(reference.Text, $"{Localizer.Get("")}{AppHost.ProductName}!"));
            if (result == null) return LoadResult.Fail(reference, Localizer.Get(""));

            if (result.Store()) cachedResult = result;
            return result;
        }

        return LoadResult.Fail(reference, reference.Kind == ReferenceKind.Information ? TextUtil.OrDefault(reference.Text, $"{Localizer.Get("")}{AppHost.ProductName}{Localizer.Get("")}") : TextUtil.OrDefault(reference.Text, Localizer.Get("")));
    }
}
