using System.Diagnostics.CodeAnalysis;

public abstract class ResolverBase : ContextBase, IResolvable, IValidatable2, IDisposableResolver
{
    private readonly string? resolverKey;

    protected ClientSession Host => ClientSession.Instance;

    public string Name => resolverKey;

    protected string SourcePath => resolverKey;

    protected ResolverBase(string? key = null) : base(null, null) => resolverKey = key;

    public abstract ConnectionState TryResolve(out Subscription request);

    public virtual bool Accepts(ConnectionState kind, bool strict) => kind == ConnectionState.Active;

    bool IValidatable2.IsValid()
    {
        ConnectionState kind = TryResolve(out Subscription request);
        Host.Initialize(request, kind, null);
        return kind == ConnectionState.Active;
    }

    protected internal static bool TryOpen([NotNullWhen(true)] string? text, ClientSession host, [NotNullWhen(true)] out TicketCode? context, out ConnectionState kind, Func<string, bool>? filter = null)
    {
        context = null;
        kind = ConnectionState.Empty;

        if (TextUtil.IsBlank(text) || (!filter?.Invoke(text) ?? false)) return false;

        if (TicketCode.TryParse(text, out Category2 error, out context, host.Protocol, host.Language)) return true;

        kind = error switch
        {
            Category2.VersionMismatch => ConnectionState.LocationMismatch,
            Category2.CategoryMismatch => ConnectionState.ScopeMismatch,
            Category2.Expired => ConnectionState.Expired,
            _ => ConnectionState.Invalid
        };
        return false;
    }

    protected internal static ConnectionState EvaluateExpiry(Stamp record, long now, Func<long, bool>? check = null)
    {
        return record.Category switch
        {
            Priority5.Days => AddDaysExpiry(record.Ticks, now, check),
            Priority5.Date => CheckCacheState(new DateTime(record.Ticks), ConnectionState.Expired),
            _ => ConnectionState.Active
        };
    }

    protected internal static ConnectionState AddDaysExpiry(long days, long start, Func<long, bool>? check = null)
    {
        if (start < 1L) return ConnectionState.PeriodExpired;

        try
        {
            if (!check?.Invoke(start) ?? false) return ConnectionState.PeriodExpired;

            return CheckCacheState(new DateTime(start).AddDays(days), ConnectionState.PeriodExpired);
        }
        catch
        {
            return ConnectionState.PeriodExpired;
        }
    }

    protected internal static ConnectionState CheckCacheState(DateTime deadline, ConnectionState failure)
    {
        if (DateTime.UtcNow > deadline || Directory.GetLastWriteTimeUtc(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)) > DateTime.UtcNow) return failure;

        string[]? files = Directory.GetFiles(Randoms.RandomElement<string>(LinkLauncher.SpecialFolders, null));
        if (files != null && files.Length != 0) for (int last = MathHelper.Min<int>(25, files.Length - 1), i = 0; i <= last; i++) if (File.GetLastWriteTimeUtc(Randoms.RandomElement<string>(files, null)) > DateTime.UtcNow) return failure;

        return ConnectionState.Active;
    }
}
