/*
 * An exception that stores an extra object value in a private field alongside the usual message
 * and inner exception.
 */
using System;

// ReSharper disable once CheckNamespace

public class WrappedException : Exception, IExceptionTag
{
    private readonly object? _value;

    public WrappedException(object? value = null, string? message = null, Exception? inner = null)
        : base(message, inner)
    {
        _value = value;
    }
}
