/*
 * Supplies a shared helper, kept out of inlining, that throws NotSupportedException for a buffer,
 * and a helper that raises SwitchExpressionException for an unmatched value.
 */
#pragma warning disable CS0660,CS0661,CS1591
using System;
using System.Runtime.CompilerServices;

#nullable enable annotations

public abstract class NonConvertibleBase :
  DisposableBase
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void ThrowNotSupported(NativeBuffer2? buffer)
    => throw
       new NotSupportedException("ᢋᣋᣲ");
}

internal sealed class SwitchThrower
{
    internal static void Throw(object value)
    => throw new SwitchExpressionException(value);
}
