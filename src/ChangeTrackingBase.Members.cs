// The rest of ChangeTrackingBase (src/ChangeTrackingBase.cs): the change notification that ApplyChange calls and
// NotifyingModel overrides.
public abstract partial class ChangeTrackingBase
{
    protected abstract void RaiseChangeEvents<T>(T newValue, T oldValue, ChangeFlags flags = default, string? propertyName = null);
}
