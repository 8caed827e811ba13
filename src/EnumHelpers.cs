using System.Runtime.CompilerServices;

// The enum helpers the models use (src/FileHelper.cs ObservableModel.SetEnumField, src/Line.cs); the rest of
// EnumHelpers is in src/GlobalExtensions.cs.
public static partial class EnumHelpers
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool AreEqual<T0>(T0 left, T0 right) where T0 : struct, Enum => EqualityComparer<T0>.Default.Equals(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool HasFlags<T0>(T0 value, T0 flags) where T0 : struct, Enum => value.HasFlag(flags);
}
