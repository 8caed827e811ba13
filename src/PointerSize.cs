/*
 * Element size from the tag: 16 for MountPoint, 20 for SymbolicLink, else 8.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit)]
public partial struct PointerSize
{
    public int ElementSize => tag switch
    {
        ProjectFileInfo.MountPoint => 16,
        ProjectFileInfo.SymbolicLink => 20,
        _ => 8
    };
}
