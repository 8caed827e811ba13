using System.Runtime.InteropServices;

public static partial class ConsoleInterop
{
	[LibraryImport("kernel32.dll", EntryPoint = "GlobalMemoryStatusEx", SetLastError = true)]
	[return: MarshalAs(UnmanagedType.Bool)]
	private static partial bool GlobalMemoryStatusEx(ref NativeMetrics metrics);

	/// <summary>Fills in the machine's memory figures; false when they can't be read (or not on Windows).</summary>
	public static bool TryQueryMetrics(ref NativeMetrics metrics)
	{
		if (!OperatingSystem.IsWindows())
			return false;
		metrics.Length = (uint)Marshal.SizeOf<NativeMetrics>();
		return GlobalMemoryStatusEx(ref metrics);
	}
}
