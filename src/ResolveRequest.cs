using System.Threading.Tasks;

/// <summary>
/// An activation request: the key and the machine it is activated on, posted to the licence service at the address
/// the settings name (<see cref="AppSettings3.ServiceAddress"/>); with no address nothing is sent. The client record and
/// the machine's <see cref="RegionContext"/> keep their wire names hidden, so the request carries the key (the record's
/// tag) and the machine's id itself.
/// </summary>
public sealed class ResolveRequest : ApiRequestBase
{
    public ResolveRequest(RequestKind kind, ClientInfo record, RegionContext machine) : base(RequestType.Post, null, null)
    {
        Kind = kind;
        Key = record?.Tag;
        Machine = machine?.Owner.ToString();
        ServiceAddress = AppHost2.Current3?.Options is AppSettings3 settings && Uri.TryCreate(settings.ServiceAddress, UriKind.Absolute, out var address) ? address : null;
    }

    public RequestKind Kind { get; }

    public string Key { get; }

    public string Machine { get; }

    protected override string Endpoint => BrandConstants.ActivationPath;

    public Task<ParsedReference> SendAsync() => PostAsync<ParsedReference>();
}
