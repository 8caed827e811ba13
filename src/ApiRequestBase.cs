using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Base of the requests to the product's web service. The request goes to <see cref="Endpoint"/> under
/// <see cref="ServiceAddress"/>, the address the settings name; with no address nothing is sent.
/// </summary>
public abstract class ApiRequestBase
{
    static readonly HttpClient Client = new();

    private readonly RequestType _type;

    protected ApiRequestBase(RequestType type, ClientInfo configuration, RegionContext context)
    {
        _type = type;
        Config = configuration;
        Options = context;
    }

    /// <summary>The client; not sent as such: its wire names are hidden (they collide), so a request sends what it needs itself.</summary>
    [JsonIgnore]
    public ClientInfo Config { get; set; }

    [JsonIgnore]
    public RegionContext Options { get; set; }

    /// <summary>The address of the service, taken from the settings.</summary>
    [JsonIgnore]
    public Uri ServiceAddress { get; set; }

    /// <summary>The path of the request under <see cref="ServiceAddress"/>.</summary>
    protected abstract string Endpoint { get; }

    /// <summary>
    /// Sends the request (as JSON, unless it is a GET) and reads the answer; the default of <typeparamref name="T"/>
    /// when no service address is set.
    /// </summary>
    protected async Task<T> PostAsync<T>(CancellationToken cancellationToken = default)
    {
        if (ServiceAddress == null)
            return default;
        using var message = new HttpRequestMessage(_type == RequestType.Get ? HttpMethod.Get : HttpMethod.Post, new Uri(ServiceAddress, Endpoint));
        if (_type != RequestType.Get)
            message.Content = JsonContent.Create(this, GetType());
        using var response = await Client.SendAsync(message, cancellationToken).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<T>(cancellationToken).ConfigureAwait(false);
    }
}
