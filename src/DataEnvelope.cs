/// <summary>
/// Event args that add a tagged payload in Data to a state-change notification, next to the entry,
/// priority and card passed to the base.
/// </summary>
public class DataEnvelope : StateChangedEventArgs
{
    public DataEnvelope(IValueEntry entry, Priority4? priority, CardData card, TaggedValue2<object?> data) : base(entry, priority, card)
    {
        Data = data;
    }
    [System.Text.Json.Serialization.JsonPropertyName("")]
    public TaggedValue2<object?> Data { get; init; }
}
