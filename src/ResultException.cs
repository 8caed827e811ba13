/*
 * An exception tagged with a Primary or Secondary result kind, which passes kind, value, message
 * and inner exception to EnumValueHolder.
 */
using System;

public class ResultException : EnumValueHolder<ResultException.ResultKind>
{
    public ResultException(ResultKind kind, object? value = null, string? message = null, Exception? inner = null)
        : base(kind, value, message, inner)
    {
    }

    public enum ResultKind
    {
        Primary = 0,
        Secondary = 1
    }
}
