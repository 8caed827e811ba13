// Two numbers of one type.
public readonly record struct NumberPair<T>(T First, T Second)
{
    public static NumberPair<T> Broadcast(T value) => new(value, value);
}
