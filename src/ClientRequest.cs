/*
 * Immutable request description: a ComponentId context, a Mask of checks, and retry and fallback
 * switches, all exposed as init-only properties. Route is read from the context's Category, and
 * its enum name makes up the tail of Endpoint.
 */
using System.Text.Json.Serialization;

public class ClientRequest
{
    private readonly ComponentId _context;
    /// <summary>
    /// These initializers are the defaults whenever a property is not set through an initializer.
    /// The constructor always overwrites Mode, with the same default when no argument is given.
    /// </summary>
    private readonly Mask _mode = Mask.Size | Mask.Hash | Mask.Local;
    private readonly bool _allowRetry = true;
    private readonly bool _allowFallback = true;

    public ClientRequest(ComponentId context, Mask mode = Mask.Size | Mask.Hash | Mask.Local)
    {
        _context = context;
        Mode = mode;
    }

    public ComponentId Context => _context;

    [JsonPropertyName("")]
    public Mask Mode
    {
        get => _mode;
        init => _mode = value;
    }

    [JsonPropertyName("")]
    public bool AllowRetry
    {
        get => _allowRetry;
        init => _allowRetry = value;
    }

    [JsonPropertyName("")]
    public bool AllowFallback
    {
        get => _allowFallback;
        init => _allowFallback = value;
    }

    public virtual string Endpoint => Decoder2.Decode("") + EnumHelpers.GetName<ResultCode3>(Route);

    public ResultCode3 Route => Context.Category;

    public bool CheckLocal => EnumHelpers.klm(Mode, Mask.Local);

    public bool CheckRemote => EnumHelpers.klm(Mode, Mask.Remote);

    public bool CheckHash => EnumHelpers.klm(Mode, Mask.Hash);

    public bool CheckSize => EnumHelpers.klm(Mode, Mask.Size);
}
