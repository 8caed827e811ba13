/*
 * A toggleable with a settable Flagged value and a GetFlagged method that returns it.
 */
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

// ReSharper disable once CheckNamespace

public interface IFlag : IToggleable
{
    [JsonPropertyName("")]
    bool Flagged { get; set; }

    [SpecialName]
    public bool GetFlagged() => Flagged;
}
