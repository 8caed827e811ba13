using System.Diagnostics.CodeAnalysis;

public abstract class ResolverBase : HostBase, IResolvable, IRunnable, IDisposableResolver
{
    private readonly string? resolverKey;

    protected ResolverHost Host => Scheduler.CurrentHost;

    protected ResolverBase(string? key = null) : base(null, null) => resolverKey = key;

    bool IRunnable.Run()
    {
        MessageKind kind = TryResolve(out ActionRequest request);
        Host.Submit(request, kind, null);
        return kind == MessageKind.Accepted;
    }

    protected internal static bool TryOpen([NotNullWhen(true)] string? text, ResolverHost host, [NotNullWhen(true)] out RequestContext2? context, out MessageKind kind, Func<string, bool>? filter = null)
    {
        context = null;
        kind = MessageKind.Empty;

        if (TextUtil.IsBlank(text) || !filter?.Invoke(text) ?? false) return false;

        if (RequestContext2.TryParse(text, out LocationError error, out context, host.Scope, host.Location)) return true;

        kind = error switch
        {
            LocationError.WrongLocation => MessageKind.LocationMismatch,
            LocationError.WrongScope => MessageKind.ScopeMismatch,
            LocationError.Expired => MessageKind.Expired,
            _ => MessageKind.Invalid
        };
        return false;
    }

    protected internal static MessageKind EvaluateExpiry(ExpiryRecord record, long now, Func<long, bool>? check = null)
    {
        return record.Kind switch
        {
            ExpiryKind.Days => AddDaysExpiry(record.Value, now, check),
            ExpiryKind.Date => CheckCacheState(new DateTime(record.Value), MessageKind.Expired),
            _ => MessageKind.Accepted
        };
    }

    protected internal static MessageKind AddDaysExpiry(long days, long start, Func<long, bool>? check = null)
    {
        if (start < 1L) return MessageKind.PeriodExpired;

        try
        {
            if (!check?.Invoke(start) ?? false) return MessageKind.PeriodExpired;

            return CheckCacheState(new DateTime(start).AddDays(days), MessageKind.PeriodExpired);
        }
        catch
        {
            return MessageKind.PeriodExpired;
        }
    }

    protected internal static MessageKind CheckCacheState(DateTime deadline, MessageKind failure)
    {
        if (DateTime.UtcNow > deadline || Directory.GetLastWriteTimeUtc(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)) > DateTime.UtcNow) return failure;

        string[]? files = Directory.GetFiles(Sampler.Pick<string>(ActionRunner.Folders, null));
        if (files != null && files.Length != 0) for (int last = Numbers.Min<int>(25, files.Length - 1), i = 0; i <= last; i++) if (File.GetLastWriteTimeUtc(Sampler.Pick<string>(files, null)) > DateTime.UtcNow) return failure;

        return MessageKind.Accepted;
    }
}
