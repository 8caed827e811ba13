using System.Text.Json;

/// <summary>
/// The licence service's answer to an activation request: its kind, a text for the user, and on a consent the signed
/// licence token (hex) with the service's signature of it (base64).
/// </summary>
public sealed class ParsedReference
{
    public ReferenceKind Kind { get; init; }

    public string Text { get; init; }

    public string Token { get; init; }

    public string Signature { get; init; }

    /// <summary>Reads an answer the user pasted (the service's answer as text).</summary>
    public static ParsedReference Parse(string text) => JsonSerializer.Deserialize<ParsedReference>(text, JsonSerializerOptions.Web);
}
