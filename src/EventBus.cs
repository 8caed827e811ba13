/*
 * Routes messages and property changes through a HostServices host. IsRegistered, Dispatch and
 * Publish null-check their inputs and forward to the host's Contains, Publish or Send, with
 * Dispatch going straight to a MessageRegistry when the host is one. SetIfChangedCore, which
 * SetProperty calls with a Unit argument, has the owning ObservableModel store a changed value and
 * then sends a SourcedChangeArgs with the old and new values.
 */
using System.Collections.Generic;

public static class EventBus
{
    public static bool IsRegistered<T>(HostServices context, object target) where T : class
    {
        ThrowHelper.ThrowIfAnyNull(context, target, null);
        return context.Contains<T, Unit>(target, default);
    }

    public static void Dispatch<T, TArg>(HostServices context, IReceiver<T> receiver, TArg argument) where T : class
    {
        ThrowHelper.ThrowIfAnyNull(context, receiver, null);
        var provider = default(ExceptionProvider);
        ThrowHelper.ThrowIfNullArgument(argument, ref provider, Decoder2.Decode(""));
        if (context is MessageRegistry registry)
        {
            registry.Dispatch<T, TArg>(receiver, argument);
            return;
        }

        // Other hosts get a static lambda, so no closure is allocated; it calls Handle on the
        // receiver with the argument.
        context.Publish<IReceiver<T>, T, TArg>(receiver, argument, static (handler, value) => handler.Handle(value));
    }

    public static T Publish<T>(HostServices context, T value) where T : class
    {
        ThrowHelper.ThrowIfAnyNull(context, value, null);
        return context.Send<T, Unit>(value, default);
    }

    public static bool SetProperty<TOwner, TValue>(TOwner owner, ref TValue field, TValue value, ValidateFunc<TValue, string>? validator = null, IEqualityComparer<TValue>? comparer = null,
                                                    ChangeFlags flags = default, string? propertyName = null, MaybeValue<HostServices> context = default) where TOwner : ObservableModel =>
        SetIfChangedCore<TOwner, TValue, Unit>(owner, ref field, value, default, validator, comparer, flags, propertyName, context);

    public static bool SetIfChangedCore<TOwner, TValue, TArg>(TOwner owner, ref TValue field, TValue value, TArg argument, ValidateFunc<TValue, string>? validator = null,
                                                              IEqualityComparer<TValue>? comparer = null, ChangeFlags flags = default, string? propertyName = null,
                                                              MaybeValue<HostServices> context = default) where TOwner : ObservableModel
    {
        // Captured before TrySet writes the field so the message can carry the old value.
        var previous = field;
        var changed = TrySet(owner, ref field, value, comparer, out var notify, validator, flags, propertyName);
        // Parses as !changed || (!notify && NotifyAlways unset): NotifyAlways sends a message even
        // when the owner reports no notification, but never when nothing changed.
        if (!changed || !notify && (flags & ChangeFlags.NotifyAlways) == 0) return changed;

        // An empty context sends nothing; a context holding null falls back to
        // HostServices.Default.
        if (!context.TryGet(out var target)) return changed;
        var args = new SourcedChangeArgs<TValue, TOwner>(owner, propertyName, value, previous);
        (target ?? HostServices.Default).Send<SourcedChangeArgs<TValue, TOwner>, TArg>(args, argument);

        return changed;
    }

    static bool TrySet<TOwner, TValue>(TOwner owner, ref TValue field, TValue value, IEqualityComparer<TValue>? comparer, out bool notify,
                                       ValidateFunc<TValue, string>? validator = null, ChangeFlags flags = default, string? propertyName = null) where TOwner : ObservableModel
    {
        // Example: field 5, value 5 and no flags give changed false, so SetValueCore is skipped
        // and notify stays false; SkipEqualityCheck forces the call.
        var changed = (flags & ChangeFlags.SkipEqualityCheck) != 0 || !(comparer ?? EqualityComparer<TValue>.Default).Equals(field, value);
        notify = changed;
        return changed && owner.SetValueCore<TValue>(ref field, value, validator, flags, propertyName, out notify);
    }
}
