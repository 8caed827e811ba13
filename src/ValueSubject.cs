/*
 * A subject that keeps its current value in the base class. OnNext lets FilterValue adjust or
 * reject the incoming item, and it publishes only when CustomOperation also agrees.
 */
using System.Runtime.CompilerServices;
using R3;

/// <inheritdoc />
public class ValueSubject<T> : ObserverBase<T>, IBindable<T>, IBounded<T>, IValueHolder<T>, IObserver<T>
{
	public ValueSubject(T current, PublishedSubjectOptions option = PublishedSubjectOptions.WithLock)
		: base(current, option)
	{
	}

	/// <inheritdoc />
	public void OnNext(T item)
	{
		// The stored value is captured first, so PublishValue receives both the previous value and
		// the new one.
		var original = _value;
		if (FilterValue(original, ref item) && CustomOperation(item))
		{
			PublishValue(original, item);
		}
	}

	void IObserver<T>.OnCompleted()
		=> OnCompleted(Result.Success);

	protected virtual bool FilterValue(T current, ref T value)
		=> true;

	protected virtual void PublishValue(T previous, T value)
	{
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static T GetCurrentValue(ValueSubject<T> subject)
		=> subject._value;
}
