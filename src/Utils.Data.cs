using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Reinterprets a reference to one value as a read-only span of, or an element reference into,
/// another type, with no bounds or type checks.
/// </summary>
internal sealed class UnsafeHelpers
{
    internal static ReadOnlySpan<TOut> CreateSpan<TIn, TOut>(in TIn tIn, int length)
        => MemoryMarshal.CreateReadOnlySpan(ref Unsafe.As<TIn, TOut>(ref Unsafe.AsRef(in tIn)), length);

    internal static ref TOut GetRefAt<TIn, TOut>(ref TIn tIn, int index)
        => ref Unsafe.Add(ref Unsafe.As<TIn, TOut>(ref tIn), index);
}
