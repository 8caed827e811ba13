/*
 * Defines an exception tagged with a FailureKind value, passing all arguments to EnumValueHolder,
 * plus a static helper that always throws it.
 */
using System;

#pragma warning disable CA1825

public class PluginException(PluginException.FailureKind resource, object? someObj = null, string? message = null, Exception? innerException = null)
    : EnumValueHolder<PluginException.FailureKind>(resource, someObj, message, innerException)
{
    public static void Throw(FailureKind resource, object? someObj = null, string? message = null, Exception? innerException = null) =>
        throw new PluginException(resource, someObj, message, innerException);

    public enum FailureKind
    {
        /// <summary>
        /// Zero is the enum's default value.
        /// </summary>
        None = 0,
    }
}
