/*
 * A WrappedException that carries an object value; its nested ObjectKind enum tags derived
 * exceptions.
 */
using System;

public class ObjectException : WrappedException, IValueHolder<object>
{
    public ObjectException(object? value, string? message = null, Exception? inner = null)
        : base(value, message, inner)
    {
    }

    public enum ObjectKind
    {
        Primary = 0,
        Secondary = 1
    }
}
