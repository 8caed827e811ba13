/// <summary>The RDW_* flags of RedrawWindow.</summary>
[Flags]
public enum NativeWindowFlags : uint
{
    Invalidate = 0x0001,
    UpdateNow = 0x0100,
}
