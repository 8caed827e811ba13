/*
 * Holds two assignable string-to-string delegates, which stay null and throw when invoked until
 * something assigns them.
 */
using System;

public static class StringTransforms
{
    public static Func<string, string> Upper;
    public static Func<string, string> Lower;
}
