public partial struct NativeStatBlock
{
    /// <summary>
    /// Zeroes every counter and stores the struct's own byte size in length, which needs sizeof and
    /// therefore an unsafe context.
    /// </summary>
    public unsafe NativeStatBlock()
    {
        memoryLoad = 0;
        totalPhysical = 0;
        availablePhysical = 0;
        totalPageFile = 0;
        availablePageFile = 0;
        totalVirtual = 0;
        availableVirtual = 0;
        availableExtendedVirtual = 0;
        length = (uint)sizeof(NativeStatBlock);
    }

    /// <summary>
    /// Copies total and available physical, then virtual, then page file sizes, an order unlike the
    /// fields; memoryLoad and availableExtendedVirtual are not copied.
    /// </summary>
    public static MetricSet ToInfo(NativeStatBlock block)
    {
        var info = default(MetricSet);
        info.Primary = ByteSize.FromULong(block.totalPhysical);
        info.Secondary = ByteSize.FromULong(block.availablePhysical);
        info.Tertiary = ByteSize.FromULong(block.totalVirtual);
        info.Quaternary = ByteSize.FromULong(block.availableVirtual);
        info.Quinary = ByteSize.FromULong(block.totalPageFile);
        info.Senary = ByteSize.FromULong(block.availablePageFile);
        return info;
    }
}
