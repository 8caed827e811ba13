/*
 * A ResultException of kind Secondary in both constructors, which also carries a delay.
 */
using System;

// ReSharper disable once CheckNamespace

public class DelayException : ResultException
{
    private readonly TimeSpan _delay;

    /// <summary>
    /// Delay keeps its default of TimeSpan.Zero, and value, message and inner exception stay null.
    /// </summary>
    public DelayException()
        : base(ResultKind.Secondary, null, null, null)
    {
    }

    public DelayException(TimeSpan delay, object? value = null, string? message = null, Exception? inner = null)
        : base(ResultKind.Secondary, value, message, inner)
    {
        Delay = delay;
    }

    public TimeSpan Delay
    {
        get => _delay;
        init => _delay = value;
    }
}
