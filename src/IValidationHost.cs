using System.ComponentModel.DataAnnotations;

/// <summary>
/// A model that validates its properties by their data annotations (src/ValidatableModel.cs).
/// </summary>
public interface IValidationHost
{
    void ClearErrors(string propertyName);

    void ValidateProperty(object value, string propertyName);

    bool TryValidateProperty(object? value, string? propertyName, out IReadOnlyCollection<ValidationResult> results);
}
