// The rest of ValidatedField (src/ValidatedField.cs): the check its subclasses make, the outcome it falls back to, and the
// flags it reports through its interfaces (all of them, like the others in src/ValidatedField.cs, tell whether a check runs).
public abstract partial class ValidatedField
{
    protected abstract DialogOutcome ShowCore(object? source, Notice status, BindingOptions options, ref bool save);

    protected virtual DialogOutcome GetDefaultResult() => default;

    bool IFlagState.IsActive => __IsValidationing;

    bool IFlagState.IsLocked => __IsValidationing;

    bool IToggleable.IsEnabled3 => __IsValidationing;
}
