using System.Runtime.InteropServices;

/// <summary>Window calls of user32.</summary>
public static class WindowNative
{
    private delegate bool PropEnumProcEx(nint hWnd, nint name, nint data, nint param);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern int EnumPropsEx(nint hWnd, PropEnumProcEx callback, nint param);

    /// <summary>
    /// The position of the window property <paramref name="name"/> among the window's properties (with the value
    /// <paramref name="data"/>, when given), or -1 when the window has no such property.
    /// </summary>
    public static int FindProperty(nint hWnd, string name, nint? data)
    {
        int index = 0, found = -1;
        EnumPropsEx(hWnd, (_, namePtr, value, _) =>
        {
            // a name below 0x10000 is an atom, not a string
            var propertyName = (ulong)namePtr > 0xFFFF ? Marshal.PtrToStringUni(namePtr) : null;
            if (propertyName == name && (data is null || data.Value == value))
            {
                found = index;
                return false;
            }

            index++;
            return true;
        }, 0);
        return found;
    }
}
