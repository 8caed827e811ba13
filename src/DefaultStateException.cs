/*
 * A StateException fixed to Reason1 that passes value, message and inner exception through.
 */
using System;

// ReSharper disable once CheckNamespace

public class DefaultStateException : StateException
{
    public DefaultStateException(object? value = null, string? message = null, Exception? inner = null)
        : base(StateReason.Reason1, value, message, inner)
    {
    }
}
