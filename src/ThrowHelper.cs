/*
 * Guard and throw helpers. Each check either returns or throws, and it prefers the exception from
 * an ExceptionProvider, falling back to a standard argument exception built from paramName and the
 * provider's Message. The remaining methods throw unconditionally, so callers can use them as
 * one-line throw statements.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// ReSharper disable once CheckNamespace

public static class ThrowHelper
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: MaybeNull]
    public static T Throw<T>(Exception? exception) => throw exception!;
    
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ThrowIfTrue(bool condition, [In] [Optional] ref ExceptionProvider provider,
        string? paramName = null)
    {
        if (condition)
        {
            // Without a provider exception, a null or empty paramName yields a plain Exception,
            // otherwise an ArgumentException.
            throw provider.Instance ?? ExceptionHelper.CreateArgumentException(paramName, provider.Message);
        }
    }

    public static void ThrowIfAnyNull(object? first, object? second, string? message = null)
    {
        if (first is null || second is null)
        {
            throw new NullReferenceException(message);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ThrowIfNullArgument<T>(T? value, [In] [Optional] ref ExceptionProvider provider,
        string? paramName = null)
    {
        if (value is null)
        {
            throw provider.Instance ?? ExceptionHelper.CreateNullException(paramName, provider.Message);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static T ThrowIfBelowMinimum<T>(T value, T minimum, [In] [Optional] ref ExceptionProvider provider, string? paramName = null)
        where T : IComparable<T>
    {
        // A CompareTo result of 0 or more passes, so a value equal to the minimum is accepted;
        // e.g. 5 against minimum 5 returns 5, while 4 throws.
        if (value.CompareTo(minimum) >= 0)
        {
            return value;
        }

        throw provider.Instance ?? new ArgumentOutOfRangeException(paramName, provider.Message);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static T ThrowIfAboveMaximum<T>(T value, T maximum, [In] [Optional] ref ExceptionProvider provider,
        string? paramName = null)
        where T : IComparable<T>
    {
        // A value equal to the maximum still passes; only a positive CompareTo throws.
        if (value.CompareTo(maximum) <= 0)
        {
            return value;
        }
        
        throw provider.Instance ?? new ArgumentOutOfRangeException(paramName, provider.Message);
    }
    
    public static void ThrowOptional<T>(T? primary = null, T? secondary = null, string? message = null, Exception? inner = null)
        where T : class
    {
        // Both values go into the exception, but its base value and kind come from the secondary
        // alone.
        throw new OptionalValueException<T>(MaybeValue<T>.FromValue(primary!), MaybeValue<T>.FromValue(secondary!), message, inner);
    }

    public static void ThrowArgument(string? message = null, 
        string? paramName = null)
    {
        throw new ArgumentException(message, paramName);
    }

    public static void ThrowIndexOutOfRange(string? message = null)
    {
        throw new IndexOutOfRangeException(message);
    }

    public static void ThrowInvalidOperation(string? message = null)
    {
        throw new InvalidOperationException(message);
    }
}
