using System.Runtime.InteropServices;

// The field of PointerSize (src/PointerSize.cs): the reparse tag at the head of a reparse data buffer.
public partial struct PointerSize
{
    [FieldOffset(0)]
    private ProjectFileInfo tag;
}
