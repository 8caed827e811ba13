using System.Collections;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

public abstract class ValidatableModel : ObservableViewModel, IValidationHost
{
    private ValidationContext? _validationContext;
    private Dictionary<string, List<ValidationResult>>? _errorsByProperty;
    private int _errorCount;

    protected ValidationContext ValidationState => _validationContext ??= new ValidationContext(this);

    protected Dictionary<string, List<ValidationResult>> ErrorsByProperty2 => _errorsByProperty ??= new Dictionary<string, List<ValidationResult>>();
    public override bool IsValid => _errorCount == 0;

    public override IEnumerable GetErrors(string propertyName = null)
    {
        if (string.IsNullOrEmpty(propertyName))
            return GetAllErrors();
        if (ErrorsByProperty2.TryGetValue(propertyName, out var qItem))
            return qItem;
        return Array.Empty<ValidationResult>();
    }

    protected void ClearErrorsFor(string propertyName = null)
    {
        if (string.IsNullOrEmpty(propertyName))
        {
            ClearAllErrors();
            return;
        }

        ClearPropertyErrors(propertyName);
    }

    void IValidationHost.ClearErrors(string propertyName)
    {
        ClearErrorsFor(propertyName);
    }

    private void ClearAllErrors()
    {
        if (_errorCount == 0)
            return;
        foreach (var (qKey, qItem) in ErrorsByProperty2)
        {
            var qItem2 = qItem.Count > 0;
            qItem.Clear();
            if (qItem2)
                SetError(null, qKey, false);
        }

        _errorCount = 0;
        RaisePropertyChangedEvent(ObservableModel2.IsValidChangedArgs, ChangeFlags.None);
    }

    private void ClearPropertyErrors(string propertyName)
    {
        if (!ErrorsByProperty2.TryGetValue(propertyName, out var qItem) || qItem.Count == 0)
            return;
        qItem.Clear();
        --_errorCount;
        if (_errorCount == 0)
            RaisePropertyChangedEvent(ObservableModel2.IsValidChangedArgs, ChangeFlags.None);
        SetError(null, propertyName, false);
    }

    protected virtual void ValidateProperty(object? value, string propertyName = null)
    {
        ArgumentNullException.ThrowIfNull(propertyName);
        if (!ErrorsByProperty2.TryGetValue(propertyName, out var qItem))
        {
            qItem = [];
            ErrorsByProperty2.Add(propertyName, qItem);
        }

        var qItem2 = false;
        if (qItem.Count > 0)
        {
            qItem.Clear();
            qItem2 = true;
        }

        bool qItem3 = ValidateValue(value, propertyName, qItem);
        if (qItem3)
        {
            if (qItem2)
            {
                --_errorCount;
                if (_errorCount == 0)
                    RaisePropertyChangedEvent(ObservableModel2.IsValidChangedArgs, ChangeFlags.None);
            }
        }
        else if (!qItem2)
        {
            ++_errorCount;
            if (_errorCount == 1)
                RaisePropertyChangedEvent(ObservableModel2.IsValidChangedArgs, ChangeFlags.None);
        }

        if (qItem2 || !qItem3)
            SetError($"{qItem.Count}. {CollectionExtensions.JoinToString(qItem, ", ", c => c.ErrorMessage)}", propertyName, false);
    }

    void IValidationHost.ValidateProperty(object value, string propertyName)
    {
        ValidateProperty(value, propertyName);
    }

    protected virtual bool TryValidateProperty(object? value, string? propertyName, out IReadOnlyCollection<ValidationResult> results)
    {
        if (!ErrorsByProperty2.TryGetValue(propertyName, out var qItem))
        {
            qItem = [];
            ErrorsByProperty2.Add(propertyName, qItem);
        }

        var qItem2 = qItem.Count > 0;
        var qItem3 = new List<ValidationResult>();
        bool qItem5 = ValidateValue(value, propertyName, qItem3);
        if (qItem5 && qItem2)
        {
            qItem.Clear();
            --_errorCount;
            if (_errorCount == 0)
                RaisePropertyChangedEvent(ObservableModel2.IsValidChangedArgs, ChangeFlags.None);
            SetError(null, propertyName, false);
        }

        results = qItem3;
        return qItem5;
    }

    bool IValidationHost.TryValidateProperty(object? value, string? propertyName, out IReadOnlyCollection<ValidationResult> results)
    {
        return TryValidateProperty(value, propertyName, out results);
    }

    private bool ValidateValue(object value, string propertyName, List<ValidationResult> results)
    {
        ValidationState.MemberName = propertyName;
        ValidationState.DisplayName = propertyName;
        return Validator.TryValidateProperty(value, ValidationState, results);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private IEnumerable<ValidationResult> GetAllErrors()
    {
        return ErrorsByProperty2.Values.SelectMany(results => results);
    }
}
