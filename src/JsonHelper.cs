using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

public static class JsonHelper
{
	public static readonly Dictionary<Type, JsonTypeInfo> TypeInfoCache = new();
	public static readonly Type IgnoreAttributeType = typeof(JsonIgnoreAttribute);
	private static PolymorphicTypeInfoResolver? _resolver;
	private static JsonSerializerOptions? _indentedOptions;
	private static JsonSerializerOptions? _compactOptions;
	public static PolymorphicTypeInfoResolver Resolver => _resolver ??= CoreHelpers.InitializeOnce(new PolymorphicTypeInfoResolver(), ref _resolver);
	public static JsonSerializerOptions IndentedOptions => _indentedOptions ??= CoreHelpers.InitializeOnce(CoreHelpers.Tap(new JsonSerializerOptions()
	{
		WriteIndented = true,//缩进
		IgnoreReadOnlyProperties = true,
		IncludeFields = false,//包含字段
		IgnoreReadOnlyFields = true,
		TypeInfoResolver = Resolver,
	}, c => c.MakeReadOnly()), ref _indentedOptions);
	public static JsonSerializerOptions CompactOptions => _compactOptions ??= CoreHelpers.InitializeOnce(CoreHelpers.Tap(new JsonSerializerOptions()
	{
		WriteIndented = false,//缩进
		IgnoreReadOnlyProperties = true,
		IncludeFields = false,//包含字段
		IgnoreReadOnlyFields = true,
		TypeInfoResolver = Resolver,
	}, c => c.MakeReadOnly()), ref _compactOptions);

	// 统一转换-序列化
#pragma warning disable IL2026
	public static string SerializeToString(this object? value, Either<JsonSerializerOptions?, JsonTypeInfo?> source = default, Type? type = null)
	{
		if (!TryResolve(value, source, out var options, out JsonTypeInfo? info))
		{
			return "";
		}

		return info == null
			? JsonSerializer.Serialize(value, type ?? value!.GetType(), options)
			: JsonSerializer.Serialize(value, info)
			;
	}
#pragma warning restore IL2026

	/// <summary>
	/// Writes <paramref name="t"/> to <paramref name="stream"/>. Without options or type info, <see cref="CompactOptions"/> is used.
	/// </summary>
	/// <param name="t"></param>
	/// <param name="stream"></param>
	/// <param name="source">options or type info</param>
	/// <param name="returnType">specific type, default the runtime type of <paramref name="t"/></param>
	public static void SerializeToStream(this object? t, Stream stream, Either<JsonSerializerOptions?, JsonTypeInfo?> source = default, Type? returnType = null)
	{
		if (!TryResolve(t, source, out var options, out JsonTypeInfo? info))
		{
			return;
		}

		if (info != null)
		{
			JsonSerializer.Serialize(stream, t, info);
			return;
		}

		JsonSerializer.Serialize(stream, t, returnType ?? t!.GetType(), options);
	}

	/// <summary>
	/// Writes <paramref name="t"/> to the file <paramref name="pref"/>.
	/// </summary>
	/// <param name="t">target data</param>
	/// <param name="pref">target file</param>
	/// <param name="source">options or type info</param>
	/// <param name="overwrite">overwrite an existing file</param>
	/// <param name="throwEx">rethrow errors</param>
	public static void SerializeToFile(this object? t, AppPath pref, Either<JsonSerializerOptions?, JsonTypeInfo?> source = default, bool overwrite = true, bool throwEx = true)
	{
		if (!MatchFlagHelpers.CheckOverwrite(pref, overwrite, out var someException))
		{
			if (throwEx)
			{
				throw someException!;
			}
		}

		if (someException != null)
		{
			return;
		}

		try
		{
			using var fs = pref.OpenStream(FileMode.Create, FileAccess.ReadWrite, FileShare.None, FileOptions.None);
			t.SerializeToStream(fs, source); // 转换
		}
		catch when (!throwEx)
		{
		}
	}

	/// <summary>
	/// Reads <paramref name="t"/> as <paramref name="requestType"/>.
	/// </summary>
	/// <param name="t"></param>
	/// <param name="requestType"></param>
	/// <param name="options">options or type info</param>
	/// <param name="whenEmpty">result for empty text</param>
	/// <returns></returns>
	/// <exception cref="JsonException"></exception>
	public static object? DeserializeFromString(this string? t, Type requestType, Either<JsonSerializerOptions?, JsonTypeInfo?> options = default, object? whenEmpty = null)
	{
		if (!string.IsNullOrEmpty(t))
		{
			return options.TryGet<JsonTypeInfo>(out var typeInfo)
					? JsonSerializer.Deserialize(t, typeInfo)
					: JsonSerializer.Deserialize(t, requestType, options.GetValueOrDefault<JsonSerializerOptions>(false) ?? CompactOptions);
		}

