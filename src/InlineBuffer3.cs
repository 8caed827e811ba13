/*
 * Struct that holds four elements of T inline, with no separate array.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
[InlineArray(4)]
internal struct InlineBuffer3<T>
{
    private T _element0;
}
