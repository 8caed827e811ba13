/*
 * Builds exceptions from a parameter name, walks an exception's InnerException chain, flattens
 * that chain into one string, and runs a factory with a fallback on failure. FlattenToString takes
 * its order from EnumerateInnerExceptions and each entry's text from ExceptionFormat.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

// ReSharper disable once CheckNamespace

public static class ExceptionHelper
{
    /// <summary>
    /// A null or empty name gives a plain Exception instead of an ArgumentException.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Exception CreateArgumentException(string? paramName, string? message = null) =>
        string.IsNullOrEmpty(paramName) ? new Exception(message) : new ArgumentException(message, paramName);
    
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Exception CreateNullException(string? paramName, string? message = null) =>
        string.IsNullOrEmpty(paramName) ? new NullReferenceException(message) : new ArgumentNullException(paramName, message);
    
    public static IEnumerable<Exception> EnumerateInnerExceptions(Exception? exception)
    {
        // Yields the outer exception first, then each inner one in turn; null input yields
        // nothing.
        for (var current = exception; current != null; current = current.InnerException)
        {
            yield return current;
        }
    }

    public static string FlattenToString(Exception? exception, ExceptionFormat format = default, string? separator = null)
    {
        if (exception is null)
        {
            return string.Empty;
        }

        // An explicit separator overrides the one from the format.
        separator ??= format.Separator;

        // Every entry, the last included, gets a trailing separator, and RemoveTail is given the
        // separator's length to drop the final one; e.g. entries "A" and "B" with "; " build "A;
        // B; " and trim two characters.
        return StringHelpers.RemoveTail(
                EnumerateInnerExceptions(exception)
                    .Aggregate(new StringBuilder(),
                        (builder, current) => builder.Append(format.Format(current)).Append(separator)),
                separator.Length)
            .ToString();
    }
    
    [return: MaybeNull]
    public static T InvokeOrDefault<T>(Func<T>? factory, T fallback = default!)
    {
        if (factory is null)
        {
            return fallback;
        }
        
        // Any exception from the factory is swallowed and the fallback is returned.
        try
        {
            return factory();
        }
        catch
        {
            return fallback;
        }
    }
}
