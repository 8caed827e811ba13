using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.CompilerServices;

public ref struct PooledCharBuffer : IBufferWriter<char>
{
    private char[] array_;
    private Span<char> span_;
    private int writtenLength_;

    public PooledCharBuffer(int initialSize)
    {
        array_ = ArrayPool<char>.Shared.Rent(initialSize);
        span_ = array_;
        writtenLength_ = 0;
    }

    public PooledCharBuffer(ReadOnlySpan<char> data)
    {
        array_ = ArrayPool<char>.Shared.Rent(int.Max(2 * data.Length, 64));
        span_ = array_;
        data.CopyTo(span_);
        writtenLength_ = data.Length;
    }

    /// <summary>
    /// Gets the number of chars that have been written.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("")]
    public int WrittenCount
    {
        get => writtenLength_;
        set => writtenLength_ = value;
    }

    public void SetCount(int size)
    {
        WrittenCount = size;
    }

    public void Rewind(int count)
    {
        WrittenCount -= count;
    }

    /// <summary>
    /// Returns the char at the given position in the buffer.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("writtenChars")]
    public ref char this[int index] => ref span_[index];

    public string ReleaseString()
    {
        string result = span_[..writtenLength_].ToString();
        Release();
        return result;
    }

    public override string ToString()
    {
        return span_[..writtenLength_].ToString();
    }

    public Span<char> FreeSpan => span_[writtenLength_..];

    public void Advance(int count)
    {
        writtenLength_ += count;
    }

    public Span<char> GetSpan(int sizeHint)
    {
        if (sizeHint > 0 && span_.Length - writtenLength_ < sizeHint)
        {
            Grow(sizeHint);
        }

        return FreeSpan;
    }

    Memory<char> IBufferWriter<char>.GetMemory(int sizeHint) => throw new InvalidOperationException();

    public ReadOnlySpan<char> AsReadOnlySpan()
    {
        return span_[..writtenLength_];
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AppendChar(char value)
    {
        int length = writtenLength_;
        if ((uint)length < (uint)span_.Length)
        {
            span_[length] = value;
            writtenLength_ = length + 1;
        }
        else
        {
            AppendCharSlow(value);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AppendSubstring(string? value, int start, int count)
    {
        if (string.IsNullOrEmpty(value) || count == 0)
        {
            return;
        }

        ReadOnlySpan<char> valueAsSpan = value.AsSpan(start, count);
        if (writtenLength_ > span_.Length - valueAsSpan.Length)
        {
            Grow(valueAsSpan.Length);
        }

        valueAsSpan.CopyTo(span_[writtenLength_..]);
        writtenLength_ += valueAsSpan.Length;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AppendString(string? value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return;
        }

        int length = writtenLength_;
        if (value.Length == 1 && (uint)length < (uint)span_.Length)
        {
            span_[length] = value[0];
            writtenLength_ = length + 1;
        }
        else
        {
            AppendStringSlow(value);
        }
    }

    private void AppendStringSlow(string value)
    {
        int length = writtenLength_;

        if (length > span_.Length - value.Length)
        {
            Grow(value.Length);
        }

        value.AsSpan().CopyTo(span_[length..]);
        writtenLength_ += value.Length;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AppendSpan(ReadOnlySpan<char> value)
    {
        if (writtenLength_ > span_.Length - value.Length)
        {
            Grow(value.Length);
        }

        value.CopyTo(span_[writtenLength_..]);
        writtenLength_ += value.Length;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AppendCharSlow(char value)
    {
        Grow(1);
        AppendChar(value);
    }

    // Grows to at least double the current capacity, or more when the extra chars need it.
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Grow(int additionalChars)
    {
        char[] oldArray = array_;

        var newArray = ArrayPool<char>.Shared.Rent((int)uint.Max((uint)(writtenLength_ + additionalChars), (uint)span_.Length * 2));
        span_[..writtenLength_].CopyTo(newArray);

        span_ = newArray;
        array_ = newArray;

        if (null != oldArray)
        {
            ArrayPool<char>.Shared.Return(oldArray);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Release()
    {
        char[]? toReturn = array_;
        this = default;
        if (null != toReturn)
        {
            ArrayPool<char>.Shared.Return(toReturn);
        }
    }
}

public readonly struct EmptyEnumerator<T> : IEnumerator<T>, IEnumerator, IDisposable, IEnumeratorSource<IEnumerator<T>>
{
    public static IEnumerator<T> Instance => instance;

    public T Current => default!;

    object? IEnumerator.Current => null;

    public bool MoveNext()
    {
        return false;
    }

    public void Reset() {}

    public void Dispose()
    {
    }

    private static readonly IEnumerator<T> instance = new EmptyEnumerator<T>();
}

public partial struct NumberRange<T> : IEnumerator<T>, IEnumerator, IDisposable where T : struct, INumber<T>
{
    private readonly T min;
    private readonly T max;
    private readonly T tally;
    private readonly bool inclusive;
    private bool started;
    private T current;

    public T Start
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)] get => min;
    }

    public T End
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)] get => max;
    }

    public T Step
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)] get => tally;
    }

    public T Current
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)] get => current;
        private set => current = value;
    }

    public void Dispose()
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Reset()
    {
        Current = Start;
        started = false;
    }

    /// <summary>The first call gives <see cref="Start"/>; each later one adds <see cref="Step"/>, up to <see cref="End"/>.</summary>
    public bool MoveNext()
    {
        Current = started ? Current + Step : Start;
        started = true;
        return inclusive ? Current <= End : Current < End;
    }

    object? IEnumerator.Current => Current;

    public partial struct NumberRangeEnumerator :
        IEnumerator<T>, IEnumerator, IDisposable
    {
        private readonly T lower;
        private readonly T upper;
        private readonly T stepSize;
        private bool started;
        private T current;

        public NumberRangeEnumerator(T min, T max, T tally)
        {
            lower = min;
            upper = max;
            stepSize = tally;
            Current = min;
            started = false;
        }

        public T Start
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => lower;
        }

        public T End
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => upper;
        }

        public T Step
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => stepSize;
        }

        public T Current
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => current;
            private set => current = value;
        }

        public void Dispose()
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Reset()
        {
            Current = Start;
            started = false;
        }

        /// <summary>The first call gives <see cref="Start"/>; each later one adds <see cref="Step"/>, up to and with <see cref="End"/>.</summary>
        public bool MoveNext()
        {
            Current = started ? Current + Step : Start;
            started = true;
            return Current <= End;
        }

        object? IEnumerator.Current => Current;
    }
}

