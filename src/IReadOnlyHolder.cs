#nullable enable


/// <summary>
/// Describes an object that provides access to a value.
/// </summary>
/// <typeparam name="T0">The type of the value.</typeparam>
public interface IReadOnlyHolder<out T0>
{
    /// <summary>
    /// Gets the value.
    /// </summary>
    T0 Value { get; }
}
