/*
 * A list with a cursor, Index2, that moves over its items like a browsing history: Add drops
 * everything after the cursor, appends, and moves the cursor to the new last item. WindowSize caps
 * how many items are kept, and Add and Insert trim the oldest ones. Move, SeekTo, ResetCursor and
 * MoveToLast keep the cursor in range and return default on an empty list, where the cursor
 * becomes -1. Insert and RemoveAt shift the cursor so it stays on the same item where they can.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json.Serialization;

public partial class NavigableList<C0> :
    IIndexedCursor<C0>,
    ICursor<C0>,
    ICursorOwner<C0>,
    IReadOnlyCollection<C0>,
    IEnumerable<C0>,
    IEnumerable,
    IHasStart<C0>,
    IStartable<C0>,
    IEnd<C0>,
    IRangeBounded<C0>,
    IReadCursor<C0>,
    IValueSource<C0>,
    IValueSource2<C0>,
    IStructuralTuple<C0>,
    IReadOnlyListView<C0>,
    IEnumerator<C0>,
    IEnumerator,
    IDisposable,
    IItemList<C0>,
    IListView<C0>,
    IReadOnlyList<C0>,
    IList<C0>,
    ICollection<C0>
{
    /// <summary>
    /// Cursor position behind Index2; -1 after Clear or when a move finds the list empty.
    /// </summary>
    private int cursorol;

    /// <summary>
    /// Backs WindowSize; despite its name it holds the item cap, not a position.
    /// </summary>
    private int cursor;

    /// <summary>
    /// Backs IsMoved: true when the last assignment to Index2 changed it.
    /// </summary>
    private bool pointerLastChange;

    /// <summary>
    /// Backs IsWrapped; when true, CapacityCheck keeps item 0 and trims from index 1.
    /// </summary>
    private bool pointerEnded;

    private readonly List<C0> data = new();

    /// <summary>
    /// Starts empty with Index2 at 0, so Current throws until an item is added.
    /// </summary>
    public NavigableList(int Capacity)
    {
        WindowSize = Capacity;
    }

    /// <param name="Capacity">0 means infinite</param>
    public NavigableList(C0 first, int Capacity = 0)
    {
        WindowSize = Capacity;
        data.Add(first);
    }

    [JsonPropertyName("")]
    public int Index2
    {
        get
        {
            return cursorol;
        }
        set
        {
            // Assigning the same value again clears IsMoved.
            IsMoved = cursorol != value;
            cursorol = value;
        }
    }

    /// <summary>
    /// 0 means infinite
    /// </summary>
    [JsonPropertyName("")]
    public int WindowSize
    {
        get
        {
            return cursor;
        }

        set
        {
            cursor = value;
        }
    }

    public bool IsMoved
    {
        get
        {
            return pointerLastChange;
        }

        private set
        {
            pointerLastChange = value;
        }
    }

    public bool IsWrapped
    {
        get
        {
            return pointerEnded;
        }
    }

    public C0 First => data[0];

    /// <summary>
    /// Gives default at the first position and when the cursor is negative.
    /// </summary>
    public C0 Previous => Index2 <= 0 ? default : data[Index2 - 1];

    public C0 Current => data[Index2];

    /// <summary>
    /// True only when the cursor points at an existing item.
    /// </summary>
    bool IReadCursor<C0>.Traverse() => Index2 >= 0 && data.Count > Index2;

    public ValidationLevel? Position
    {
        get
        {
            // With three items, index 0 gives AtStart, 1 gives Inner and 2 gives AtEnd; one item
            // at 0 gives Single, and a negative cursor gives null.
            return Index2 switch
            {
                > 0 => Index2 >= data.Count - 1 ? ValidationLevel.AtEnd : ValidationLevel.Inner,
                0 => data.Count > 1 ? ValidationLevel.AtStart : ValidationLevel.Single,
                _ => null,
            };
        }
    }

    public C0 Next => Index2 < data.Count - 1 ? data[Index2 + 1] : default;

    public C0 Last => data[data.Count - 1];

    public int Count => data.Count;

    /// <summary>
    /// Past position 0 this returns Index2 itself, not Index2 - 1; below 1 it returns 0.
    /// </summary>
    public int PreviousIndex
    {
        get
        {
            if (Index2 < 1)
            {
                return 0;
            }

            return Index2;
        }
    }

    public int RemainingCount
    {
        get
        {
            if (Index2 >= data.Count - 1)
            {
                return 0;
            }

            // Five items with the cursor at 1 leave 5 - 1 - 1 = 3 items ahead.
            return data.Count - Index2 - 1;
        }
    }

    public void Add(C0 item)
    {
        // Truncating after the cursor discards the items ahead: with a, b, c and the cursor on a,
        // adding d leaves a, d.
        CollectionExtensions.TruncateFrom(data, Index2 + 1);
        data.Add(item);
        // Trimming runs before the cursor is set, so the cursor ends on the new last item either
        // way.
        CapacityCheck();
        Index2 = data.Count - 1;
    }

    public C0 ResetCursor()
    {
        if (!CursorBoundaryCheck())
        {
            return data[Index2 = 0];
        }

        return default;
    }

    public C0 MoveToLast()
    {
        if (!CursorBoundaryCheck())
        {
            return data[Index2 = data.Count - 1];
        }

        return default;
    }

    /// <summary>
    /// For positive steps the move is limited to the room left in that direction, and with no room
    /// it adds zero and returns Current; with five items and the cursor at 1, Forward by 10 moves
    /// min(10, 3) = 3 to index 4.
    /// </summary>
    public C0 Move(Direction to,
        int steps = 1)
    {
        if (CursorBoundaryCheck())
        {
            return default;
        }

        int num = 0;
        if (to == Direction.Forward && Index2 < data.Count - 1)
        {
            num = Math.Min(steps, data.Count - 1 - Index2);
        }
        else if (to == Direction.Backward && Index2 > 0)
        {
            num = -Math.Min(steps, Index2);
        }
        return data[Index2 += num];
    }

    public C0 SeekTo(int index)
    {
        if (!CursorBoundaryCheck())
        {
            // Out-of-range targets go to the nearest end: with four items, -3 lands on 0 and 9
            // lands on 3.
            return data[Index2 = MathHelper.Clamp(index, 0, data.Count - 1)];
        }

        return default;
    }

    public C0 this[int index]
    {
        get
        {
            return data[index];
        }
        set
        {
            data[index] = value;
        }
    }

    public int IndexOf(C0 target)
    {
        return data.IndexOf(target);
    }

    public int IndexOfWithComparer(C0 target, IEqualityComparer<C0> comparer)
    {
        return CollectionExtensions.IndexOf(data, target, comparer, default(IntegerRange<int>));
    }

    public bool Contains(C0 item)
    {
        return data.Contains(item);
    }

    public void CopyTo(C0[] array, int arrayIndex)
    {
        data.CopyTo(array, arrayIndex);
    }

    public IEnumerator<C0> GetEnumerator()
    {
        return data.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    bool ICollection<C0>.IsReadOnly => false;

    public void Insert(int index, C0 item)
    {
        // Inserting at or before the cursor pushes the current item right, so the cursor follows
        // it; with the cursor at 2, inserting at 1 or 2 moves it to 3.
        int num = index > Index2 ? 0 : 1;
        // An index past the end appends and a negative one prepends.
        index = MathHelper.Clamp(index, 0, data.Count);
        data.Insert(index, item);
        CapacityCheck();
        int value = Index2 + num;
        Index2 = MathHelper.Clamp(value, 0, data.Count - 1);
    }

    public void RemoveAt(int index)
    {
        // Out-of-range indexes are ignored instead of throwing.
        if (index < 0 || index >= data.Count)
        {
            return;
        }

        data.RemoveAt(index);
        // Removing before the cursor shifts it left to stay on its item; removing the cursor's own
        // item leaves it on the next one, or on the new last item when it was at the end, or at -1
        // when the list empties.
        if (index < Index2)
        {
            Index2--;
        }
        else if (Index2 >= data.Count)
        {
            Index2 = data.Count - 1;
        }
    }

    public void Clear()
    {
        data.Clear();
        // -1 is the same marker used when a move finds the list empty.
        Index2 = -1;
    }

    public bool Remove(C0 item)
    {
        // Only the first equal item is removed.
        int num = data.IndexOf(item);
        if (num < 0)
        {
            return false;
        }

        RemoveAt(num);
        return true;
    }

    public IEnumerator<C0> EnumerateFromCursor(Direction direction)
    {
        // Forward starts at the cursor and runs to the end; backward uses the range from 0 up to
        // the cursor.
        return new IndexedListEnumerator<C0, List<C0>>(data, direction == Direction.Forward ? IntegerRange<int>.From(Index2, null) : IntegerRange<int>.Between(0, Index2, true), direction);
    }

    private void CapacityCheck()
    {
        // A WindowSize of 1 or less, 0 included, means no trimming, and neither does a list still
        // inside the window.
        if (WindowSize <= 1 || data.Count <= WindowSize)
        {
            return;
        }

        // A window of 3 holding 5 items removes 2 from the front, starting at index 0, or at 1
        // when IsWrapped.
        int num = data.Count - WindowSize;
        if (num == 1)
        {
            data.RemoveAt(IsWrapped ? 1 : 0);
        }
        else
        {
            data.RemoveRange(IsWrapped ? 1 : 0, num);
        }
    }

    private bool CursorBoundaryCheck()
    {
        // On an empty list the cursor is set to -1 and callers return default instead of indexing.
        if (data.Count == 0)
        {
            Index2 = -1;
            return true;
        }

        return false;
    }
}
