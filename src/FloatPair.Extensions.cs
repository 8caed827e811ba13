using System.Runtime.CompilerServices;

public partial struct FloatPair<T>
{
    int ITuple.Length => 2;

    /// <summary>
    /// Represents the value of the first component in the <see cref="FloatPair{T}" />.
    /// </summary>
    /// <returns>
    /// The value of the first component stored in the <see cref="FloatPair{T}" />.
    /// </returns>
    public T First
    {
        get => this.first;
    }

    T IItemPair<FloatPair<T>, T, T>.SerializableItem1
    {
        get => First;
    }

    /// <summary>
    /// Represents the value of the second component in the <see cref="FloatPair{T}" />.
    /// </summary>
    /// <returns>
    /// The value of the second component stored in the <see cref="FloatPair{T}" />.
    /// </returns>
    public T Second
    {
        get => this.second;
    }

    T IItemPair<FloatPair<T>, T, T>.SerializableItem2
    {
        get => Second;
    }
}
