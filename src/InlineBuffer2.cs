/*
 * Holds exactly two T0 values inside the struct, because InlineArray(2) repeats its single field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
[InlineArray(2)]
internal struct InlineBuffer2<T0> {
    private T0 _element;
}
