/*
 * Inline array of seven T values stored directly in the struct.
 */
#pragma warning disable S907

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
[InlineArray(7)]
internal struct Buffer7<T>
{
    private T val;
}
