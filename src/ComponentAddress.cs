/*
 * Packs a category and a slot into one 32-bit value, with the category in the upper 16 bits and
 * the slot byte in the lowest 8, and uses that packed form for hex text, TryParse success and the
 * uint conversions. Parse accepts either the packed number or a dashed category-slot pair. Text
 * from ToString reads back through the undashed path, and empty or unreadable undashed input
 * yields the all-zero address.
 */
using System;
using System.Globalization;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json.Serialization;

/// <summary>
/// Addresses a component by its category and slot.
/// </summary>
public record struct ComponentAddress : IEqualityOperators<ComponentAddress, ComponentAddress, bool>, ITextValue<ComponentAddress>, IParsable<ComponentAddress>, IStringBuilderVisitor
{
	#region [Scalar constants] ========================================================================================
	/// <summary>
	/// Separator between the category and the slot.
	/// </summary>
	public const char DashSeparator = '-';
	#endregion
	#region [Fields/Properties] =======================================================================================
	/// <summary>
	/// Both parts are zero, so PackedValue is 0 and HasCategory is false; Parse returns this same
	/// value for empty or unreadable undashed text.
	/// </summary>
	public static readonly ComponentAddress Empty = new(default(ResultCode3), default(Stage4));

	[JsonPropertyName("")]
	public ResultCode3 Category { get; set; }

	[JsonPropertyName("")]
	public Stage4 Slot { get; set; }

	[JsonIgnore]
	private uint PackedValue
	{
		// Bits 8 to 15 always stay zero; category 0x12 with slot 5 gives 0x120005.
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get => (uint)(ushort)Category << 16 | (byte)Slot;
	}

	[JsonIgnore]
	public bool HasCategory => (ushort)Category != 0;
	#endregion
	#region [Constructors/Factories] ==================================================================================
	/// <summary>
	/// Masking with 0xFFFF and then casting to byte keeps only bits 0 to 7 for the slot, so
	/// 0x00120305 gives category 0x12 and slot 5.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public ComponentAddress(uint packed) : this((ResultCode3)(ushort)(packed >> 16), (Stage4)(byte)(packed & 0xFFFFu)) { }

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public ComponentAddress(ResultCode3 category, Stage4 slot = default)
	{
		Category = category;
		Slot = slot;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ComponentAddress Create(ResultCode3 category, Stage4 slot = default)
	{
		ComponentAddress address = default;
		address.Category = category;
		address.Slot = slot;
		return address;
	}
	#endregion
	#region [Methods] =================================================================================================
	/// <summary>
	/// Success means a nonzero packed value, so null, empty or "0" input all return false with the
	/// all-zero result, even though "0" was read.
	/// </summary>
	public static bool TryParse(string? value, IFormatProvider? formatProvider, out ComponentAddress result)
	{
		result = Parse(value.AsSpan(), formatProvider);
		return result.PackedValue != 0u;
	}

	public static ComponentAddress Parse(string value, IFormatProvider? formatProvider = null) =>
		Parse(value.AsSpan(), formatProvider);

	public static ComponentAddress Parse(ReadOnlySpan<char> value, IFormatProvider? formatProvider = null)
	{
		if (value.IsEmpty)
			return default;

		// Only the first dash splits the text; everything after it goes to the slot parser.
		int dash = value.IndexOf(DashSeparator);
		if (dash == -1)
		{
			// Hex is tried first, so a plain digit string such as "10" becomes 0x10; the decimal
			// attempt only applies to text the hex attempt rejects.
			if (uint.TryParse(value, NumberStyles.HexNumber, formatProvider, out uint packed)
				|| uint.TryParse(value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, formatProvider, out packed))
				return new ComponentAddress(packed);
			return default;
		}

		return new ComponentAddress(
			UShortConverter.ParseUShortSpan(value.Slice(0, dash), default, 10),
			VersionFormatter.FromInt(MathHelper.ParseInt32(value.Slice(dash + 1), 0, 10, false)));
	}

	public void Deconstruct(out ResultCode3 category, out Stage4 slot)
	{
		category = Category;
		slot = Slot;
	}

	public string ToDashedString() =>
		string.Join(DashSeparator, UShortConverter.UShortToString(Category), VersionFormatter.ToDecimalText(Slot));

	/// <summary>
	/// Uses eight hex digits when the category needs more than one byte, otherwise six, which still
	/// holds a one-byte category in the top two digits.
	/// </summary>
	public override string ToString() =>
		PackedValue.ToString((ushort)Category > 255 ? "X8" : "X6");

	public bool WriteTo(StringBuilder builder)
	{
		builder.Append(ToString());
		return true;
	}
	#endregion
	#region [Defined conversions] =====================================================================================
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ComponentAddress FromTuple(ValueTuple<ResultCode3, Stage4> tuple) =>
		new(tuple.Item1, tuple.Item2);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static uint ToUInt(ComponentAddress value) =>
		value.PackedValue;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ComponentAddress FromUInt(uint packed) =>
		new(packed);
	#endregion
}
