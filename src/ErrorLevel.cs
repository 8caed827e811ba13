/*
 * Error, Warning and Timeout take 0, 1 and 2, and ReloadOnChange and Required repeat 1 and 2.
 */
#pragma warning disable 1591

#nullable enable

using System.Diagnostics.CodeAnalysis;

public enum ErrorLevel
{
    Error,

    Warning,

    Timeout,

    ReloadOnChange = 1,

    Required = 2,
}
