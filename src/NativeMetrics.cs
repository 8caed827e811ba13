using System.Runtime.InteropServices;

/// <summary>
/// The memory figures of the machine, as GlobalMemoryStatusEx fills them in (MEMORYSTATUSEX).
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct NativeMetrics
{
	public uint Length;
	public uint MemoryLoad;
	public ulong TotalPhysical;
	public ulong AvailablePhysical;
	public ulong TotalPageFile;
	public ulong AvailablePageFile;
	public ulong TotalVirtual;
	public ulong AvailableVirtual;
	public ulong AvailableExtendedVirtual;

	public static MetricSet ToMetricSet(NativeMetrics metrics) => new MetricSet
	{
		Primary = (ByteSize)metrics.TotalPhysical,
		Secondary = (ByteSize)metrics.AvailablePhysical,
		Tertiary = (ByteSize)metrics.TotalPageFile,
		Quaternary = (ByteSize)metrics.AvailablePageFile,
		Quinary = (ByteSize)metrics.TotalVirtual,
		Senary = (ByteSize)metrics.AvailableVirtual,
	};
}
