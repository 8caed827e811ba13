using System.Numerics;

/// <summary>
/// Low-level numeric helpers.
/// </summary>
public static class PlatformHelpers {
	/// <summary>True when exactly one bit of <paramref name="value"/> is set.</summary>
	public static bool FastIsPowerOfTwo(ulong value) => BitOperations.IsPow2(value);
}
