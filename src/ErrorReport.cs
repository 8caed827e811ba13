using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// An error report: the exception chain, formatted, with the runtime version, the memory metric and the idle time.
/// </summary>
public class ErrorReport : ApiRequestBase, IAsyncRequestHandler<SessionToken>
{
    public ErrorReport() : base(RequestType.Post, null, null)
    {
    }

    /// <summary>The exception reported; it is sent formatted, as <see cref="Details"/>.</summary>
    [JsonIgnore]
    public Exception ExceptionChain { get; set; }

    public string Details => ExceptionHelper.FlattenToString(ExceptionChain, ExceptionFormat.Detailed);

    public Version AppVersion { get; set; }

    public TimeSpan Elapsed { get; set; }

    public long ErrorCode { get; set; }

    protected override string Endpoint => BrandConstants.BugReportPath;

    public Task<SessionToken> ExecuteAsync(CancellationToken cancellationToken = default) => PostAsync<SessionToken>(cancellationToken);
}
