/// <summary>A list with a current index.</summary>
public interface IItemList<T>
{
    int Index { get; }
}
