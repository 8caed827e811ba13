/*
 * A NotSupportedException carrying an opcode and an optional payload, both stored in private
 * fields set at construction.
 */
using System;

// ReSharper disable once CheckNamespace

public class UnsupportedException : NotSupportedException, IExceptionTag
{
    private readonly Opcode _opcode;
    private readonly object? _payload;

    public UnsupportedException(Opcode opcode, object? payload = null, string? message = null, Exception? inner = null)
        : base(message, inner)
    {
        _opcode = opcode;
        // Payload is set through its init accessor, which writes the private field.
        Payload = payload;
    }
    
    public object? Payload
    {
        init => _payload = value;
    }
}
