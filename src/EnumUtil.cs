using System;

public static class EnumUtil
{
	/// <summary>Whether <paramref name="value"/> has all the bits of <paramref name="flags"/>.</summary>
	public static bool HasFlag<T>(T value, T flags) where T : struct, Enum => EnumHelpers.HasFlags(value, flags);

	/// <summary>Whether <paramref name="value"/> has any bit of <paramref name="flags"/>.</summary>
	public static bool HasAnyFlag<T>(T value, T flags) where T : struct, Enum => EnumHelpers.HasAnyFlag(value, flags);
}
