/*
 * Inline array of three T values stored directly in the struct.
 */
#pragma warning disable S907

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
[InlineArray(3)]
internal struct Buffer3<T>
{
    private T val;
}
