/*
 * An InvalidOperationException that also records a numbered reason and an optional related value.
 */
using System;

// ReSharper disable once CheckNamespace

public class StateException : InvalidOperationException, IExceptionTag
{
    public enum StateReason
    {
        Reason0 = 0,
        Reason1 = 1,
        Reason2 = 2,
        Reason3 = 3,
        Reason4 = 4,
        Reason5 = 5,
        Reason6 = 6,
        Reason7 = 7,
        Reason8 = 8,
        Reason9 = 9,
        Reason10 = 10
    }

    private readonly StateReason _reason;
    private readonly object? _value;

    /// <summary>
    /// Message and inner exception go to InvalidOperationException, while reason and value stay in
    /// private fields with no accessor.
    /// </summary>
    public StateException(StateReason reason, object? value = null, string? message = null, Exception? inner = null)
        : base(message, inner)
    {
        _reason = reason;
        _value = value;
    }
}
