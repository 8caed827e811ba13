/*
 * Keeps one shared static instance per element type of common lambdas, covering constant
 * predicates, identity, null checks, a no-op action and a null-tolerant ToString. Callers can pass
 * these instead of allocating a new delegate at each call site.
 */
using System;

public static class CommonDelegates
{
    public static class DelegateCache<T>
    {
        public static readonly Func<T, bool> AlwaysTrue = static _ => true;
        
        public static readonly Func<T, bool> AlwaysFalse = static _ => false;
        
        public static readonly Predicate<T?> AlwaysTruePredicate = static _ => true;
        
        public static readonly Predicate<T?> AlwaysFalsePredicate = static _ => false;

        public static readonly Func<T?, T?> Identity = static value => value;
        
        public static readonly Converter<T?, T?> IdentityConverter = static value => value;

        public static readonly Func<T, bool> IsNull = static value => value is null;
        
        public static readonly Func<T, bool> IsNotNull = static value => value is not null;

        public static readonly Action<T?> NoOp = static _ => { };
        
        /// <summary>
        /// A null value, or a ToString that returns null, yields an empty string.
        /// </summary>
        public static readonly Func<T?, string> ToStringOrEmpty = static value => value?.ToString() ?? string.Empty;
    }
}
