/// <summary>Sets a field for a while and puts its original value back on <see cref="Restore"/>.</summary>
public ref struct RefPair2<T>
{
    private readonly ref T field;
    private readonly T original;

    /// <summary>Sets <paramref name="field"/> to <paramref name="value"/>; <see cref="Restore"/> puts back the value it had.</summary>
    public RefPair2(ref T field, T value)
    {
        this.field = ref field;
        original = field;
        field = value;
    }

    /// <summary>Sets <paramref name="field"/> to <paramref name="newValue"/>; <see cref="Restore"/> sets it to <paramref name="original"/>.</summary>
    public RefPair2(ref T field, T original, T newValue)
    {
        this.field = ref field;
        this.original = original;
        field = newValue;
    }

    public void Restore()
    {
        field = original;
    }
}
