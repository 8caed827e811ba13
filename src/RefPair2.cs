/// <summary>
/// Holds a reference to a field: sets it on creation and, on <see cref="Restore"/>, puts back the value to restore.
/// </summary>
public ref struct RefPair2<T>
{
    private readonly ref T field;
    private readonly T restoreValue;

    /// <summary>Sets <paramref name="field"/> to <paramref name="value"/>; <see cref="Restore"/> puts back its old value.</summary>
    public RefPair2(ref T field, T value)
    {
        this.field = ref field;
        restoreValue = field;
        field = value;
    }

    /// <summary>Sets <paramref name="field"/> to <paramref name="original"/>; <see cref="Restore"/> sets it to <paramref name="newValue"/>.</summary>
    public RefPair2(ref T field, T original, T newValue)
    {
        this.field = ref field;
        restoreValue = newValue;
        field = original;
    }

    public void Restore() => field = restoreValue;

    public void Dispose() => Restore();
}
