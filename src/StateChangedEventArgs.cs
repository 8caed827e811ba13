/*
 * Event arguments carrying an entry, an optional priority level and card data. The values are set
 * once, through the constructor or init accessors, and cannot change afterward.
 */
using System;
using System.Text.Json.Serialization;

public class StateChangedEventArgs : EventArgs
{
    private readonly IValueEntry _kind;
    /// <summary>
    /// A null Level means no priority was given.
    /// </summary>
    private readonly Priority4? _level;
    private readonly CardData _payload;

    public StateChangedEventArgs(IValueEntry kind, Priority4? level, CardData payload)
    {
        Kind = kind;
        Level = level;
        Payload = payload;
    }

    [JsonPropertyName("")]
    public IValueEntry Kind
    {
        get => _kind;
        init => _kind = value;
    }

    [JsonPropertyName("")]
    public Priority4? Level
    {
        get => _level;
        init => _level = value;
    }

    [JsonPropertyName("")]
    public CardData Payload
    {
        get => _payload;
        init => _payload = value;
    }
}
