/// <summary>Win32 window messages.</summary>
public enum WindowMessage
{
    WM_NCLBUTTONDOWN = 0x00A1,
    KeyDown = 0x0100,
    KeyUp = 0x0101,
    MouseWheel = 0x020A,
}
