/*
 * Reads fields packed into a 64-bit FeatureFlags value by shifting and masking. Bits 16–23 give a
 * component count, bits 8–15 give a Priority, and the upper 32 bits feed the Stage2 format lookup.
 * GetChannelLayout builds on the component count, and GetComponentMasks maps each supported Stage2
 * to a fixed triple of FeatureFlags values. ReinterpretAs views a Vector3 in place as a
 * three-component type.
 */
using System.Runtime.CompilerServices;

public static class PackedFormat
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static global::System.Int32 GetComponentCount(FeatureFlags flags, Stage2? stage = default) => flags == (FeatureFlags)0x1_8000_0000_0132 ? stage == Stage2.Chromacity_15 ? 3 : 2 : (int)((ulong)flags >> 16 & 0xFF);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Stage2 GetFormat(FeatureFlags flags) => (Stage2)EnumHelpers.GetBitIndex<Capabilities>((Capabilities)(int)((ulong)flags >> 32));
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static (FeatureFlags First, FeatureFlags Second, FeatureFlags Third) GetComponentMasks(Stage2 stage) => stage switch
    {
        Stage2.Luminance_5 => ((FeatureFlags)0x1_0001_0001, (FeatureFlags)0x1_0002_0002, (FeatureFlags)0x1_0003_0003),
        Stage2.Luminance_6 => ((FeatureFlags)0x2_0001_0004, (FeatureFlags)0x2_0002_0005, (FeatureFlags)0x2_0003_0006),
        Stage2.Chromacity_0 => ((FeatureFlags)0x3C_0001_0311, (FeatureFlags)0x4_0002_0212, (FeatureFlags)0x4_0003_0115),
        Stage2.Chromacity_2 => ((FeatureFlags)0x3C_0001_0311, (FeatureFlags)0x10_0002_0213, (FeatureFlags)0x10_0003_0116),
        Stage2.Chromacity_1 => ((FeatureFlags)0x3C_0001_0311, (FeatureFlags)0x8_0002_0214, (FeatureFlags)0x8_0003_0117),
        Stage2.Chromacity_3 => ((FeatureFlags)0x3C_0001_0311, (FeatureFlags)0x20_0002_0018, (FeatureFlags)0x20_0003_0019),
        Stage2.Chromacity_11 => ((FeatureFlags)0x7800_0001_0141, (FeatureFlags)0x800_0002_0042, (FeatureFlags)0x800_0003_0043),
        Stage2.Chromacity_4 => ((FeatureFlags)0x3C0_0001_0121, (FeatureFlags)0x40_0002_0022, (FeatureFlags)0x40_0003_0023),
        Stage2.Chromacity_5 => ((FeatureFlags)0x3C0_0001_0121, (FeatureFlags)0x80_0002_0224, (FeatureFlags)0x80_0003_0325),
        Stage2.Chromacity_16 => ((FeatureFlags)0x1_0000_0001_0031, (FeatureFlags)0x1_8000_0000_0132, (FeatureFlags)0x1_0000_0003_0033),
        Stage2.Chromacity_10 => ((FeatureFlags)0x400_0001_0036, (FeatureFlags)0x400_0002_0037, (FeatureFlags)0x400_0003_0038),
        Stage2.Chromacity_14 => ((FeatureFlags)0x7800_0001_0141, (FeatureFlags)0x4000_0002_0044, (FeatureFlags)0x4000_0003_0045),
        Stage2.Chromacity_13 => ((FeatureFlags)0x7800_0001_0141, (FeatureFlags)0x2000_0002_0046, (FeatureFlags)0x2000_0003_0047),
        Stage2.Chromacity_12 => ((FeatureFlags)0x7800_0001_0141, (FeatureFlags)0x1000_0002_0048, (FeatureFlags)0x1000_0003_0049),
        Stage2.Chromacity_15 => ((FeatureFlags)0x8000_0001_0034, (FeatureFlags)0x8000_0002_0035, (FeatureFlags)0x1_8000_0000_0132),
        Stage2.Chromacity_8 => ((FeatureFlags)0x3C0_0001_0121, (FeatureFlags)0x100_0002_0026, (FeatureFlags)0x100_0003_0027),
        Stage2.Chromacity_9 => ((FeatureFlags)0x3C0_0001_0121, (FeatureFlags)0x200_0002_0228, (FeatureFlags)0x200_0003_0329),
        _ => throw new global::System.InvalidOperationException()
        ,
    };

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Mode2 GetChannelLayout(FeatureFlags flags, Stage2? stage = default)
    {
        // A count of 3 gives layout 2, the highest value accepted; a count of 4 gives 3 and fails
        // the check below.
        var layout = GetComponentCount(flags, stage) - 1;
        // The error is prepared on every call, before the check, and passed by reference.
        var error = ExceptionProvider.FromFactory(ExceptionProvider.ArgumentOutOfRangeFactory);
        ThrowHelper.ThrowIfTrue(layout > 2, ref error, "c");
        return (Mode2)layout;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Priority GetFlags(FeatureFlags flags) => (Priority)(byte)((ulong)flags >> 8 & 0xFF);


    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static global::System.Boolean HasFlag(Capabilities capabilities, Stage2 stage) => ((global::System.Int32)capabilities & 1L << (global::System.Int32)stage) != 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ref T ReinterpretAs<T>(ref global::System.Numerics.Vector3 vector) where T : unmanaged, IVector3Factory<T> => ref Unsafe.As<global::System.Numerics.Vector3, T>(ref vector);
}
