/*
 * Provides per-enum-type metadata caches and the helpers built on them for parsing, formatting,
 * filtering and wrapping enum members. EnumInfo<T0> reads the public static fields of T0 once, and
 * its nested classes derive further tables from those fields: value groups, then attributes per
 * value, then attribute-text indexes. The top-level helpers read these tables, while EnumField,
 * EnumEntry and EnumByteValue wrap single members for callers. Each nested table class with a
 * static constructor is built the first time one of its members is used, so
 * AttributeMap<TextAttribute> is ready before NameIndex reads it.
 */
#nullable enable

using System;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

public static partial class EnumHelpers {
	/// <summary>
	/// Generic static class, so each enum type T0 gets its own independent set of cached fields and
	/// nested tables.
	/// </summary>
	public static class EnumInfo<T0> where T0 : struct, Enum {
		public static readonly Type     EnumType           = typeof(T0);
		public static readonly Type     UnderlyingType     = Enum.GetUnderlyingType(typeof(T0));
		/// <summary>
		/// For an enum declared as byte, UnderlyingTypeCode is TypeCode.Byte and IsSigned is false;
		/// for a plain enum it is Int32 and IsSigned is true.
		/// </summary>
		public static readonly TypeCode UnderlyingTypeCode = Type.GetTypeCode(UnderlyingType);
		public static bool IsSigned {
			get => UnderlyingTypeCode is TypeCode.SByte or TypeCode.Int16 or TypeCode.Int32 or TypeCode.Int64;
		}
		public static readonly bool                              IsFlags  = Attribute.IsDefined(EnumType, typeof(FlagsAttribute));
		public static readonly int                               ByteSize = Unsafe.SizeOf<T0>();
		/// <summary>
		/// Unsafe.SizeOf&lt;T0&gt; equals the underlying type's size, so an int-backed enum gives 4
		/// bytes and a BitWidth of 32.
		/// </summary>
		public static readonly int                               BitWidth = ByteSize * 8;
		/// <summary>
		/// Public static fields of an enum are exactly its named constants; the instance value
		/// field is excluded. Aliases such as A = 1, B = 1 produce two separate entries here.
		/// </summary>
		public static readonly EnumField<T0>[]                   Fields   = EnumType.GetFields(BindingFlags.Static | BindingFlags.Public).Select(static field => EnumField<T0>.Create(field)).ToArray();
		public static class MemberGroups {
			/// <summary>
			/// Keys each distinct value to every FieldInfo sharing it, so with A = 1, B = 1 the key
			/// 1 maps to both fields in the order they appear in Fields.
			/// </summary>
			public static readonly FrozenDictionary<T0, FieldInfo[]> GroupedFields;
			static MemberGroups() {
				GroupedFields = Fields.GroupBy(static field => field.Value).Select(static group => {
					             var value = group.Key;
					             return (value, fields: group.Select(static member => member.Info).ToArray());
				             })
				         .ToFrozenDictionary(static pair => pair.value, static pair => pair.fields);
			}
			public static T0[] Values {
				get => ArrayHelpers.SelectRange(Fields, static @field => @field.Value, default(IntegerRange<int>));
			}
		}
		public static class NameLookup {
			/// <summary>
			/// Filled lazily without locking; concurrent first reads may each build a dictionary,
			/// and the one stored last is kept for later calls.
			/// </summary>
			private static FrozenDictionary<string, T0>? lookupCache;
			public static FrozenDictionary<string, T0> Lookup {
				get {
					var lookup = lookupCache;
					if (lookup is not null) return lookup;
					// Names are compared ignoring case, both while filling and in the frozen
					// result.
					var names = new Dictionary<string, T0>(StringComparer.OrdinalIgnoreCase);
					lookup = CoreHelpers.FillDictionary(names, ArrayHelpers.SelectRange(Fields, static @field => (@field.Name, @field.Value), default(IntegerRange<int>)), static pair => pair.Item1, static pair => pair.Item2, default(Stage))
					                    .ToFrozenDictionary(StringComparer.OrdinalIgnoreCase);
					lookupCache = lookup;
					return lookup;
				}
			}
		}
		/// <summary>
		/// Indexes values by the PlainText of their TextAttribute rather than by member name, in an
		/// exact-case map and a case-insensitive map.
		/// </summary>
		public static class NameIndex {
			public static FrozenDictionary<string, T0> OrdinalMap;
			public static FrozenDictionary<string, T0> IgnoreCaseMap;
			static NameIndex() {
				// Values whose attribute entry is null are skipped, so only values carrying a
				// TextAttribute can be found here.
				OrdinalMap    = CoreHelpers.FillDictionary(new Dictionary<string, T0>(StringComparer.Ordinal), from pair in AttributeMap<TextAttribute>.AttributeByValue where pair.Value is not null select (pair.Value.PlainText, pair.Key), static pair => pair.Item1, static pair => pair.Item2, default(Stage))
				                           .ToFrozenDictionary();
				IgnoreCaseMap = CoreHelpers.FillDictionary(new Dictionary<string, T0>(StringComparer.OrdinalIgnoreCase), from pair in AttributeMap<TextAttribute>.AttributeByValue where pair.Value is not null select (pair.Value.PlainText, pair.Key), static pair => pair.Item1, static pair => pair.Item2, default(Stage))
				                           .ToFrozenDictionary(StringComparer.OrdinalIgnoreCase);
			}
		}
		/// <summary>
		/// Maps each distinct value to one attribute of type T1 taken from the fields in its value
		/// group, with inheritance off.
		/// </summary>
		public static class AttributeMap<T1> where T1 : Attribute {
			public static readonly FrozenDictionary<T0, T1> AttributeByValue;
			static AttributeMap() {
				// The lambda reports a field without T1 as a miss, so TrySelect and FirstOrDefault
				// can leave null for a value none of whose fields carries the attribute; NameIndex
				// filters those nulls out.
				AttributeByValue = MemberGroups.GroupedFields.Select(static pair => (pair.Key, CoreHelpers.TrySelect(pair.Value, static field => { var attributes = field.GetCustomAttributes(typeof(T1), false) as T1[];
					                                                                 return attributes is not { Length: > 0 } ? (false, default(T1)!) : (true, attributes[0]); })
				                                     .FirstOrDefault()!))
				          .ToFrozenDictionary(static pair => pair.Key, static pair => pair.Item2);
			}
		}
	}
	/// <summary>
	/// The frozen indexer throws KeyNotFoundException for a value that is not a defined member. A
	/// member without a FormattedTextAttribute or symbol is rendered as a single space.
	/// </summary>
	public static string FormatName<T0>(T0 value, string format = "") where T0 : struct, Enum => FormatValue(value, format, static item => new string(EnumInfo<T0>.AttributeMap<FormattedTextAttribute>.AttributeByValue[item]?.Symbol ?? ' ', 1));
	/// <summary>
	/// Null or empty text returns fallback. Numeric parsing is tried first, so "3" is handled by
	/// TryParseNumber, and only text that fails it, such as "Red", falls through to the name parse.
	/// </summary>
	public static T0 ParseOrDefault<T0>(string text, T0 fallback = default, bool ignoreCase = true, NumberStyles styles = default, IFormatProvider? provider = null) where T0 : struct, Enum => string.IsNullOrEmpty(text) ? fallback : TryParseNumber(text.AsSpan(), out var parsed, fallback, styles, provider) ? parsed : ParseSpan(text.AsSpan(), fallback, ignoreCase);
	/// <summary>
	/// Enum.TryParse accepts member names, comma-separated name lists and numeric strings; empty
	/// input returns fallback without calling it.
	/// </summary>
	public static T0 ParseSpan<T0>(ReadOnlySpan<char> text, T0 fallback = default, bool ignoreCase = true) where T0 : struct, Enum => !text.IsEmpty && Enum.TryParse(text, ignoreCase, out T0 parsed) ? parsed : fallback;
	/// <summary>
	/// Looks up TextAttribute plain text through NameIndex, not member names; null, empty or
	/// unknown text returns fallback.
	/// </summary>
	public static T0 ParseName<T0>(string name, T0 fallback = default, bool ignoreCase = true) where T0 : struct, Enum {
		if (!string.IsNullOrEmpty(name))
			return !(ignoreCase ? EnumInfo<T0>.NameIndex.IgnoreCaseMap : EnumInfo<T0>.NameIndex.OrdinalMap).TryGetValue(name, out var value) ? fallback : value; return fallback;
	}
	/// <summary>
	/// With NoAliases and a predicate, each value group yields its first field matching the
	/// predicate, or else its first field. With NoAliases alone, DistinctBy keeps the first field
	/// per value. Without NoAliases all fields are returned and the predicate is not applied.
	/// OnlySupported then drops zero-valued fields and NotSupportedOnly keeps only fields passing
	/// IsSingleFlag; both filters can apply together.
	/// </summary>
	public static IEnumerable<EnumField<T0>> GetFields<T0>(PriorityLevel level, Func<EnumField<T0>, bool>? predicate = null) where T0 : struct, Enum {
		var fields = EnumInfo<T0>.Fields;
		IEnumerable<EnumField<T0>> result = !HasFlags(level, PriorityLevel.NoAliases) ? fields
			: predicate is not null ? CoreHelpers.SelectWithState(fields.GroupBy(static field => field.Value), static (group, match) => group.FirstOrDefault(match, group.First()), predicate)
			: fields.DistinctBy(static field => field.Value);
		if (HasFlags(level, PriorityLevel.OnlySupported)) result    = result.Where(static field => !field.IsNone);
		if (HasFlags(level, PriorityLevel.NotSupportedOnly)) result = result.Where(static field => field.IsSingleFlag);
		return result;
	}
	/// <summary>
	/// Only the first field of each value group is inspected. When it lacks T1, FirstOrDefault on
	/// the empty attribute array passes null to the selector.
	/// </summary>
	public static FrozenDictionary<T0, T2> BuildAttributeMap<T0, T1, T2>(Func<T1, T2> selector) where T0 : struct, Enum where T1 : Attribute
		=> (from pair in EnumInfo<T0>.MemberGroups.GroupedFields select (pair.Key, selector.Invoke((pair.Value[0].GetCustomAttributes(typeof(T1), false) as T1[])!.FirstOrDefault()!))).ToFrozenDictionary(static item => item.Key, static item => item.Item2);
	[MethodImpl(MethodImplOptions.AggressiveInlining)] public static T0 ChooseValue<T0>(T0 value, bool set, T0 flag) where T0 : struct, Enum => set ? SetFlag(value, flag) : ClearFlag(value, flag);
}
/// <summary>
/// Wraps one enum constant's FieldInfo with its value. Flags holds the raw bits zero-extended to
/// ulong, so an sbyte member of -1 reads as byte 0xFF and gives Flags 255.
/// </summary>
public struct EnumField<T0> : IValueHolder<T0>, IEquatable<EnumField<T0>>, IEquatable<T0>, IAddressable where T0 : struct, Enum {
	private readonly T0        fieldValue;
	private readonly FieldInfo fieldInfo;
	public EnumField(FieldInfo field) {
		// GetRawConstantValue returns the boxed underlying integer, which the runtime allows to be
		// unboxed directly as the enum type with that underlying type.
		fieldValue = (T0)field.GetRawConstantValue()!;
		fieldInfo  = field;
		var raw = fieldValue;
		Flags = Unsafe.SizeOf<T0>() switch {
			1 => Unsafe.As<T0, byte>(ref raw),
			2 => Unsafe.As<T0, ushort>(ref raw),
			4 => Unsafe.As<T0, uint>(ref raw),
			_ => Unsafe.As<T0, ulong>(ref raw),
		};
	}
	public T0              Value => fieldValue;
	public FieldInfo       Info => fieldInfo;
	public string          Name => Info.Name;
	/// <summary>
	/// A default EnumField has no FieldInfo, and in that case Name would throw; check HasInfo
	/// first.
	/// </summary>
	public bool            HasInfo => Info is not null;
	/// <summary>
	/// When a predicate is given but no attribute matches it, the first attribute of the type is
	/// returned instead. The result is false only when the field has no attribute of that type at
	/// all.
	/// </summary>
	public bool TryGetAttribute<T0_0>(out T0_0 attribute, Func<T0_0, bool>? predicate = null) where T0_0 : Attribute {
		var attributes = Info.GetCustomAttributes(typeof(T0_0), false) as T0_0[];
		return (attribute = predicate is null ? attributes?.FirstOrDefault()! : attributes?.FirstOrDefault(predicate) ?? attributes?.FirstOrDefault()!) is not null;
	}
	public ulong   Flags       { [MethodImpl(MethodImplOptions.AggressiveInlining)] get; }
	public bool    IsNone => Flags == 0;
	public bool    IsSingleFlag => PlatformHelpers.FastIsPowerOfTwo(Flags);
	/// <summary>
	/// Two fields are equal only when both name and value match, so aliases with the same value are
	/// not equal.
	/// </summary>
	public bool Equals(EnumField<T0> other) => Name == other.Name && EnumHelpers.ValueEquals(Value, other.Value);
	public bool Equals(T0 other) => EnumHelpers.ValueEquals(Value, other);
	public override bool Equals(object? obj) => obj is EnumField<T0> other && Equals(other);
	public static bool AreEqual(EnumField<T0> left, EnumField<T0> right) => left.Equals(right);
	public static bool AreNotEqual(EnumField<T0> left, EnumField<T0> right) => !left.Equals(right);
	public static T0 ToValue(EnumField<T0> field) => field.Value;
	public static EnumField<T0> Create(FieldInfo field) => new(field);
}
/// <summary>
/// Pairs an EnumField with an optional caller key and a FormattedTextAttribute chosen by attribute
/// key, which supplies display name and description text.
/// </summary>
public struct EnumEntry<T0> : IValueHolder<T0>, IIndexed<string>, IEquatable<EnumField<T0>>, IEquatable<EnumEntry<T0>>, IEquatable<T0>, IAddressable, IColorAdjustment, ILabelled, IBaseLabel, IDescribed, IAlternated, IDescribable where T0 : struct, Enum {
	private readonly EnumField<T0>           field;
	private readonly FormattedTextAttribute? attribute;
	private readonly string?                 key;
	/// <summary>
	/// Builds one entry per field, or per field passing predicate; key is null when no keySelector
	/// is given.
	/// </summary>
	public static IEnumerable<EnumEntry<T0>> Enumerate(Func<EnumField<T0>, bool>? predicate = null, Func<EnumField<T0>, string>? keySelector = null, string? attributeKey = null) => CoreHelpers.SelectWithStates(
		predicate is null ? EnumHelpers.EnumInfo<T0>.Fields : EnumHelpers.EnumInfo<T0>.Fields.Where(predicate),
		static (item, selector, matchKey) => new EnumEntry<T0>(item, selector?.Invoke(item), matchKey), keySelector, attributeKey);
	public EnumEntry(EnumField<T0> field, string? key = null, string? attributeKey = null) {
		this.field = field;
		this.key   = key;
		// A blank attributeKey selects the first FormattedTextAttribute; otherwise the one whose
		// Key matches is chosen, with the first attribute as fallback per TryGetAttribute.
		field.TryGetAttribute<FormattedTextAttribute>(out attribute, StringHelpers.IsNullOrEmptyText(attributeKey) ? null : candidate => candidate.Key == attributeKey);
	}
	public EnumField<T0>            Field => field;
	public T0                       Value => Field.Value;
	public FieldInfo                FieldInfo => Field.Info;
	public FormattedTextAttribute?  Attribute => attribute;
	public string?                  Key => key;
	/// <summary>
	/// Falls back to the member name when there is no attribute or its Primary is null.
	/// </summary>
	public string                   DisplayName => Attribute?.Primary ?? FieldInfo.Name;
	public string?                  Description => Attribute?.Alternate;
	string                          ILabelled.Label => DisplayName;
	public string?                  Text => Attribute?.Alternate;
	public T0                       yym => Value;
	public string                   xux => DisplayName;
	/// <summary>
	/// The key takes part in equality but not in the hash; equal entries still hash alike because
	/// they share the same field.
	/// </summary>
	public bool Equals(EnumEntry<T0> other) => Field.Equals(other.Field) && Key == other.Key;
	public bool Equals(EnumField<T0> other) => Field.Equals(other);
	public bool Equals(T0 other) => EnumHelpers.ValueEquals(Value, other);
	public override bool Equals(object? obj) => obj is EnumEntry<T0> other && Equals(other);
	public override int GetHashCode() => Field.GetHashCode();
	public static bool AreEqual(EnumEntry<T0> left, EnumEntry<T0> right) => left.Equals(right);
	public static bool AreNotEqual(EnumEntry<T0> left, EnumEntry<T0> right) => !left.Equals(right);
	public static T0 ToValue(EnumEntry<T0> entry) => entry.Value;
	public static EnumEntry<T0> FromFieldInfo(FieldInfo fieldInfo) => new(new EnumField<T0>(fieldInfo), null, null);
}
public static class TextHelpers {
	/// <summary>
	/// "abcdef" with maxLength 4 becomes "abcd…", five characters including the ellipsis. For
	/// non-empty text, a negative maxLength makes Substring throw ArgumentOutOfRangeException.
	/// </summary>
	public static string Truncate(string text, int maxLength) => !string.IsNullOrEmpty(text) && text.Length > maxLength ? text.Substring(0, maxLength) + "…" : text;
	/// <summary>
	/// Null or empty text returns an empty string; otherwise the text gets a decoded prefix and is
	/// wrapped per the signature.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)] public static string FormatText(string? text, FileSignature signature = FileSignature.UseColonBrackets) => !string.IsNullOrEmpty(text) ? StringHelpers.WrapWithDelimiters(Decoder2.Decode("") + text, signature, true) : "";
}
/// <summary>
/// Stores a value with its ordinal narrowed to one byte.
/// </summary>
public struct EnumByteValue<T0> : IValueHolder<T0>, IEquatable<EnumByteValue<T0>> where T0 : struct, Enum {
	private readonly T0   value;
	private readonly byte ordinal;
	public EnumByteValue(T0 value) {
		this.value = value;
		// The unchecked cast keeps the low eight bits, so an ordinal of 300 is stored as 44.
		ordinal    = unchecked((byte)EnumHelpers.GetOrdinal(value));
	}
	public EnumByteValue(T0 value, int ordinal) {
		this.value   = value;
		this.ordinal = unchecked((byte)ordinal);
	}
	public T0   Value => value;
	public byte Ordinal => ordinal;
	public static T0 ValueOf(EnumByteValue<T0> item) => item.Value;
	public static EnumByteValue<T0> Of(T0 value) => new(value);
	public override string ToString() {
		StringBuilder builder = new();
		builder.Append(Decoder2.Decode(""));
		builder.Append(Decoder2.Decode(""));
		// AppendMembers returns true in every case, so a space always precedes the closing brace.
		if (AppendMembers(builder)) builder.Append(' ');
		builder.Append('}');
		return builder.ToString();
	}
	private bool AppendMembers(StringBuilder builder) {
		builder.Append(Decoder2.Decode(""));
		builder.Append(Value.ToString());
		builder.Append(Decoder2.Decode(""));
		builder.Append(Ordinal.ToString());
		return true;
	}
	public static bool AreNotEqual(EnumByteValue<T0> left, EnumByteValue<T0> right) => !AreEqual(left, right);
	public static bool AreEqual(EnumByteValue<T0> left, EnumByteValue<T0> right)  => left.Equals(right);
	public override int GetHashCode() => EqualityComparer<T0>.Default.GetHashCode(value) * -1521134295 + EqualityComparer<byte>.Default.GetHashCode(ordinal);
	public override bool Equals(object? obj) => obj is EnumByteValue<T0> other && Equals(other);
	/// <summary>
	/// Equality requires the same value and the same stored byte ordinal, matching the two inputs
	/// that GetHashCode combines.
	/// </summary>
	public bool Equals(EnumByteValue<T0> other) => EqualityComparer<T0>.Default.Equals(value, other.value) && EqualityComparer<byte>.Default.Equals(ordinal, other.ordinal);
}
