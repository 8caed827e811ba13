using System.Collections;
using System.ComponentModel;

// The rest of ValidatedProperty<T0> (src/FileHelper.cs): its validator, its last error and its events.
public partial class ValidatedProperty<T0>
{
    private readonly ValidateFunc<T0, string> validator;
    private Result2<string> lastError;
    private PropertyChangedEventHandler propertyChangedHandler;
    private EventHandler<DataErrorsChangedEventArgs> errorsChangedHandler;

    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
    {
        add => errorsChangedHandler += value;
        remove => errorsChangedHandler -= value;
    }

    public bool HasErrors => !lastError.IsOk;

    bool Checkable.IsEmpty => _value is null;

    public IEnumerable GetErrors(string propertyName) => lastError.IsOk ? Array.Empty<string>() : new[] { lastError.ErrorText };

    IEnumerator IEnumerable.GetEnumerator()
    {
        yield return _value;
    }
}
