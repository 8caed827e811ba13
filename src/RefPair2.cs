/// <summary>
/// Sets a field for the length of a scope: the constructor writes the new value into the field, and
/// <see cref="Restore"/> writes back the value to restore.
/// </summary>
public ref struct RefPair2<T>
{
    private readonly ref T _field;
    private readonly T _restoreValue;

    /// <summary>Writes <paramref name="value"/> into <paramref name="field"/>; <see cref="Restore"/> brings back the field's present value.</summary>
    public RefPair2(ref T field, T value)
        : this(ref field, value, field)
    {
    }

    /// <summary>Writes <paramref name="value"/> into <paramref name="field"/>; <see cref="Restore"/> writes <paramref name="restoreValue"/>.</summary>
    public RefPair2(ref T field, T value, T restoreValue)
    {
        _field = ref field;
        _restoreValue = restoreValue;
        _field = value;
    }

    public void Restore() => _field = _restoreValue;
}
