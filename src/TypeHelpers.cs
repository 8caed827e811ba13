/*
 * Small Type predicates: detecting a nullable value type through its generic definition, checking
 * for a public parameterless constructor, and a null-tolerant assignability test.
 */
using System.Runtime.CompilerServices;

public static class TypeHelpers
{
	/// <summary>
	/// For example, typeof(int?) gives true, while typeof(List&lt;int&gt;) fails the value-type
	/// test.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsNullable(Type type)
		=> type.IsValueType && IsConstructedOf(type, typeof(Nullable<>));

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsConstructedOf(Type type, Type genericDefinition)
		=> type.IsConstructedGenericType && type.GetGenericTypeDefinition() == genericDefinition;

	public static bool IsConstructible(Type type)
		=> type is { IsAbstract: false, IsInterface: false } && type.GetConstructor(Type.EmptyTypes) != null;

	/// <summary>
	/// If either argument is null, the result is false.
	/// </summary>
	public static bool IsAssignableTo(Type? type, Type? target)
	{
		if (type is not null)
		{
			if (target is null)
			{
				return false;
			}
			return target.IsAssignableFrom(type);
		}
		return false;
	}
}
