/// <summary>
/// An inline array of two contiguous T values, where _element is the first slot.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
[System.Runtime.CompilerServices.InlineArrayAttribute(2)]
internal struct InlineBuffer<T> {
    private T _element;
}
