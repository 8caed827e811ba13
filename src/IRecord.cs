/// <summary>A value that <see cref="IRecordSource{TKey, TValue}"/> hands out: a key made of <typeparamref name="TValue"/> items.</summary>
public interface IRecord<TKey, TValue> where TKey : IRecord<TKey, TValue>
{
}
