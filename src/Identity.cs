/*
 * Returns the argument unchanged; message and paramName are accepted but never read.
 */
using System;

public static class Identity
{
    public static T Identity2<T>(T value, string message = null, string paramName = null)
    {
        return value;
    }

    public static ReadOnlySpan<char> IdentitySpan(ReadOnlySpan<char> value, string message = null, string paramName = null)
    {
        return value;
    }
}
