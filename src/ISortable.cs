/// <summary>Sorts a sequence of <typeparamref name="T"/> (the ordered comparers).</summary>
public interface ISortable<T>
{
    IOrderedEnumerable<T> SortBy(IEnumerable<T> source);
}
