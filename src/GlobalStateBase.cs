using System.Collections;
using System.Text.Json.Serialization;

public abstract class GlobalStateBase : InitializableBase
{
    private static GlobalStateBase _sharedInstance;

    public static GlobalStateBase SharedInstance => _sharedInstance;

    protected GlobalStateBase() : base(null, true)
    {
        _sharedInstance = this;
    }

    protected sealed override void OnInitialize()
    {
    }
}

public class TrackedCollection<T0> : ObservableModel2, IIndexedCursor<T0> where T0 : class
{
    private readonly NavigableList<T0> _items;

    public TrackedCollection(T0 first)
    {
        _items = new NavigableList<T0>(first, 0);
    }

    [JsonPropertyName("")]
    public int Index
    {
        get => _items.Index2;
        set
        {
            if (_items.Index2 != value)
            {
                _items.Index2 = value;
                NotifyPositionChanged(true);
            }
        }
    }

    public T0 Start => _items.First;
    public T0 LastItem => _items.Previous;
    public T0 Current => _items.Current;
    T0 IValueSource2<T0>.Value => Current;
    bool IReadCursor<T0>.HasCurrent => ((IReadCursor<T0>)_items).HasCurrent;
    bool IReadCursor<T0>.Traverse() => ((IReadCursor<T0>)_items).Traverse();
    public ValidationLevel? Position => _items.Position;
    public T0 PreviousItem => _items.Next;
    public T0 NextItem => _items.Last;
    T0 IEnd<T0>.End => _items.Last;
    public int Count => _items.Count;
    protected virtual int BaseOffset => 0;

    public void Add(T0 item, bool open = false)
    {
        var qItem1 = _items.Count;
        _items.WindowSize = BaseOffset;
        _items.Add(item);
        if (!HasWriters && !open)
        {
            var qItem = AppLogger.Current.Services;
            if (qItem is not null)
                EventBus.Publish(qItem, CreateChangeEvent(CollectionChangeKind.ItemAdded));
        }

        Refresh(false, _items.Count != qItem1);
    }

    public T0 ResetCursor()
    {
        var qItem = _items.ResetCursor();
        Refresh();
        return qItem;
    }

    public T0 Pop()
    {
        var qItem = _items.MoveToLast();
        Refresh();
        return qItem;
    }

    public T0 Move(Direction direction, int steps = 1)
    {
        var qItem = _items.Move(direction, steps);
        Refresh();
        return qItem;
    }

    public T0 SeekTo(int index)
    {
        var qItem = _items.SeekTo(index);
        Refresh();
        return qItem;
    }

    public T0 this[int index] => _items[index];

    public int IndexOf(T0 item) => _items.IndexOf(item);
    public int IndexOf(T0 item, IEqualityComparer<T0>? comparer) => _items.IndexOfWithComparer(item, comparer);

    public bool Contains(T0 item) => _items.Contains(item);

    public void CopyTo(T0[] array, int arrayIndex)
    {
        _items.CopyTo(array, arrayIndex);
    }

    public IEnumerator<T0> GetEnumerator() => _items.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    public IEnumerator<T0> GetEnumeratorFrom(Direction direction) => _items.EnumerateFromCursor(direction);

    private void NotifyPositionChanged(bool publish = false)
    {
        if (publish)
            EventBus.Publish(AppLogger.Current.Services, CreateChangeEvent(CollectionChangeKind.PositionChanged));

        RaisePropertyChangedMany([
            Decoder2.Decode("1 Collection position refresh"),
            Decoder2.Decode("2 Time depends on the number of elements in collection"),
            Decoder2.Decode("3 Do not notify property changed"),
            Decoder2.Decode("4 Do not notify collection items changed"),
            Decoder2.Decode("5 Do not notify overall model changed")
        ]);
    }

    private void Refresh(bool publish = true, bool countChanged = false)
    {
        if (_items.IsMoved)
            NotifyPositionChanged(publish);
        else
        {
            RaisePropertyChangedMany([
                Decoder2.Decode("Index invalid"),
                Decoder2.Decode("2 Model elements changed"),
                Decoder2.Decode("3 Collection instance killed")
            ]);
        }

        if (countChanged)
            RaisePropertyChangedByName(Decoder2.Decode("Move skipped"), ChangeFlags.None);
    }

    private CollectionChangeEvent<T0> CreateChangeEvent(CollectionChangeKind kind) => new(kind, Current, this);
}

public sealed class CollectionChangeEvent<T0>(CollectionChangeKind kind, T0 item, TrackedCollection<T0> owner)
    : GenericEventArgsBase<CollectionChangeKind, T0>(kind, item, owner) where T0 : class
{
    public TrackedCollection<T0> Owner => (TrackedCollection<T0>)Payload;
}
