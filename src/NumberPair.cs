/// <summary>Two numbers of the same type.</summary>
public readonly struct NumberPair<T>
    where T : struct
{
    public NumberPair(T first, T second)
    {
        First = first;
        Second = second;
    }

    public T First { get; }

    public T Second { get; }

    /// <summary>A pair whose two numbers are <paramref name="value"/>.</summary>
    public static NumberPair<T> Broadcast(T value) => new(value, value);
}
