/*
 * Event argument types that carry a property name with a new value and a previous value.
 * ChangedEventArgs and ChangingEventArgs derive from the standard PropertyChanged and
 * PropertyChanging argument classes, so ordinary handlers accept them while typed consumers read
 * Value and PreviousValue. ValueChangeArgs stores the pair in its MutablePair base for
 * broadcasting. SourcedChangeArgs also keeps the sender typed as TContext. Every constructor
 * rejects a null sender.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

/// <summary>
/// 可订阅的属性更改事件参数
/// </summary>
public class ChangedEventArgs<T>(
		object sender, string? propertyName,
		T value, T previousValue = default!)
			: 
				PropertyChangedEventArgs(propertyName)
			, ILabelled, IBaseLabel, IValueHolder<T>, IDisplayable, IPair<T>, IUniformPair<T>, IValuePair<T, T>
			, ITuple, IBoundsPair<T, T>, IColorChannels<T>, IBounded2, ISpanSearcher<T>, IStructuralTuple<T>
{
	/// <summary>
	/// The check runs during construction, so a null sender throws ArgumentNullException before the
	/// event can be raised.
	/// </summary>
	private readonly object _sender = sender ?? throw new ArgumentNullException(nameof(sender));
	public T Value { get; } = value;
	public T PreviousValue { get; } = previousValue;
	/// <summary>
	/// The null-forgiving operator only silences the compiler, so Label is null when the args were
	/// built without a property name.
	/// </summary>
	string ILabelled.Label => PropertyName!;
	/// <summary>
	/// Through IPair, First is the new value and Second is the previous value.
	/// </summary>
	T? IPair<T>.First => Value;
	T? IPair<T>.Second => PreviousValue;
}


/// <summary>
/// 包装要广播的属性值变化。
/// </summary>
public class ValueChangeArgs<T> : MutablePair<T>, ILabelled, IBaseLabel, IValueHolder<T>, IDisplayable, IPair<T>, IUniformPair<T>, IValuePair<T, T>,
	ITuple, IBoundsPair<T, T>, IColorChannels<T>, IBounded2, ISpanSearcher<T>, IStructuralTuple<T>
{
	/// <summary>
	/// The base MutablePair receives value and previousValue in that order, so its first item is
	/// the new value.
	/// </summary>
	public ValueChangeArgs(object sender, string? propertyName, T value, T previousValue = default!) : base(value, previousValue)
	{
		ArgumentNullException.ThrowIfNull(sender, nameof(sender));
		_sender = sender;
		PropertyName = propertyName;
	}

	private readonly object _sender;

	public string? PropertyName { get; }
	string ILabelled.Label => PropertyName!;
}


public class SourcedChangeArgs<T, TContext> : ValueChangeArgs<T>, IHasContext<TContext>
{
	/// <summary>
	/// The sender is forwarded with the null-forgiving operator, so a null TContext still reaches
	/// the base null check and throws.
	/// </summary>
	public SourcedChangeArgs(TContext sender, string? propertyName, T value, T previousValue = default!) : base(sender!, propertyName, value, previousValue)
	{
		_sender = sender;
	}

	private readonly TContext _sender;
}





/// <summary>
/// 在属性更改时提供数据的事件参数。
/// </summary>
public class ChangingEventArgs<T>(
		object sender, string? propertyName,
		T value, T previousValue = default!)
	: 
		PropertyChangingEventArgs(propertyName) , 
		ILabelled, IBaseLabel, IValueHolder<T>, IDisplayable, IPair<T>, IUniformPair<T>, IValuePair<T, T>,
		ITuple, IBoundsPair<T, T>, IColorChannels<T>, IBounded2, ISpanSearcher<T>, IStructuralTuple<T>, IRaiseNotifier
{
	private readonly object _sender = sender ?? throw new ArgumentNullException(nameof(sender));
	public T Value { get; } = value;
	public T PreviousValue { get; } = previousValue;
	public bool IsCancelled { get; }
	string ILabelled.Label => PropertyName!;
	T? IPair<T>.First => Value;
	T? IPair<T>.Second => PreviousValue;
}