public struct PairSequence<T> : IEnumerable<T>, IEnumerable, IEnumerator<T>, IEnumerator, IDisposable
{
    private T current;
    private T first;
    private T second;
    private int position;

    public PairSequence(T min, T max)
    {
        position = 0;

        Current = min;
        first = min;
        second = max;
    }

    IEnumerator<T> IEnumerable<T>.GetEnumerator() => this;
    IEnumerator IEnumerable.GetEnumerator() => this;

    public T Current
    {
        get => current;
        private set => current = value;
    }

    object? IEnumerator.Current => Current;

    public bool MoveNext()
    {
        position++;

        if (position > 1)
        {
            Current = second;
        }

        return position < 3;
    }

    public void Reset()
    {
        position = 0;
        Current = first;
    }

    public void Dispose()
    {
    }
}

public struct IndexedListEnumerator<T, TList> : IEnumerator<T>, IEnumerator, IDisposable where TList : IReadOnlyList<T>
{
    private readonly int start;
    private readonly int end;
    private readonly int length;
    private readonly TList items;
    private readonly Direction order;
    private int index;

    public IndexedListEnumerator(TList? list, IntegerRange<int> indices, Direction direction = Direction.Forward)
    {
        index = 0;

        indices.TryDecompose(list?.Count ?? 0, out start, out end, out length);

        items = list;
        order = direction;

        if (direction == Direction.Forward && length == 0)
        {
            end = -1;
        }

        Reset();
    }

    public T Current
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            if (index < 0 || (items?.Count ?? 0) <= index)
            {
                return default!;
            }

            return items[index];
        }
    }

    public void Dispose()
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool MoveNext()
    {
        if (order != Direction.Forward)
        {
            return (index = index - 1) >= start;
        }

        return (index = index + 1) <= end;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Reset()
    {
        index = order == Direction.Forward ? start - 1 :
            length == 0 ? -1 :end + 1;
    }

    object? IEnumerator.Current => Current;
}

public class RecursiveEnumerator<T> : IEnumerator<T>, IEnumerator, IDisposable
{
    private readonly Stack<IEnumerator<T>> stack;
    private readonly Queue<(int, IEnumerator<T>)> queue;

    private readonly IEnumerator<T> rootEnumerator;
    private readonly Func<T, IEnumerator<T>> childSelector;

    private readonly Func<T, bool> itemFilter;
    private readonly Func<T, bool> descentFilter;
    private readonly bool descendIncluded;

    private IEnumerator<T> activeEnumerator;
    private int depth;
    private T current;

    private readonly Mode consumeMode;
    private readonly int depthLimit = Int32.MaxValue;
    private readonly bool continueLast = true;

    public RecursiveEnumerator(IEnumerator<T> root, Func<T, IEnumerator<T>> descender, Func<T, bool>? filter = null, Func<T, bool>? descendFilter = null, Mode mode = Mode.PreOrder, int maxDepth = Int32.MaxValue, bool shouldContinueLast = true)
    {
        rootEnumerator = root;
        activeEnumerator = rootEnumerator;
        childSelector = descender;

        if (mode == Mode.InOrder)
        {
            throw new ArgumentException("TODO(fenrovo)");
        }

        consumeMode = mode;

        depthLimit = maxDepth;

        continueLast = shouldContinueLast;

        itemFilter = filter;
        descentFilter = descendFilter;

        if (filter == null && descendFilter == null)
        {
            descendIncluded = true;
        }

        if (UsesStack)
        {
            stack = new Stack<IEnumerator<T>>();
            stack.Push(root);
        }
        else
        {
            depth = 1;
            queue = new Queue<(int, IEnumerator<T>)>();
        }
    }

