// The fields of IntPoint (src/IntPoint.cs), laid out as the Win32 POINT.
public partial struct IntPoint
{
    private int x;
    private int y;
}