		return whenEmpty;
	}

	/// <summary>
	/// using <see cref="JsonTypeInfo{T}"/> or specified <see cref="JsonSerializerOptions"/> to read a stream.
	/// Without either, <see cref="CompactOptions"/> is used.
	/// </summary>
	/// <param name="stream"></param>
	/// <param name="value">result</param>
	/// <param name="options"></param>
	/// <typeparam name="T">return type</typeparam>
	/// <returns></returns>
	public static bool DeserializeFromStream<T>(this Stream? stream, out T? value, Either<JsonSerializerOptions?, JsonTypeInfo<T>?> options = default)
	{
		value = default;
		if (stream is not { CanRead: true })
		{
			return false;
		}

		try
		{
			value = options.TryGet<JsonTypeInfo<T>>(out var typeInfo)
					? JsonSerializer.Deserialize(stream, typeInfo)
					: JsonSerializer.Deserialize<T>(stream, options.GetValueOrDefault<JsonSerializerOptions>(false) ?? CompactOptions);
		}
		catch
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// using <see cref="JsonTypeInfo{T}"/> or specified <see cref="JsonSerializerOptions"/> to read file.
	/// Note: the file is opened with <see cref="System.IO.FileShare.Read"/> mode.
	/// </summary>
	/// <param name="info">file</param>
	/// <param name="value">result</param>
	/// <param name="options"></param>
	/// <typeparam name="T">return type</typeparam>
	/// <returns></returns>
	public static bool DeserializeFromFile<T>(this AppPath info, out T? value, Either<JsonSerializerOptions?, JsonTypeInfo<T>?> options = default)
	{
		try
		{
			using var stream = info is not { Exists: true } ? null : info.OpenReadStream(FileShare.Read);
			return stream.DeserializeFromStream(out value, options);
		}
		catch
		{
			value = default;
			return false;
		}
	}

	/// <summary>
	/// 验证。input:
	/// <paramref name="t"/>,
	/// <paramref name="source"/>,
	/// output:
	/// <paramref name="options"/>,
	/// <paramref name="info"/>
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="t"></param>
	/// <param name="source"></param>
	/// <param name="options"></param>
	/// <param name="info"></param>
	/// <returns></returns>
	private static bool TryResolve<T>(T? t, Either<JsonSerializerOptions?, JsonTypeInfo?> source, out JsonSerializerOptions? options, out JsonTypeInfo? info)
	{
		var rtp = source.ToTuple(out var status);
		options = rtp.Item1;
		info = rtp.Item2;

		if (t == null)
		{
			return false;
		}

		if (options == null && info == null)
		{
			// without options or type info, first use `t's` JsonTypeInfo.
			if (t is IJsonTypedObject pt && pt.JsonTypeInfo is { } typeInfo)
			{
				info = typeInfo;
			}
			else
			{
				options = CompactOptions;
			}
		}

		return true;
	}

	/// <summary>
	/// Caching type-info <c>&lt;<paramref name="type"/> , <paramref name="info"/>&gt;</c> by calling
	/// <see cref="IJsonTypeInfoResolver.GetTypeInfo(Type, JsonSerializerOptions)"/>.
	/// Note: when <paramref name="resolver"/> or <paramref name="options"/> are empty,
	/// <see cref="Resolver"/> and <see cref="CompactOptions"/> are used.
	/// </summary>
	/// <param name="type"></param>
	/// <param name="info"></param>
	/// <param name="resolver"></param>
	/// <param name="options"></param>
	/// <param name="mode">cache mode</param>
	/// <param name="readOnly"></param>
	/// <returns></returns>
	public static bool TryGetTypeInfo(Type type, out JsonTypeInfo? info, IJsonTypeInfoResolver? resolver = null, JsonSerializerOptions? options = null, Grade mode = Grade.ReadWrite, bool readOnly = true)
	{
		if ((mode & Grade.Read) != 0 && TypeInfoCache.TryGetValue(type, out info))
		{
			return true;
		}

		info = null;
		try
		{
			var jc = resolver ?? Resolver;
			if (options is { TypeInfoResolver: null })
			{
				options.TypeInfoResolver = jc;
			}
			info = jc.GetTypeInfo(type, options ?? CompactOptions);
		}
		catch
		{
			// ignore
		}

		if (info != null)
		{
			if (readOnly)
			{
				info.MakeReadOnly();
			}

			// cache type and type-define
			CollectionExtensions.SetWithMode(TypeInfoCache, mode, type, info);
		}

		return info != null;
	}
}
