#nullable enable

using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Describes an object that provides a <see cref="ISegmentedList{TKey, TValue}"/> type.
/// </summary>
/// <typeparam name="TKey">The type of the key.</typeparam>
/// <typeparam name="TValue">The type of the value.</typeparam>
public interface IRecordSource<out TKey, out TValue>
    where TKey : ISegmentedList<TKey, TValue>
{
    /// <summary>
    /// Gets the <see cref="ISegmentedList{TKey, TValue}"/> type.
    /// </summary>
    TKey Record { get; }
}
