using System;

public abstract partial class HostServices
{
    /// <summary>Registers <paramref name="component"/> for the messages of every <see cref="IReceiver{T}"/> it implements.</summary>
    public void Add(object component)
    {
        foreach (var type in component.GetType().GetInterfaces())
        {
            if (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(IReceiver<>) || type.GetGenericArguments()[0].IsValueType) continue;
            typeof(EventBus).GetMethod(nameof(EventBus.Dispatch))!.MakeGenericMethod(type.GetGenericArguments()[0], typeof(Unit)).Invoke(null, [this, component, default(Unit)]);
        }
    }

    /// <summary>Makes <paramref name="host"/> the active host: it receives the messages of every <see cref="IReceiver{T}"/> it implements.</summary>
    public void SetActive(object host) => Add(host);
}
