using System.Reflection;

/// <summary>
/// 为在整个应用程序中更安全地使用类型分析提供健壮的类型反射助手。
/// </summary>
public static class PropertyReflection
{
	/// <summary>
	/// A null type gives an empty sequence. Public properties are always included. NonPublic is
	/// added when includeNonPublic is true, and DeclaredOnly when includeInherited is false. Static
	/// properties are never returned.
	/// </summary>
	public static IEnumerable<PropertyInfo> GetFilteredProperties(Type? type, bool includeInherited = true, bool includeNonPublic = true, Func<PropertyInfo, bool>? predicate = null)
	{
		if (type is null)
		{
			return Array.Empty<PropertyInfo>();
		}

		IEnumerable<PropertyInfo> properties = type.GetProperties(
			BindingFlags.Instance | BindingFlags.Public
			| (includeInherited ? BindingFlags.Default : BindingFlags.DeclaredOnly)
			| (includeNonPublic ? BindingFlags.NonPublic : BindingFlags.Default));
		if (predicate is not null)
		{
			properties = properties.Where(predicate);
		}
		return properties;
	}

	/// <summary>
	/// With includeInherited false, a property passes only when it is declared on type itself.
	/// </summary>
	public static IEnumerable<PropertyInfo> GetPropertiesWithAttribute<TAttribute>(Type type, bool includeInherited = true,
		BindingFlags flags = BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public)
		where TAttribute : Attribute
	{
		var attributeType = typeof(TAttribute);
		return type.GetProperties(flags)
			.Where(property => Attribute.IsDefined(property, attributeType) && (property.DeclaringType == type || includeInherited));
	}

	public static IEnumerable<(PropertyInfo, TAttribute?)> GetPropertyAttributeValues<TAttribute>(Type type, bool includeInherited = true,
		BindingFlags flags = BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public)
		where TAttribute : Attribute
		=> GetPropertiesWithAttribute<TAttribute>(type, includeInherited, flags)
			.Select(property => (property, property.GetCustomAttribute<TAttribute>()));

	/// <summary>
	/// Any exception thrown by the getter is swallowed, and value stays null.
	/// </summary>
	public static bool TryGetPropertyValue(PropertyInfo? property, object? instance, out object? value)
	{
		value = null;
		if (property is null || instance is null)
		{
			return false;
		}
		try
		{
			value = property.GetValue(instance);
			return true;
		}
		catch { }

		return false;
	}

	/// <summary>
	/// 将<paramref name="values"/>的值设置给对应的属性
	/// <para>
	/// 为空的属性时忽略.
	/// </para>
	/// </summary>
	/// <returns>目标和<paramref name="values"/>都不为空时返回真，否则假</returns >
	public static bool TrySetPropertyValues(object? c,
		IReadOnlyDictionary<PropertyInfo, object?>? values, bool e = false)
	{

		// A null target or an empty or null dictionary returns false without setting anything.
		if (c is null)
		{
			return false;
		}
		if (values is null || values.Count <= 0)
		{
			return false;
		}

		// When e is true, the first failing setter throws and earlier assignments remain. When e
		// is false, each failure is ignored and the method still returns true.
		if (e)
		{
			foreach (var (propertyInfo, value) in values)
			{
				propertyInfo?.SetValue(c, value);
			}
		}
		else
		{
			foreach (var (propertyInfo, value) in values)
			{
				try
				{
					propertyInfo?.SetValue(c, value);
				}
				catch { }

			}
		}
		return true;
	}
}
