using System.Runtime.CompilerServices;

// A copy of the two members of src/CoreHelpers.cs the controls use, until that file is built; drop it then.
public static class CoreHelpers
{
	public static RefPair2<T> CreateRefPair<T>(T originalValue, ref T field, T newValue)
		=> new RefPair2<T>(ref field, originalValue, newValue);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static T AssignOut<T>(this T value, out T result) where T : allows ref struct
	{
		result = value;
		return result;
	}
}
