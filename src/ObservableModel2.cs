/*
 * A model base that raises PropertyChanging before a value changes and PropertyChanged after it.
 * Each notification goes to classic .NET event handlers and to R3-based observable subjects.
 * ValidateValue runs the validator and then raises changing unless notification is suppressed.
 * NotifyChanged raises changed and can broadcast a ValueChangeArgs through a message broker.
 * Handlers run inline, or through DispatcherOverride when one is set. While HasWriters is true,
 * several paths stay silent unless the caller passes BypassInternalProcess.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using R3;

/// <summary>
/// Observable model that raises property changing and changed notifications
/// and also publishes them as observable streams.
/// </summary>
public abstract class ObservableModel2 : ObservableModel, IViewModel, INotifyObject, IObservableModel, INotifyPropertyChanged, IValidatable, IChangeWatcher, INotifyPropertyChanging
{
	/// <summary>
	/// If ValidateChange rejects the value, this returns false and raises nothing. If notification
	/// is suppressed, it returns true without an event. Otherwise the result is the negation of the
	/// args' IsCancelled after handlers run.
	/// </summary>
	protected sealed override bool ValidateValue<T>(
			T value, T previousValue,
			ValidateFunc<T, string>? errorValidator = null, ChangeFlags options = default, string? propertyName = null)
	{
		if (!this.ValidateChange(value, previousValue,
			errorValidator, options, propertyName))
		{
			return false;
		}

		// For example, options = IgnoreNotification accepts the value silently. Options without
		// BypassInternalProcess also accept silently while HasWriters is true.
		if (s_changingDisabled || (options & ChangeFlags.IgnoreNotification) != 0 || ((options & ChangeFlags.BypassInternalProcess) == 0 && HasWriters))
		{
			return true;
		}

		var e = new ChangingEventArgs<T>(this, propertyName, value, previousValue);
		RaisePropertyChanging(e);
		return !e.IsCancelled;
	}
	/// <summary>
	/// With no validator, the result of FromFlag(true) is checked. With a validator, its result
	/// must pass IsOkValue.
	/// </summary>
	protected virtual bool ValidateChange<T>(T value, T previousValue, ValidateFunc<T, string>? errorValidator = null, ChangeFlags options = default, string? propertyName = null)
		=> Result2<string>.IsOkValue(errorValidator != null ? errorValidator(value) : Result2<string>.FromFlag(true));
	/// <summary>
	/// Accessing this throws NotSupportedException unless a subclass overrides
	/// PropertyChangingSubject, which returns null by default.
	/// </summary>
	[XmlIgnore]
	[JsonIgnore]
	[Browsable(false)]
	public ObservableSource<PropertyChangingEventArgs> PropertyChangingObservable
		=> PropertyChangingSubject ?? throw new NotSupportedException();
	protected virtual ValueSubject<PropertyChangingEventArgs>? PropertyChangingSubject
		=> null;
	public event PropertyChangingEventHandler? PropertyChanging
	{
		add => AddPropertyChangingHandler(value);
		remove => RemovePropertyChangingHandler(value);
	}
	/// <summary>
	/// The override hook sees the handler before it joins the event. The changed path below
	/// attaches first and then calls its hook.
	/// </summary>
	protected virtual void AddPropertyChangingHandler(PropertyChangingEventHandler? handler)
	{
		OnPropertyChangingAdded(handler);
		_propertyChangingHandler += handler;
	}
	protected virtual void RemovePropertyChangingHandler(PropertyChangingEventHandler? handler)
	{
		OnPropertyChangingRemoved(handler);
		_propertyChangingHandler -= handler;
	}
	private event PropertyChangingEventHandler? _propertyChangingHandler;
	protected virtual void OnPropertyChangingAdded(PropertyChangingEventHandler? handler)
	{}
	protected virtual void OnPropertyChangingRemoved(PropertyChangingEventHandler? handler)
	{}
	/// <summary>
	/// With no DispatcherOverride, handlers run synchronously. Otherwise the call is scheduled with
	/// the given priority and token, and the lambda reads the field again when it runs, so handlers
	/// removed in the meantime are skipped.
	/// </summary>
	protected virtual void RaisePropertyChanging(PropertyChangingEventArgs args,
			HexDigit? priority = default, CancellationToken cancellationToken = default, ChangeFlags options = default)
	{
		if (_propertyChangingHandler != null)
		{
			var invoker = DispatcherOverride;
			if (invoker == null)
			{
				_propertyChangingHandler.Invoke(this, args);
			}
			else
			{
				((IActionScheduler)invoker).Invoke(() => _propertyChangingHandler?.Invoke(this, args), priority, cancellationToken);
			}
		}

		// Explicit stops publishing to the observable subject but does not stop the event handlers
		// above.
		if ((options & ChangeFlags.Explicit) == 0)
		{
			PropertyChangingSubject?.OnNext(args);
		}
	}
	/// <summary>
	/// The broadcast uses the model's own MessageBroker when it implements IMessageBrokerOwner, and
	/// HostServices.Default otherwise.
	/// </summary>
	protected sealed override void NotifyChanged<T>(
			T value, T previousValue,
			ChangeFlags options = default,
			string? propertyName = null)
	{
		if ((options & ChangeFlags.IgnoreNotification) != 0)
		{
			return;
		}

		{
			var e = new ChangedEventArgs<T>(this, propertyName, value, previousValue);
			RaisePropertyChanged(e, default, default, options);
			if ((options & ChangeFlags.NeedBroadCasting) != 0)
			{
				var args = new ValueChangeArgs<T>(this, propertyName, value, previousValue);
				((this as IMessageBrokerOwner)?.MessageBroker ?? HostServices.Default).Send<ValueChangeArgs<T>, Unit>(args, default(Unit));
			}
		}
	}
	/// <summary>
	/// The subject is created on first access. Until then, RaisePropertyChanged skips publishing
	/// through the null-conditional call, so earlier changes are not seen by later subscribers.
	/// </summary>
	[XmlIgnore]
	[JsonIgnore]
	[Browsable(false)]
	public ObservableSource<PropertyChangedEventArgs> PropertyChangedObservable
		=> _propertyChangedSubject ??= new ValueSubject<PropertyChangedEventArgs>(null!, PublishedSubjectOptions.WithLock);
	private ValueSubject<PropertyChangedEventArgs>? _propertyChangedSubject;
	public event PropertyChangedEventHandler? PropertyChanged
	{
		add => AddPropertyChangedHandler(value);
		remove => RemovePropertyChangedHandler(value);
	}
	protected void AddPropertyChangedHandler(PropertyChangedEventHandler? handler)
	{
		_propertyChangedHandler += handler;
		OnPropertyChangedAdded(handler);
	}

	protected void RemovePropertyChangedHandler(PropertyChangedEventHandler? handler)
	{
		_propertyChangedHandler -= handler;
		OnPropertyChangedRemoved(handler);
	}
	private event PropertyChangedEventHandler? _propertyChangedHandler;
	protected virtual void OnPropertyChangedAdded(PropertyChangedEventHandler? handler)
	{ }
	protected virtual void OnPropertyChangedRemoved(PropertyChangedEventHandler? handler)
	{}
	/// <summary>
	/// Routing through RaisePropertyChangedEvent means the HasWriters gate also applies to calls
	/// made through the interface.
	/// </summary>
	void IObservableModel.RaisePropertyChanged(PropertyChangedEventArgs args)
		=> RaisePropertyChangedEvent(args, default);
	protected virtual void RaisePropertyChanged(PropertyChangedEventArgs args,
		HexDigit? priority = default,
		CancellationToken cancellationToken = default,
		ChangeFlags options = default)
	{
		if (_propertyChangedHandler != null)
		{
			var invoker = DispatcherOverride;
			if (invoker == null)
			{
				_propertyChangedHandler.Invoke(this, args);
			}
			else
			{
				((IActionScheduler)invoker).Invoke(() => _propertyChangedHandler?.Invoke(this, args), priority, cancellationToken);
			}
		}
		if ((options & ChangeFlags.Explicit) == 0)
		{
			_propertyChangedSubject?.OnNext(args);
		}
	}
	protected void RaisePropertyChangedEvent(PropertyChangedEventArgs args, ChangeFlags options = default)
	{
		if ((options & ChangeFlags.BypassInternalProcess) == 0 && HasWriters)
		{
			return;
		}
		RaisePropertyChanged(args, default, default, options);
	}
	/// <summary>
	/// Args come from the shared cache, so repeated raises for the same name reuse one instance.
	/// </summary>
	protected void RaisePropertyChangedByName(string? propertyName = null, ChangeFlags options = default)
	{
		if ((options & ChangeFlags.BypassInternalProcess) == 0 && HasWriters)
		{
			return;
		}

		RaisePropertyChanged(s_propertyChangedEventArgsCache[propertyName], default, default, options);
	}
	/// <summary>
	/// There is no bypass option here, so HasWriters always suppresses the whole batch.
	/// </summary>
	protected void RaisePropertyChangedMany(ReadOnlySpan<string> propertyNames)
	{
		if (HasWriters)
		{
			return;
		}

		foreach(var name in propertyNames)
		{
			RaisePropertyChanged(s_propertyChangedEventArgsCache[name], default, default, default);
		}
	}
	/// <summary>
	/// Only args of type ChangingEventArgs&lt;T&gt; get past OfType. Plain cached args, or args for
	/// a different T, are dropped silently.
	/// </summary>
	public Observable<T> ObservePropertyChanging<T>(string propertyName)
		=> PropertyChangingObservable
			.Where(propertyName, (args, name) => args.PropertyName == name)
			.OfType<PropertyChangingEventArgs, ChangingEventArgs<T>>()
			.Select(args => args.Value);
	/// <summary>
	/// ObservePropertyChanged applies the same rule. For example, RaisePropertyChangedByName
	/// publishes plain PropertyChangedEventArgs, which never reach this stream.
	/// </summary>
	public Observable<T> ObservePropertyChanged<T>(string propertyName)
		=> PropertyChangedObservable
			.Where(propertyName, (args, name) => args.PropertyName == name)
			.OfType<PropertyChangedEventArgs, ChangedEventArgs<T>>()
			.Select(args => args.Value);
	/// <summary>
	/// <see cref="PropertyChangedEventArgs" />的缓存项，用于访问器简便访问
	/// <para>注意，往缓存里添加项时，属性名称必须和类中的属性的名称相同，且严格区分大小写。</para>
	/// </summary>
	public static readonly ConcurrentFactoryDictionary<string, PropertyChangedEventArgs> s_propertyChangedEventArgsCache =
		new(name => new PropertyChangedEventArgs(name), StringComparer.Ordinal, false);
	/// <summary>
	/// The switch is read once, at type initialization. The flag is true only when the switch
	/// exists and is set to true.
	/// </summary>
	private static readonly bool s_changingDisabled =
		AppContext.TryGetSwitch("IgnoreClosedCollections", out var result) && result;
	/// <summary>
	/// When changing notifications are disabled by that switch, this cache is null.
	/// </summary>
	protected static readonly FactoryDictionary<string, PropertyChangingEventArgs>? s_propertyChangingEventArgsCache =
		s_changingDisabled ? null :
		new FactoryDictionary<string, PropertyChangingEventArgs>(name => new PropertyChangingEventArgs(name), StringComparer.Ordinal, false);
	protected internal static readonly PropertyChangedEventArgs ValueChangedArgs =
		new("value");
	/// <summary>
	/// "Item[]" is the name used to signal that indexer values changed.
	/// </summary>
	protected static readonly PropertyChangedEventArgs s_propertyChangedWithIndexerEventArgs = new ("Item[]");
	protected internal static readonly DataErrorsChangedEventArgs ErrorsChangedArgs = new("value");
		protected static readonly DataErrorsChangedEventArgs AllErrorsChangedArgs = new((string?)null);
	protected internal static readonly PropertyChangedEventArgs HasErrorsChangedArgs = new("HasErrors");
	protected static readonly PropertyChangedEventArgs IsValidChangedArgs = new("IsValid");
}
