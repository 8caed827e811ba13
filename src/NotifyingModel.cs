/*
 * Extends ChangeTrackingBase into a model that raises property changing and changed notifications.
 * Before a write, ShouldApplyChange validates the value and raises a cancelable changing event,
 * unless changing events are switched off, silenced or suspended. After a write, RaiseChangeEvents
 * raises a typed changed event and, with Broadcast, sends a NamedChangeArgs message. Both raise
 * paths call handlers directly or through DispatcherOverride. They then push the args to an
 * observable stream unless NoStream is set.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Xml.Serialization;

public abstract partial class NotifyingModel :
    ChangeTrackingBase,
    IChangeNotifier,
    IPropertyChangedNotifier,
    IObservableModel,
    INotifyPropertyChanged,
    IPropertyChangingNotifier,
    IPropertyChangingRaiser,
    INotifyPropertyChanging
{
    /// <summary>
    /// Set once from an AppContext switch; when true, ShouldApplyChange never raises changing
    /// events and the changing args cache is not built.
    /// </summary>
    private static readonly bool changingNotificationsDisabled;

    private static readonly FactoryDictionary<string, PropertyChangingEventArgs>? ChangingArgsCache;

    /// <summary>
    /// Holds one args instance per property name, compared ordinally, so named raises reuse the
    /// same object.
    /// </summary>
    private static readonly ConcurrentFactoryDictionary<string, PropertyChangedEventArgs> ChangedArgsCache;

    /// <summary>
    /// These shared instances are also raised by ValidatedProperty&lt;T&gt; for its value,
    /// HasErrors and errors notifications.
    /// </summary>
    internal static readonly PropertyChangedEventArgs ValueChangedArgs;

    internal static readonly PropertyChangedEventArgs HasErrorsChangedArgs;

    internal static readonly DataErrorsChangedEventArgs ErrorsChangedArgs;

    internal static readonly DataErrorsChangedEventArgs AllErrorsChangedArgs;

    /// <summary>
    /// Created on the first PropertyChangedStream access; until then RaisePropertyChangedCore has
    /// no stream to push to.
    /// </summary>
    private ValueSubject<PropertyChangedEventArgs>? changedStream;

    static NotifyingModel()
    {
        // Disabled only when the switch exists and is set to true; a missing switch leaves
        // changing events on.
        changingNotificationsDisabled = AppContext.TryGetSwitch(Localizer.Get(""), out var enabled) & enabled;
        ChangingArgsCache = changingNotificationsDisabled
            ? null
            : new FactoryDictionary<string, PropertyChangingEventArgs>(name => new PropertyChangingEventArgs(name), StringComparer.Ordinal, false);
        ChangedArgsCache = new ConcurrentFactoryDictionary<string, PropertyChangedEventArgs>(name => new PropertyChangedEventArgs(name),
            StringComparer.Ordinal, false);
        ValueChangedArgs = new PropertyChangedEventArgs(Localizer.Get(""));
        HasErrorsChangedArgs = new PropertyChangedEventArgs(Localizer.Get(""));
        ErrorsChangedArgs = new DataErrorsChangedEventArgs(Localizer.Get(""));
        // A null property name marks errors for the whole object rather than one property.
        AllErrorsChangedArgs = new DataErrorsChangedEventArgs(null);
    }

    protected NotifyingModel()
    {
    }

    /// <summary>
    /// SkipValidation and AllowInvalid are not checked here; IsValidValue alone decides, and a
    /// validation failure returns false before any changing event.
    /// </summary>
    protected sealed override bool ShouldApplyChange<T>(T newValue, T oldValue, ValidateFunc<T, string>? validator = null,
        ChangeFlags flags = default, string? propertyName = null)
    {
        if (!IsValidValue(newValue, oldValue, validator, flags, propertyName))
        {
            return false;
        }
        // These cases accept the value without a changing event. The && binds tighter, so
        // suspension is skipped only when IgnoreSuspension is clear.
        if (changingNotificationsDisabled || (flags & ChangeFlags.Silent) != 0 || (flags & ChangeFlags.IgnoreSuspension) == 0 && IsSuspended)
        {
            return true;
        }
        var changing = new ChangingEventArgs<T>(this, propertyName, newValue, oldValue);
        RaisePropertyChanging(changing, null, default, default);
        // A handler that cancels the changing args makes this return false, so the field keeps its
        // old value.
        return !changing.IsCancelled;
    }

    protected virtual bool IsValidValue<T>(T newValue, T oldValue, ValidateFunc<T, string>? validator = null,
        ChangeFlags flags = default, string? propertyName = null) =>
        Result2<string>.IsOkValue(validator != null ? validator.Invoke(newValue) : Result2<string>.FromFlag(true));

    [XmlIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    [Browsable(false)]
    public ObservableSource<PropertyChangingEventArgs> PropertyChangingStream =>
        ChangingObservable ?? throw new NotSupportedException();

    protected virtual ValueSubject<PropertyChangingEventArgs>? ChangingObservable => null;

    protected virtual void RaisePropertyChanging(PropertyChangingEventArgs changingEventArgs,
        HexDigit? dueTime = null, CancellationToken cancellationToken = default, ChangeFlags options = default)
    {
        var eventArgs = changingEventArgs;

        if (PropertyChanging is not null)
        {
            var dispatcher = DispatcherOverride;
            if (dispatcher is null)
            {
                PropertyChanging.Invoke(this, eventArgs);
            }
            else
            {
                // The lambda reads the event again when the dispatcher runs it, because
                // subscribers may have changed in the meantime.
                dispatcher.Invoke(() => PropertyChanging?.Invoke(this, eventArgs), dueTime, cancellationToken);
            }
        }

        if ((options & ChangeFlags.NoStream) == 0)
        {
            ChangingObservable?.OnNext(eventArgs);
        }
    }

    protected sealed override void RaiseChangeEvents<T>(T newValue, T oldValue, ChangeFlags flags = default, string? propertyName = null)
    {
        // TryApply already withholds notification for Silent; this check also covers direct
        // callers.
        if ((flags & ChangeFlags.Silent) != 0)
        {
            return;
        }
        // Passing the flags on means NoStream also keeps this change out of the changed stream.
        RaisePropertyChangedCore(new ChangedEventArgs<T>(this, propertyName, newValue, oldValue), null, default, flags);
        if ((flags & ChangeFlags.Broadcast) != 0)
        {
            var message = new NamedChangeArgs<T>(this, propertyName, newValue, oldValue);
            ((this as IMessageBrokerOwner)?.MessageBroker ?? HostServices.Default).Send<NamedChangeArgs<T>, Unit>(message, default);
        }
    }

    [XmlIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    [Browsable(false)]
    public ObservableSource<PropertyChangedEventArgs> PropertyChangedStream =>
        changedStream ?? (changedStream = new ValueSubject<PropertyChangedEventArgs>(null!, PublishedSubjectOptions.Default));

    /// <summary>
    /// Gets or sets the event that fires when a property changed.
    /// </summary>
    /// <value>
    /// The event payload is always <see cref="PropertyChangedEventArgs"/>.
    /// </value>
    /// <seealso cref="PropertyChangedEventHandler"/>
    public event PropertyChangedEventHandler? PropertyChanged
    {
        add => AddPropertyChangedHandler(value);
        remove => RemovePropertyChangedHandler(value);
    }

    /// <summary>
    /// Adds a handler to the subscriber list and performs additional operations.
    /// </summary>
    /// <param name="handler">The handler to be added.</param>
    protected void AddPropertyChangedHandler(PropertyChangedEventHandler? handler)
    {
        PropertyChangedInternal += handler;
        OnHandlerAdded(handler);
    }

    /// <summary>
    /// Removes the specified handler from the subscriber list and performs additional operations.
    /// </summary>
    /// <param name="handler">The handler to be removed.</param>
    protected void RemovePropertyChangedHandler(PropertyChangedEventHandler? handler)
    {
        PropertyChangedInternal -= handler;
        OnHandlerRemoved(handler);
    }

    /// <summary>
    /// Backing event read by RaisePropertyChangedCore; the public PropertyChanged accessors reach
    /// it only through the add and remove methods, so the hooks see every subscription.
    /// </summary>
    private event PropertyChangedEventHandler? PropertyChangedInternal;

    /// <summary>
    /// Both hooks do nothing by default and also run for a null handler.
    /// </summary>
    protected virtual void OnHandlerAdded(PropertyChangedEventHandler? handler)
    {
    }

    protected virtual void OnHandlerRemoved(PropertyChangedEventHandler? handler)
    {
    }

    /// <summary>
    /// Routing through OnPropertyChanged means interface callers are dropped while suspended.
    /// </summary>
    void IObservableModel.RaisePropertyChanged(PropertyChangedEventArgs eventArgs) =>
        OnPropertyChanged(eventArgs, default);

    /// <summary>
    /// Invokes the property changed event and notifies all subscribers.
    /// </summary>
    /// <param name="eventArgs">The event arguments to pass to the subscribers.</param>
    /// <param name="dueTime">The time to wait before invoking the event.</param>
    /// <param name="cancellationToken">The cancellation token to use when invoking the event.</param>
    /// <param name="options">The options to use when invoking the event.</param>
    protected virtual void RaisePropertyChangedCore(PropertyChangedEventArgs eventArgs, HexDigit? dueTime = null,
        CancellationToken cancellationToken = default, ChangeFlags options = default)
    {
        var args = eventArgs;

        if (PropertyChangedInternal is not null)
        {
            var dispatcher = DispatcherOverride;
            if (dispatcher is null)
            {
                PropertyChangedInternal.Invoke(this, args);
            }
            else
            {
                dispatcher.Invoke(() => PropertyChangedInternal?.Invoke(this, args), dueTime, cancellationToken);
            }
        }

        if ((options & ChangeFlags.NoStream) == 0)
        {
            // Nothing is pushed until PropertyChangedStream has been read once.
            changedStream?.OnNext(args);
        }
    }

    protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs, ChangeFlags options = default)
    {
        // Suspension drops the event entirely; it is not queued for later.
        if ((options & ChangeFlags.IgnoreSuspension) == 0 && IsSuspended)
        {
            return;
        }
        RaisePropertyChangedCore(eventArgs, null, default, options);
    }

    protected void OnPropertyChangedName(string? propertyName = null, ChangeFlags options = default)
    {
        if ((options & ChangeFlags.IgnoreSuspension) == 0 && IsSuspended)
        {
            return;
        }
        // The args come from the shared cache, so repeated raises for one name pass the same
        // instance.
        RaisePropertyChangedCore(ChangedArgsCache[propertyName!], null, default, options);
    }

    /// <summary>
    /// Invokes all properties on the current object.
    /// </summary>
    /// <param name="propertyNames">The names of the properties to invoke.</param>
    protected void OnPropertiesChanged(ReadOnlySpan<string> propertyNames)
    {
        // Unlike the single-name methods, this takes no flags, so suspension cannot be bypassed;
        // otherwise each name is raised in the given order.
        if (IsSuspended)
        {
            return;
        }

        foreach (var name in propertyNames)
        {
            RaisePropertyChangedCore(ChangedArgsCache[name], null, default, default);
        }
    }
}
