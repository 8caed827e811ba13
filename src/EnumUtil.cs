using System;
using System.Numerics;
using System.Runtime.CompilerServices;

/// <summary>
/// Enum helpers (src/ChangeTrackingBase.cs).
/// </summary>
public static class EnumUtil
{
    public static bool AreEqual<T>(T left, T right) where T : struct, Enum => EqualityComparer<T>.Default.Equals(left, right);
}
