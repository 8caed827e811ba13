/*
 * Stores a version as a major byte and a minor byte and orders it major first, then minor, in
 * CompareTo, in the LessThan-style helpers and in the comparisons against System.Version. Values
 * come in and go out as a 16-bit packed number with major in the high byte, a two-byte raw span,
 * dotted text parsed through ColorParser with a dot separator, a tuple, or a System.Version. The
 * int-based entry points all pass through the (int, int) constructor, which truncates each part to
 * a byte.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json.Serialization;

/// <summary>
/// A two-part version made of a major and a minor byte.
/// </summary>
public readonly record struct MajorMinor : IOrderable<MajorMinor>, IComparable<MajorMinor>, IOrderable<Version>, IComparable<Version>, IEquatable<Version>, ITextValue<MajorMinor>, IParsable<MajorMinor>, IStringBuilderVisitor, IColorAdd<MajorMinor, byte>, INamedTuple<MajorMinor, byte>, IColorChannels<byte>, IBounded2, ISpanSearcher<byte>, ITuple, IAddOps<MajorMinor, byte>, IParser<MajorMinor, byte>, ISpanParsable<MajorMinor>, IUniformPair<byte>, IValuePair<byte, byte>, IBoundsPair<byte, byte>
{
	#region [Scalar constants] ========================================================================================
	/// <summary>
	/// Separator between the major and the minor part.
	/// </summary>
	public const char DotSeparator = '.';
	#endregion
	#region [Fields/Properties] =======================================================================================
	/// <summary>
	/// The default, all-zero version.
	/// </summary>
	public static readonly MajorMinor Empty = default;

	/// <summary>
	/// Version 1.0.
	/// </summary>
	public static readonly MajorMinor MajorOne = new(1, 0);

	[JsonPropertyName("")]
	public byte MajorPart { get; init; }

	[JsonPropertyName("")]
	public byte MinorPart { get; init; }

	[JsonIgnore]
	private ushort PackedValue
	{
		// The high byte holds major and the low byte holds minor; version 1.2 gives 258.
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get => (ushort)(MajorPart * 256 + MinorPart);
	}

	/// <summary>
	/// The major part followed by the decimal digits of the minor part.
	/// </summary>
	public int SortKey =>
		MajorPart * MathHelper.Pow10[MathHelper.CountDigits(MinorPart, 10)] + MinorPart;
	#endregion
	#region [Constructors/Factories] ==================================================================================
	/// <summary>
	/// Creates a version from a packed value (major in the high byte, minor in the low byte).
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public MajorMinor(ushort packed) : this(packed >> 8, packed & byte.MaxValue) { }

	/// <summary>
	/// Each argument is cast to byte, so in an unchecked context values outside 0 to 255 wrap: new
	/// MajorMinor(258, 1) yields 2.1, and -1 becomes 255.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public MajorMinor(int major, int minor = 0)
	{
		MajorPart = (byte)major;
		MinorPart = (byte)minor;
	}
	#endregion
	#region [Methods] =================================================================================================
	public string ToFixedWidthString() =>
		MajorPart.ToString("") + MinorPart.ToString("");

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public int CompareTo(MajorMinor other) =>
		_MinorCompareTo(other.MajorPart, other.MinorPart);

	/// <summary>
	/// Major decides unless the majors are equal, and then minor decides; 1.9 against 1.10 returns
	/// -1 because 9 is below 10. The int parameters let Version parts beyond byte range compare
	/// without truncation, so a Version major of 300 always ranks higher.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private int _MinorCompareTo(int major, int minor)
	{
		return 
			(MajorPart < major)
			? -1
			: (MajorPart > major)
			  ? 1
			  : (MinorPart < minor)
			    ? -1
				: (MinorPart > minor)
				  ? 1
				  : 0;
	}

	/// <summary>
	/// Returns a string representation of the <see cref="MajorPart"/> and <see cref="MinorPart"/> member values, separated by a dot (UTF-16 '<b><c>.</c></b>' / U+002E)
	/// </summary>
	public override string ToString() =>
		string.Join(DotSeparator, MajorPart.ToString(), MinorPart.ToString());

	public bool WriteTo(StringBuilder builder)
	{
		builder.Append(ToString());
		return true;
	}

	public Version ToVersion(int build = 0, int revision = 0) =>
		new(MajorPart, MinorPart, build, revision);

	/// <summary>
	/// Any index other than 0 or 1 yields null instead of throwing.
	/// </summary>
	object? ITuple.this[int index]
	  => index switch
	  {
		  0 => MajorPart,
		  1 => MinorPart,
		  _ => default(object?),
	  };

	int ITuple.Length => 2;

	byte IValuePair<byte, byte>.Item1 => MajorPart;

	byte IValuePair<byte, byte>.Item2 => MinorPart;

	/// <summary>
	/// Reads the first two bytes as raw major and minor values, not as text. Extra bytes are
	/// ignored, and with fewer than two the result is Empty and false.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool TryFromSpan(ReadOnlySpan<byte> sourceUtf8, out MajorMinor destination)
	{
		destination = default;

		if (sourceUtf8.Length < 2)
			return false;

		destination = new(sourceUtf8[0], sourceUtf8[1]);

		return true;
	}

	/// <summary>
	/// Writes the same two raw bytes TryFromSpan reads, so the pair round-trips; a destination
	/// shorter than two bytes gets nothing and reports zero bytes written.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public bool TryFormat(Span<byte> destination, out int bytesWritten)
	{
		bytesWritten = 0;
		if (destination.Length < 2)
			return false;

		destination[0] = MajorPart;
		destination[1] = MinorPart;

		bytesWritten = 2;
		return true;
	}

	/// <summary>
	/// A failed parse returns Empty, which cannot be told apart from a zero result; only the
	/// TryParse overloads report failure separately.
	/// </summary>
	public static MajorMinor Parse(string value, IFormatProvider? formatProvider = null)
	{
		if (!ColorParser.TryParse<MajorMinor, byte>(value.AsSpan(), out var result, ".", formatProvider, default, default, default, 0))
			return Empty;
		return result;
	}

	public static bool TryParse(string? value, IFormatProvider? formatProvider, out MajorMinor result) =>
		ColorParser.TryParse<MajorMinor, byte>(value.AsSpan(), out result, ".", formatProvider, default, default, default, 0);

	public static MajorMinor Parse(ReadOnlySpan<char> value, IFormatProvider? formatProvider = null)
	{
		if (!ColorParser.TryParse<MajorMinor, byte>(value, out var result, ".", formatProvider, default, default, default, 0))
			return Empty;
		return result;
	}

	public static bool TryParse(ReadOnlySpan<char> value, IFormatProvider? formatProvider, out MajorMinor result) =>
		ColorParser.TryParse<MajorMinor, byte>(value, out result, ".", formatProvider, default, default, default, 0);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public void Deconstruct(out int major, out int minor)
	{
		major = MajorPart;
		minor = MinorPart;
	}

	/// <summary>
	/// A null Version makes this method return -1, so this value sorts before it.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public int CompareTo(Version? other)
	{
		return (other is not null)
		  ? _MinorCompareTo(other.Major, other.Minor)
		  : -1;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public bool Equals(Version? other)
	{
		return (other is not null)
		  && (MajorPart == other.Major)
		  && (MinorPart == other.Minor);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool LessThan(MajorMinor left, MajorMinor right) =>
		left.CompareTo(right) < 0;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool GreaterThan(MajorMinor left, MajorMinor right) =>
		left.CompareTo(right) > 0;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool LessThanOrEqual(MajorMinor left, MajorMinor right) =>
		left.CompareTo(right) <= 0;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool GreaterThanOrEqual(MajorMinor left, MajorMinor right) =>
		left.CompareTo(right) >= 0;
	#endregion
	#region [Defined conversions] =====================================================================================
	/// <summary>
	/// Build and revision are set to zero, so the Version has four components and prints as
	/// 1.2.0.0.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Version ToSystemVersion(MajorMinor value) =>
		value.ToVersion(0, 0);

	/// <summary>
	/// Null maps to Empty. Major and Minor are truncated to bytes by the int constructor, and build
	/// and revision are dropped.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static MajorMinor FromSystemVersion(Version? version) =>
		version is not null
		? new(version.Major, version.Minor)
		: Empty;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static MajorMinor FromTuple(ValueTuple<int, int> tuple) =>
		new(tuple.Item1, tuple.Item2);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ushort ToUShort(MajorMinor value) =>
		value.PackedValue;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static MajorMinor FromUShort(ushort packed) =>
		new(packed);
	#endregion
}
