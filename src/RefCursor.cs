public ref struct RefCursor {
    private readonly ref int _value;
    private readonly bool _flag;

    /// <summary>
    /// Adds one to <paramref name="value"/> (atomically when <paramref name="atomic"/>) until the cursor is disposed.
    /// </summary>
    public RefCursor(ref int value, bool atomic) {
        _value = ref value;
        _flag = atomic;
        if (_flag)
            System.Threading.Interlocked.Increment(ref _value);
        else
            _value++;
    }

    public void Exit() => Dispose();

    public void Release() => Dispose();

    public void End() => Dispose();

    public void Dispose() {
        if (_flag)
            System.Threading.Interlocked.Decrement(ref _value);
        else
            _value--;
    }
}
