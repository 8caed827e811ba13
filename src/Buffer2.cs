/*
 * Inline array of two T values stored directly in the struct.
 */
#pragma warning disable S907

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
[InlineArray(2)]
internal struct Buffer2<T>
{
    private T val;
}
