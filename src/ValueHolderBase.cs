using System.Text.Json.Serialization;

#pragma warning disable IDE0060 // Remove unused parameter
#pragma warning disable IDE0028

public abstract class ValueHolderBase<T> : IBindable<T>, IBounded<T>, IValueHolder<T>
{
    private T _value = default!;

    [JsonPropertyName("")]
    public T Value
    {
        get => _value;
        set => _value = value;
    }
}
