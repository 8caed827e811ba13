/// <summary>
/// Wraps the handle of the window associated with a Windows Forms host.
/// </summary>
public class NativeHandle(HostContextWrapper handle) : HostContextWrapper(handle);
