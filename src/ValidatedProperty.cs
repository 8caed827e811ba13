/*
 * A reactive value that runs an optional validator before each set. When the validation result
 * differs from the previous one, it raises ErrorsChanged and a HasErrors change. After a change it
 * raises a value-changed notification, using the shared args from NotifyingModel.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;

public partial class ValidatedProperty<T> :
	ReactiveValue<T>,
	IEnumerable,
	IItemSource,
	IItemTarget,
	IValueSource<T>,
	IValueEditor<T>,
	IValueHolder<T>,
	IObserver<T>,
	INotifyPropertyChanged,
	INotifyDataErrorInfo,
	IDisposable
{
	private Validator<T, string>? validator;

	/// <summary>
	/// The result of the last validation, compared on each set so error events fire only when it
	/// changes.
	/// </summary>
	private ValidationResult<string> lastResult;

	public ValidatedProperty(T value, Validator<T, string>? validator = null, ValueOptions options = ValueOptions.Default)
		: base(value, options)
	{
		this.validator = validator;
	}

	public event PropertyChangedEventHandler? PropertyChanged;

	protected sealed override bool TrySetValue(T currentValue, ref T newValue)
	{
		// Without a validator every value is accepted and no error events are raised.
		if (validator == null)
		{
			return true;
		}
		var result = validator.Invoke(newValue);
		// The error notifications fire before the value is accepted or rejected, so handlers see
		// the new validation state even for a rejected value.
		if (ValidationResult<string>.Differs(result, lastResult))
		{
			lastResult = result;
			ErrorsChanged?.Invoke(this, NotifyingModel.ErrorsChangedArgs);
			PropertyChanged?.Invoke(this, NotifyingModel.HasErrorsChangedArgs);
		}
		return result.IsValid;
	}

	public void Dispose()
	{
		// Completion with success runs before the OnDisposing hook.
		Complete(R3.Result.Success, true);
		OnDisposing();
	}

	protected sealed override void OnValueChanged(T oldValue, T newValue)
	{
		PropertyChanged?.Invoke(this, NotifyingModel.ValueChangedArgs);
	}

	protected virtual void OnDisposing()
	{
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ValidatedProperty<T> Create(T value) => new(value, null, ValueOptions.Default);
}
