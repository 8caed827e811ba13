/*
 * Change-event argument types carrying a sender, property name and new and old values;
 * NotifyingModel sends NamedChangeArgs as its broadcast message. NamedChangeArgs rejects a null
 * sender, and ValuedChangeArgs also keeps the sender typed as TValue and exposes it as Value. The
 * interfaces supply default members for the same shapes.
 */
using System;
using System.Runtime.CompilerServices;

public partial interface IPropertyEntry<T> :
	IDescribedItem,
	IComparableItem,
	IValueSource<T>,
	IEquatableItem,
	IChangeInfo<T>,
	IHasOldValue<T>,
	IValuePair<T, T>,
	ITuple,
	IPairLike<T, T>,
	IHasNewValue<T>,
	IEntryBase,
	IEntryOf<T>,
	IValueChange<T>
{
	/// <summary>
	/// Returns an empty string when no property name is set.
	/// </summary>
	public string PropertyNameOrEmpty => PropertyName ?? "";
}

public partial interface IPropertyEntryWithValue<T, TValue> :
	IDescribedItem,
	IComparableItem,
	IValueSource<T>,
	IEquatableItem,
	IChangeInfo<T>,
	IHasOldValue<T>,
	IValuePair<T, T>,
	ITuple,
	IPairLike<T, T>,
	IHasNewValue<T>,
	IEntryBase,
	IEntryOf<T>,
	IValueChange<T>,
	IKeyed<TValue>
{
	/// <summary>
	/// The key of a valued entry is its Value.
	/// </summary>
	TValue IKeyed<TValue>.Key => Value;
}

public class NamedChangeArgs<T> :
	ValueChangeArgs<T>,
	IDescribedItem,
	IComparableItem,
	IValueSource<T>,
	IEquatableItem,
	IChangeInfo<T>,
	IHasOldValue<T>,
	IValuePair<T, T>,
	ITuple,
	IPairLike<T, T>,
	IHasNewValue<T>,
	IEntryBase,
	IEntryOf<T>,
	IValueChange<T>
{
	private readonly object sender;

	private readonly string propertyName;

	/// <summary>
	/// The base constructor runs before the null check, and oldValue defaults to default(T) when
	/// omitted.
	/// </summary>
	public NamedChangeArgs(object sender, string propertyName, T value, T oldValue = default!) : base(sender, propertyName, value, oldValue)
	{
		ArgumentNullException.ThrowIfNull(sender);
		this.sender = sender;
		this.propertyName = propertyName;
	}

	public string PropertyName => propertyName;
}

public class ValuedChangeArgs<T, TValue> :
	NamedChangeArgs<T>,
	IDescribedItem,
	IComparableItem,
	IValueSource<T>,
	IEquatableItem,
	IChangeInfo<T>,
	IHasOldValue<T>,
	IValuePair<T, T>,
	ITuple,
	IPairLike<T, T>,
	IHasNewValue<T>,
	IEntryBase,
	IEntryOf<T>,
	IValueChange<T>,
	IKeyed<TValue>
{
	private readonly TValue owner;

	public ValuedChangeArgs(TValue owner, string propertyName, T value, T oldValue = default!)
		: base(owner!, propertyName, value, oldValue)
	{
		this.owner = owner;
	}

	public TValue Value => owner;
}
