using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// The result of resolving a licence: the key, the service's signed answer, the machine it was activated on and when,
/// or the reason it failed. A successful result is kept (<see cref="Store"/>) and read again at the next start
/// (<see cref="Load"/>), where the key, the signature, the machine and the expiry are checked once more.
/// </summary>
public sealed class LoadResult
{
    public string Key { get; init; }

    public ParsedReference Reference { get; init; }

    public string Machine { get; init; }

    /// <summary>When the licence was activated (UTC ticks).</summary>
    public long Activated { get; set; }

    public string Message { get; init; }

    public bool IsSuccess { get; init; }

    /// <summary>Whether the service gave no answer, so asking again may help.</summary>
    public bool CanRetry { get; init; }

    [JsonIgnore]
    public TicketCode Context { get; private set; }

    [JsonIgnore]
    public UnixTimestamp Timestamp => UnixTimestamp.FromTicks(Activated, DateTimeKind.Utc);

    public static LoadResult Fail(ParsedReference reference, string message)
        => new() { Reference = reference, Message = message, CanRetry = reference == null };

    /// <summary>A licence from the service's consent, or null where its token is not signed by the service or not for the key's edition.</summary>
    public static LoadResult Create(ParsedReference reference, RegionContext machine, TicketCode context, string text)
    {
        byte[] signature;
        try { signature = Convert.FromBase64String(reference.Signature ?? ""); }
        catch (FormatException) { return null; }

        if (!SignedToken.TryParse(reference.Token, null, out SignedToken token) || token.Kind != context.Variant || !token.VerifySignature(signature)) return null;

        return new() { Key = context.ToString(), Reference = reference, Machine = machine?.Owner.ToString(), Activated = DateTime.UtcNow.Ticks, Message = text, IsSuccess = true, Context = context };
    }

    /// <summary>The kept licence of the session's product, checked again; null (with the reason in <paramref name="kind"/>) where there is none or it fails a check.</summary>
    public static LoadResult Load(ClientSession host, out ConnectionState kind)
    {
        LoadResult stored;
        try { stored = JsonSerializer.Deserialize<LoadResult>(File.ReadAllText(PathOf(host.Protocol))); }
        catch { stored = null; }

        if (!ResolverBase.TryOpen(stored?.Key, host, out TicketCode context, out kind)) return null;

        LoadResult result = stored.Reference == null ? null : Create(stored.Reference, host.Environment, context, stored.Message);
        if (result == null || result.Machine != stored.Machine)
        {
            kind = ConnectionState.Invalid;
            return null;
        }

        result.Activated = stored.Activated;
        kind = ResolverBase.EvaluateExpiry(context.Schedule, stored.Activated);
        return kind == ConnectionState.Active ? result : null;
    }

    /// <summary>Keeps the licence for the next start.</summary>
    public bool Store()
    {
        try
        {
            string path = PathOf(Context.Category);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(this));
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>Removes the kept licence of <paramref name="scope"/>.</summary>
    public static void Clear(ResultCode3 scope, out bool removed)
    {
        string path = PathOf(scope);
        removed = File.Exists(path);
        if (removed) File.Delete(path);
    }

    static string PathOf(ResultCode3 scope)
        => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppHost2.Current3?.RootName ?? "", $"licence-{(ushort)scope}.json");
}
