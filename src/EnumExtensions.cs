/*
 * Looks up display, prompt and resource metadata for an enum value in EnumUtil.Cache tables keyed
 * by that value. Each getter returns one field of the cached info. When the lookup yields null, it
 * returns the supplied fallback or the value's ToString instead.
 */
using System;
using System.Reflection;

public static class EnumExtensions
{
	public static bool TryGetAttribute<T>(MemberInfo member, out T? attribute, bool inherit = false) where T : Attribute
	{
		// With inherit true, attributes declared on base members are searched as well.
		attribute = member.GetCustomAttribute<T>(inherit);
		return attribute is not null;
	}

	public static EnumDisplayInfo GetDisplayInfo<T>(T value, string? fallback = null) where T : struct, Enum
	{
		var info = EnumUtil.Cache<T>.Of<EnumDisplayInfo>.Values[value];
		if (info is null)
		{
			// The made-up info uses the fallback or enum name for its first field, empty strings
			// elsewhere and a zero-width space as its character field.
			info = new EnumDisplayInfo(fallback ?? value.ToString(), "", "", '\u200B', "", "", "", default);
		}
		return info;
	}

	public static string? GetShortName<T>(T value, string? fallback = null) where T : struct, Enum
	{
		var info = EnumUtil.Cache<T>.Of<EnumDisplayInfo>.Values[value];
		if (info is null)
		{
			return fallback ?? value.ToString();
		}
		// A cached entry whose ShortName is null yields null here; the fallback applies only when
		// the entry itself is missing.
		return info.ShortName;
	}

	public static string? GetDescription<T>(T value, string? fallback = null) where T : struct, Enum
	{
		var info = EnumUtil.Cache<T>.Of<EnumDisplayInfo>.Values[value];
		if (info is null)
		{
			return fallback ?? value.ToString();
		}
		return info.Description;
	}

	public static string? GetGroupName<T>(T value, string? fallback = null) where T : struct, Enum
	{
		var info = EnumUtil.Cache<T>.Of<EnumDisplayInfo>.Values[value];
		if (info is null)
		{
			return fallback ?? value.ToString();
		}
		return info.GroupName;
	}

	public static string? GetPrompt<T>(T value, string? fallback = null) where T : struct, Enum
	{
		// Prompts and resource keys come from separate caches, so an enum can have display info
		// without prompt info.
		var info = EnumUtil.Cache<T>.Of<EnumPromptInfo>.Values[value];
		if (info is null)
		{
			return fallback ?? value.ToString();
		}
		return info.Prompt;
	}

	public static string? GetResourceKey<T>(T value, string? fallback = null) where T : struct, Enum
	{
		var info = EnumUtil.Cache<T>.Of<EnumResourceInfo>.Values[value];
		if (info is null)
		{
			return fallback ?? value.ToString();
		}
		return info.ResourceKey;
	}
}
