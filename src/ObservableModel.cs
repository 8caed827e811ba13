// The rest of ObservableModel (src/FileHelper.cs): the writer count behind HasWriters/BeginWrite/TryEndWrite and
// the change notification that SetValueCore calls and ObservableModel2 overrides.
public abstract partial class ObservableModel
{
    private int referenceCount;

    protected abstract void NotifyChanged<T0>(T0 value, T0 oldValue, ChangeFlags flags = default, string propertyName = null);
}