    public T Current
    {
        get => current;
        private set => current = value;
    }

    object? IEnumerator.Current => Current;

    public Mode Mode => consumeMode;

    protected bool UsesStack => Mode != Mode.BreadthFirst;

    public bool MoveNext()
    {
        return Mode switch
        {
            Mode.BreadthFirst => MoveNextBreadthFirst(),
            Mode.PostOrder => MoveNextPostOrder(),
            _ => MoveNextPreOrder(),
        };
    }

    private bool MoveNextPreOrder()
    {
        while (true)
        {
            while (activeEnumerator != null && (continueLast && activeEnumerator.MoveNext() || CoreHelpers.TryMoveNext(activeEnumerator)))
            {
                T value = activeEnumerator.Current;

                bool include = itemFilter?.Invoke(value) ?? true;
                if (include)
                {
                    Current = value;
                }

                // Depth limiting: no descent into children past the maximum depth. The current value can still be included.
                if (stack.Count < depthLimit)
                {
                    if (descendIncluded && include || (descentFilter?.Invoke(value) ?? true))
                    {
                        activeEnumerator = childSelector(value);
                        stack.Push(activeEnumerator);
                    }
                }

                if (include)
                {
                    return true;
                }
            }

            if (stack.Count > 0)
            {
                stack.Pop();
            }

            activeEnumerator = stack.Count > 0 ? stack.Peek() : null!;

            if (activeEnumerator == null)
            {
                return false;
            }
        }
    }

    private bool MoveNextPostOrder()
    {
        while (true)
        {
            while (activeEnumerator != null && (continueLast && activeEnumerator.MoveNext() || CoreHelpers.TryMoveNext(activeEnumerator)))
            {
                // Depth limiting: no descent into children past the maximum depth.
                if (stack.Count >= depthLimit)
                {
                    continue;
                }

                var value = activeEnumerator.Current;

                if (descentFilter?.Invoke(value) ?? true)
                {
                    activeEnumerator = childSelector(value);
                    stack.Push(activeEnumerator);

                    continue;
                }

                if (!(itemFilter?.Invoke(value) ?? true))
                {
                    continue;
                }

                Current = value;
                return true;
            }

            if (stack.Count > 0)
            {
                stack.Pop();
            }

            activeEnumerator = stack.Count > 0 ? stack.Peek() : null!;

            if (activeEnumerator == null)
            {
                return false;
            }

            var yieldable = activeEnumerator.Current;

            if (itemFilter?.Invoke(yieldable) ?? true)
            {
                Current = yieldable;
                return true;
            }
        }
    }

    private bool MoveNextBreadthFirst()
    {
        while (true)
        {
            while (activeEnumerator != null && (continueLast && activeEnumerator.MoveNext() || CoreHelpers.TryMoveNext(activeEnumerator)))
            {
                T value = activeEnumerator.Current;

                bool include = itemFilter?.Invoke(value) ?? true;
                if (include)
                {
                    Current = value;
                }

                // Depth limiting: no descent into children past the maximum depth. The current value can still be included.
                if (depth < depthLimit)
                {
                    if (descendIncluded && include || (descentFilter?.Invoke(value) ?? true))
                    {
                        var descendant = childSelector(value);

                        queue.Enqueue((depth + 1, descendant));
                    }
                }

                if (include)
                {
                    return true;
                }
            }

            if (queue.Count == 0)
            {
                return false;
            }

            (depth, activeEnumerator) = queue.Dequeue();
        }
    }

    public void Reset()
    {
        stack?.Clear();
        queue?.Clear();
        ((IEnumerator)rootEnumerator).Reset();
        activeEnumerator = rootEnumerator;

        if (UsesStack)
        {
            stack.Push(rootEnumerator);
        }
        else
        {
            depth = 1;
        }
    }

    public void Dispose()
    {
        stack?.Clear();
        queue?.Clear();
        rootEnumerator.Dispose();
    }
}

public struct SingleItemEnumerable<T> : IEnumerable<T>, IEnumerable, IEnumerator<T>, IEnumerator, IDisposable
{
    private readonly T item;
    private bool consumed;

    public SingleItemEnumerable(T data)
    {
        consumed = false;
        item = data;
    }

    IEnumerator<T> IEnumerable<T>.GetEnumerator() => this;
    IEnumerator IEnumerable.GetEnumerator() => this;

    public T Current => item;

    object? IEnumerator.Current => Current;

    public bool MoveNext()
    {
        if (!consumed)
        {
            return consumed = true;
        }

        return false;
    }

    public void Reset()
    {
        consumed = false;
    }

    public void Dispose()
    {
    }
}
