/*
 * Fetches a Manifest through the base API request pipeline; the parameterless constructor passes
 * null configuration and context to the full one.
 */
using System.Threading;
using System.Threading.Tasks;

public class RemoteFetchQuery : ApiRequestBase, IAsyncRequestHandler<Manifest>
{
    public RemoteFetchQuery() : this(null, null)
    {
    }

    public RemoteFetchQuery(ClientInfo configuration, RegionContext context) :
        base(RequestType.Get, configuration, context)
    {
    }

    protected override string Endpoint => $"{Decoder2.Decode("")}/{(ushort)Config.CodeDescriptor.HostName:0.}";

    /// <summary>
    /// Delegates to ExecuteAsync2, which awaits the base PostAsync typed as Manifest.
    /// </summary>
    public Task<Manifest> ExecuteAsync(CancellationToken cancellationToken = default)
    {
        return ExecuteAsync2(cancellationToken);
    }

    public async Task<Manifest> ExecuteAsync2(CancellationToken cancellationToken = default)
    {
        return await PostAsync<Manifest>(cancellationToken);
    }
}
