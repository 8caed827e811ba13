/*
 * Reads feature and limit values through FeatureRef. When a non-default Priority4 is given and the
 * value fails its check, it dispatches to ApplicationBase.Current, and the result may be read back
 * as a DialogOutcome. With a default priority the methods only check and never dispatch. The
 * IRowSource extensions read per-plan rows, with a fallback while the session is deferred, and
 * compare against an expected value according to the source's ValueType.
 */
using System;

public static class TaskRunner
{
    /// <summary>
    /// Dispatches whenever a priority is given, whatever the value. A default priority returns a
    /// wrapper around the default outcome without contacting the application.
    /// </summary>
    public static TaggedValue2<object> Request(ValueEntryBase entry, Priority4 priority = default, CardData card = default)
    {
        if (priority != default)
        {
            return ApplicationBase.Current.DispatchRaw(entry, priority, card);
        }
        return TaggedValue2<object>.FromKind(default(DialogOutcome));
    }

    /// <summary>
    /// Always uses Notify priority, so a false value triggers a dispatch and returns its outcome. A
    /// true value returns the default outcome.
    /// </summary>
    public static DialogOutcome Run(EditionValue<bool> value, CardData card = default)
    {
        DialogOutcome outcome;
        RunCore(value, out outcome, Priority4.Notify, card, null);
        return outcome;
    }

    /// <summary>
    /// The outcome is thrown away; callers only get the FeatureRef.
    /// </summary>
    public static FeatureRef<bool> RunAsync(EditionValue<bool> value, Priority4 priority = default, CardData card = default, Action onDenied = null)
    {
        DialogOutcome outcome;
        return RunCore(value, out outcome, priority, card, onDenied);
    }

    public static FeatureRef<bool> RunCore(EditionValue<bool> value, out DialogOutcome outcome, Priority4 priority = default, CardData card = default, Action onDenied = null)
    {
        FeatureRef<bool> feature = new FeatureRef<bool>(value, null);
        outcome = default(DialogOutcome);
        // onDenied runs before any dispatch whenever the value reads false, even when the priority
        // is default.
        if (onDenied != null && !FeatureRef<bool>.ToValue(feature))
        {
            onDenied();
        }
        if (priority != default && !FeatureRef<bool>.ToValue(feature))
        {
            outcome = TaggedValue2<object>.GetKind(ApplicationBase.Current.DispatchBool(feature, priority, card));
        }
        return feature;
    }

    /// <summary>
    /// When a priority is set, false always dispatches and undefined dispatches unless
    /// allowUndefined is true; true never dispatches. The dispatch result is thrown away, and the
    /// value read before it is returned.
    /// </summary>
    public static TriBool Evaluate(LicenseLimit limit, Priority4 priority = default, CardData card = default, bool allowUndefined = false)
    {
        FeatureRef<TriBool> feature = new FeatureRef<TriBool>(limit, null);
        TriBool value = feature.Value;
        if (priority != default)
        {
            if (value.IsFalse || value.IsUndefined && !allowUndefined)
            {
                TaggedValue2<object>.GetKind(ApplicationBase.Current.DispatchRaw(limit, priority, card));
            }
        }
        return value;
    }

    public static FeatureRef<T> Wrap<T>(this IRowSource<T> source, object context = null)
    {
        return new FeatureRef<T>(source, context);
    }

    public static T ResolveValue<T>(this IRowSource<T> source, object context = null)
    {
        return new FeatureRef<T>(source, context).Value;
    }

    public static T Read<T>(this IRowSource<T> source)
    {
        return new FeatureRef<T>(source, null).Value;
    }

    public static T GetOrFallback<T>(this IRowSource<T> source, MaybeValue<T> fallback = default)
    {
        // A deferred session uses the fallback when it has a value, and the default-plan row
        // otherwise. In all other cases the row for the connection's plan is used, or the default
        // plan when there is no session or connection.
        ClientSession session = ClientSession.Instance;
        if (session?.IsDeferred ?? false)
        {
            if (!fallback.HasValue)
            {
                return source[default(Stage4)].Value;
            }
            return fallback.Value;
        }
        Stage4? plan = session?.Connection?.Plan;
        return source[plan.GetValueOrDefault()].Value;
    }

    public static bool Matches<T>(this IRowSource<T> source, T expected, Priority4 priority = default, CardData card = default, object context = null, bool useCurrent = true) where T : IEquatable<T>, IComparable<T>
    {
        FeatureRef<T> feature;
        DialogOutcome outcome;
        return TryMatchCore(source, expected, out feature, out outcome, priority, card, context, useCurrent);
    }

    public static bool TryMatch<T>(this IRowSource<T> source, T expected, out FeatureRef<T> feature, Priority4 priority = default, CardData card = default, object context = null, bool useCurrent = true) where T : IEquatable<T>, IComparable<T>
    {
        DialogOutcome outcome;
        return TryMatchCore(source, expected, out feature, out outcome, priority, card, context, useCurrent);
    }

    public static bool TryMatchCore<T>(this IRowSource<T> source, T expected, out FeatureRef<T> feature, out DialogOutcome outcome, Priority4 priority = default, CardData card = default, object context = null, bool useCurrent = true) where T : IEquatable<T>, IComparable<T>
    {
        feature = new FeatureRef<T>(source, context);
        // When useCurrent is false, the comparison uses the feature's DefaultValue instead of its
        // current value.
        T actual = useCurrent ? feature.Value : feature.DefaultValue;
        bool matched;
        switch (((IValueEntry)source).ValueType)
        {
            // Minimum matches when expected is at least actual, and Maximum when expected is at
            // most actual. With actual 5 under Minimum, expected 5 or 7 matches and 3 does not.
            // Any other ValueType needs equality.
            case Tier2.Minimum:
                matched = expected.CompareTo(actual) >= 0;
                break;
            case Tier2.Maximum:
                matched = expected.CompareTo(actual) <= 0;
                break;
            default:
                matched = expected.Equals(actual);
                break;
        }
        outcome = default(DialogOutcome);
        // Only a failed match with a non-default priority dispatches. The cast needs source to be
        // a ValueEntryBase, just as the switch above needs it to implement IValueEntry; otherwise
        // an InvalidCastException is thrown.
        if (!matched && priority != default)
        {
            outcome = TaggedValue2<object>.GetKind(ApplicationBase.Current.DispatchRaw((ValueEntryBase)(object)source, priority, card));
        }
        return matched;
    }
}
