/// <summary>A collection that items can be removed from.</summary>
public interface IRemovableCollection<T>
{
    void Clear();

    bool Remove(T item);
}
