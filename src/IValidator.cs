#nullable enable

/// <summary>
/// Describes an object that provides a method to validate a value.
/// </summary>
/// <typeparam name="TIn">The type of the value to validate.</typeparam>
/// <typeparam name="TOut">The type of the value that the method will return if the validation is successful.</typeparam>
public interface IValidator<in TIn, out TOut>
{
    /// <summary>
    /// Validates the specified value.
    /// </summary>
    /// <param name="value">The value to validate.</param>
    /// <returns>The validated value.</returns>
    TOut Validate(TIn value);
}
