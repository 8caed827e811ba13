/*
 * Stages numbered implicitly in declaration order, from None at 0 to Finished at 4.
 */
#pragma warning disable 1591

#nullable enable

using System.Collections.Immutable;

public enum Stage3
{
    None,

    Links,

    Audio,

    Visual,

    Finished,
}
