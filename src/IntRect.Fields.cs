using System.Runtime.InteropServices;

// The fields of IntRect (src/IntRect.cs), laid out as the Win32 RECT.
public partial struct IntRect
{
    private int left;
    private int top;
    private int right;
    private int bottom;
}
