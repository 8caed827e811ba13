using System.Numerics;

public static class MathHelper
{
	public static T Min<T>(T left, T right) where T : INumber<T> => T.Min(left, right);
}
