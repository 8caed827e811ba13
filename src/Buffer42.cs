/*
 * Inline array of four T values stored directly in the struct.
 */
#pragma warning disable S907

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
[InlineArray(4)]
internal struct Buffer42<T>
{
    private T val;
}
