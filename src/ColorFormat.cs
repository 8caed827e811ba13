/*
 * Defines the named ways a colour can be written as text and applies one to a value. A ColorFormat
 * is either table-driven, holding a Kind, a ColorFormat2 (channel type, .NET format string,
 * separator, suffix and flags) and an optional Argument, or custom, holding a Formatter delegate
 * that turns the colour's RGB Vector3 into a string. The table entries live in a static array
 * built on first use that ReloadFormats refills in place, while the custom formats are static
 * readonly fields built once. ToString uses the delegate when there is one and otherwise passes
 * Options to the value's own Format method.
 */
using System;
using System.Drawing;
using System.Numerics;
using System.Text.Json.Serialization;

class ColorFormat:ILabelled,IBaseLabel {

	/// <summary>
	/// Stays null until Formats is first read; after that ReloadFormats overwrites its elements but
	/// never replaces the array itself.
	/// </summary>
	static ColorFormat[] formats;

	/// <summary>
	/// Builds the table on first access and returns the same cached array on every later call.
	/// </summary>
	internal static ColorFormat[] Formats=>formats??=CreateFormats();
	/// <summary>
	/// Read each time a custom lambda runs, whereas table entries copy FormatConstants.Separator
	/// into their options when CreateFormats runs.
	/// </summary>
	static string Separator=>FormatConstants.Separator;

	/// <summary>
	/// Returns 17 table entries in a fixed order; every entry shares the same separator, suffix and
	/// flag setup and differs only in Kind, channel type, format string and Argument.
	/// </summary>
	static ColorFormat[] CreateFormats()=>[
		new(Decoder2.Decode(""), Orientation.ByteDecimal, new(Channel2.Byte, "D", FormatConstants.Separator, PermissionFlags.None, null) { Suffix=FormatConstants.Suffix, Options=EnumHelpers.SetFlag(PermissionFlags.None, FormatConstants.OptionsEnabled, PermissionFlags.Extended) }),
		new(Decoder2.Decode(""), Orientation.ShortDecimal, new(Channel2.Short, "D", FormatConstants.Separator, PermissionFlags.None, null) { Suffix=FormatConstants.Suffix, Options=EnumHelpers.SetFlag(PermissionFlags.None, FormatConstants.OptionsEnabled, PermissionFlags.Extended) }),
		new(Decoder2.Decode(""), Orientation.UShortDecimal, new(Channel2.UShort, "D", FormatConstants.Separator, PermissionFlags.None, null) { Suffix=FormatConstants.Suffix, Options=EnumHelpers.SetFlag(PermissionFlags.None, FormatConstants.OptionsEnabled, PermissionFlags.Extended) }),
		new(Decoder2.Decode(""), Orientation.ByteHex, new(Channel2.Byte, "X2", FormatConstants.Separator, PermissionFlags.None, null) { Suffix=FormatConstants.Suffix, Options=EnumHelpers.SetFlag(PermissionFlags.None, FormatConstants.OptionsEnabled, PermissionFlags.Extended) }),
		new(Decoder2.Decode(""), Orientation.ByteHex, new(Channel2.Byte, "x2", FormatConstants.Separator, PermissionFlags.None, null) { Suffix=FormatConstants.Suffix, Options=EnumHelpers.SetFlag(PermissionFlags.None, FormatConstants.OptionsEnabled, PermissionFlags.Extended) }),
		new(Decoder2.Decode(""), Orientation.UShortHex, new(Channel2.UShort, "X4", FormatConstants.Separator, PermissionFlags.None, null) { Suffix=FormatConstants.Suffix, Options=EnumHelpers.SetFlag(PermissionFlags.None, FormatConstants.OptionsEnabled, PermissionFlags.Extended) }),
		new(Decoder2.Decode(""), Orientation.UShortHex, new(Channel2.UShort, "x4", FormatConstants.Separator, PermissionFlags.None, null) { Suffix=FormatConstants.Suffix, Options=EnumHelpers.SetFlag(PermissionFlags.None, FormatConstants.OptionsEnabled, PermissionFlags.Extended) }),
		new(Decoder2.Decode(""), Orientation.FloatDecimal, new(Channel2.Float, FormatStrings.ForDecimals(FormatConstants.DefaultDecimals), FormatConstants.Separator, PermissionFlags.None, null) { Suffix=FormatConstants.Suffix, Options=EnumHelpers.SetFlag(PermissionFlags.None, FormatConstants.OptionsEnabled, PermissionFlags.Extended) }),
		new(Decoder2.Decode(""), Orientation.FloatDecimal, new(Channel2.Float, FormatStrings.ForDecimals(1), FormatConstants.Separator, PermissionFlags.None, null) { Suffix=FormatConstants.Suffix, Options=EnumHelpers.SetFlag(PermissionFlags.None, FormatConstants.OptionsEnabled, PermissionFlags.Extended) }, 1),
		new(Decoder2.Decode(""), Orientation.FloatDecimal, new(Channel2.Float, FormatStrings.ForDecimals(2), FormatConstants.Separator, PermissionFlags.None, null) { Suffix=FormatConstants.Suffix, Options=EnumHelpers.SetFlag(PermissionFlags.None, FormatConstants.OptionsEnabled, PermissionFlags.Extended) }, 2),
		new(Decoder2.Decode(""), Orientation.FloatDecimal, new(Channel2.Float, FormatStrings.ForDecimals(3), FormatConstants.Separator, PermissionFlags.None, null) { Suffix=FormatConstants.Suffix, Options=EnumHelpers.SetFlag(PermissionFlags.None, FormatConstants.OptionsEnabled, PermissionFlags.Extended) }, 3),
		new(Decoder2.Decode(""), Orientation.FloatDecimal, new(Channel2.Float, FormatStrings.ForDecimals(4), FormatConstants.Separator, PermissionFlags.None, null) { Suffix=FormatConstants.Suffix, Options=EnumHelpers.SetFlag(PermissionFlags.None, FormatConstants.OptionsEnabled, PermissionFlags.Extended) }, 4),
		new(Decoder2.Decode(""), Orientation.Percent, new(Channel2.Percent, FormatStrings.ForDecimals(FormatConstants.DefaultDecimals), FormatConstants.Separator, PermissionFlags.None, null) { Suffix=FormatConstants.Suffix, Options=EnumHelpers.SetFlag(PermissionFlags.None, FormatConstants.OptionsEnabled, PermissionFlags.Extended) }),
		new(Decoder2.Decode(""), Orientation.Percent, new(Channel2.Percent, FormatStrings.ForDecimals(0), FormatConstants.Separator, PermissionFlags.None, null) { Suffix=FormatConstants.Suffix, Options=EnumHelpers.SetFlag(PermissionFlags.None, FormatConstants.OptionsEnabled, PermissionFlags.Extended) }, 0),
		new(Decoder2.Decode(""), Orientation.Percent, new(Channel2.Percent, FormatStrings.ForDecimals(1), FormatConstants.Separator, PermissionFlags.None, null) { Suffix=FormatConstants.Suffix, Options=EnumHelpers.SetFlag(PermissionFlags.None, FormatConstants.OptionsEnabled, PermissionFlags.Extended) }, 1),
		new(Decoder2.Decode(""), Orientation.Percent, new(Channel2.Percent, FormatStrings.ForDecimals(2), FormatConstants.Separator, PermissionFlags.None, null) { Suffix=FormatConstants.Suffix, Options=EnumHelpers.SetFlag(PermissionFlags.None, FormatConstants.OptionsEnabled, PermissionFlags.Extended) }, 2),
		new(Decoder2.Decode(""), Orientation.Degrees, new(Channel2.Degrees, FormatStrings.ForDecimals(FormatConstants.DefaultDecimals), FormatConstants.Separator, PermissionFlags.None, null) { Suffix=FormatConstants.Suffix, Options=EnumHelpers.SetFlag(PermissionFlags.None, FormatConstants.OptionsEnabled, PermissionFlags.Extended) })];

	/// <summary>
	/// Formats must have been read first, because the cached array is the copy target. Copying into
	/// it rather than assigning a new array lets code that already holds the array reference see
	/// the rebuilt entries, which read FormatConstants and FormatStrings again.
	/// </summary>
	internal static void ReloadFormats()=>Array.Copy(CreateFormats(), formats, formats.Length);

	/// <summary>
	/// Table-driven constructor; it leaves Formatter null, so HasFormatter is false and ToString
	/// takes the Options path.
	/// </summary>
	public ColorFormat(string label, Orientation kind, ColorFormat2 options, int? argument=null) {

		Label2=label;
		Kind=kind;
		Options=options;
		Argument=argument;
	}
	/// <summary>
	/// Custom constructor; it fixes Kind to Custom and leaves Options and Argument unset.
	/// </summary>
	public ColorFormat(string label, Func<Vector3, string> formatter) {

		Label2=label;
		Kind=Orientation.Custom;
		Formatter=formatter;
	}

	[JsonPropertyName("")]
	public string Label2 { get; init; }
	/// <summary>
	/// Null for formats built with the delegate constructor, which is why ToString must not reach
	/// value.Format for those.
	/// </summary>
	[JsonPropertyName(",")]
	public ColorFormat2 Options { get; init; }
	/// <summary>
	/// Holds the decimal count for the explicit-decimals Float and Percent entries and stays null
	/// elsewhere.
	/// </summary>
	[JsonPropertyName(" ")]
	public int? Argument { get; init; }
	[JsonPropertyName(" ")]
	public Orientation Kind { get; init; }
	/// <summary>
	/// Decides the branch in ToString, so a table entry built with a Formatter would bypass its
	/// Options.
	/// </summary>
	public bool HasFormatter=>Formatter!=null;

	[JsonPropertyName("  ")]
	public Func<Vector3, string> Formatter {

		get;
		init;
	}

	/// <summary>
	/// Each lambda reads the Vector3 as an RgbColor and prints one packed integer; "X8" pads to
	/// eight uppercase hex digits, and the four fields differ only in which channel order is
	/// packed.
	/// </summary>
	internal static readonly ColorFormat HexChannelA=new(Decoder2.Decode(""), z=>PackedFormat.ReinterpretAs<RgbColor>(ref z).PackedArgb.ToString("X8"));
	internal static readonly ColorFormat HexChannelB=new(Decoder2.Decode(""), z=>PackedFormat.ReinterpretAs<RgbColor>(ref z).PackedRgba.ToString("X8"));
	internal static readonly ColorFormat HexChannelC=new(Decoder2.Decode(""), z=>PackedFormat.ReinterpretAs<RgbColor>(ref z).PackedBgra.ToString("X8"));
	internal static readonly ColorFormat HexChannelD=new(Decoder2.Decode(""), z=>PackedFormat.ReinterpretAs<RgbColor>(ref z).PackedAbgr.ToString("X8"));
	/// <summary>
	/// Same as the hex fields above, but prints the 16-bit-per-channel packed values using a
	/// decoded format string.
	/// </summary>
	internal static readonly ColorFormat CustomChannelA=new(Decoder2.Decode(""), z=>PackedFormat.ReinterpretAs<RgbColor>(ref z).PackedArgb16.ToString(Decoder2.Decode("")));
	internal static readonly ColorFormat CustomChannelB=new(Decoder2.Decode(""), z=>PackedFormat.ReinterpretAs<RgbColor>(ref z).PackedRgba16.ToString(Decoder2.Decode("")));
	internal static readonly ColorFormat CustomChannelC=new(Decoder2.Decode(""), z=>PackedFormat.ReinterpretAs<RgbColor>(ref z).PackedBgra16.ToString(Decoder2.Decode("")));
	internal static readonly ColorFormat CustomChannelD=new(Decoder2.Decode(""), z=>PackedFormat.ReinterpretAs<RgbColor>(ref z).PackedAbgr16.ToString(Decoder2.Decode("")));
	/// <summary>
	/// Decimal counterparts of the packed hex fields; "D" gives the integer with no padding, first
	/// for the 8-bit packings, then for the 16-bit ones.
	/// </summary>
	internal static readonly ColorFormat DecimalChannelA=new(Decoder2.Decode(""), z=>PackedFormat.ReinterpretAs<RgbColor>(ref z).PackedArgb.ToString("D"));
	internal static readonly ColorFormat DecimalChannelB=new(Decoder2.Decode(""), z=>PackedFormat.ReinterpretAs<RgbColor>(ref z).PackedRgba.ToString("D"));
	internal static readonly ColorFormat DecimalChannelC=new(Decoder2.Decode(""), z=>PackedFormat.ReinterpretAs<RgbColor>(ref z).PackedBgra.ToString("D"));
	internal static readonly ColorFormat DecimalChannelD=new(Decoder2.Decode(""), z=>PackedFormat.ReinterpretAs<RgbColor>(ref z).PackedAbgr.ToString("D"));
	internal static readonly ColorFormat DecimalChannelE=new(Decoder2.Decode(""), z=>PackedFormat.ReinterpretAs<RgbColor>(ref z).PackedArgb16.ToString("D"));
	internal static readonly ColorFormat DecimalChannelF=new(Decoder2.Decode(""), z=>PackedFormat.ReinterpretAs<RgbColor>(ref z).PackedRgba16.ToString("D"));
	internal static readonly ColorFormat DecimalChannelG=new(Decoder2.Decode(""), z=>PackedFormat.ReinterpretAs<RgbColor>(ref z).PackedBgra16.ToString("D"));
	internal static readonly ColorFormat DecimalChannelH=new(Decoder2.Decode(""), z=>PackedFormat.ReinterpretAs<RgbColor>(ref z).PackedAbgr16.ToString("D"));

	/// <summary>
	/// The Vector3 has only three components, so alpha is written as the constant 255. With red
	/// 255, green 128 and blue 0 this yields the parts FF, FF, 80, 00 joined by Separator.
	/// </summary>
	internal static readonly ColorFormat HexArgbSeparated=new(Decoder2.Decode(""), z=> {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return string.Join(Separator, [255.ToString("X2"), rgb.RedByte.ToString("X2"), rgb.GreenByte.ToString("X2"), rgb.BlueByte.ToString("X2")]);
	});

	internal static readonly ColorFormat HexRgbaSeparated=new(Decoder2.Decode(""), z=> {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return string.Join(Separator, [rgb.RedByte.ToString("X2"), rgb.GreenByte.ToString("X2"), rgb.BlueByte.ToString("X2"), 255.ToString("X2")]);
	});

	/// <summary>
	/// Reverses the channel order to blue, green, red and puts the constant alpha last, so the
	/// example colour yields 00, 80, FF, FF.
	/// </summary>
	internal static readonly ColorFormat HexBgrSeparated=new(Decoder2.Decode(""), z=> {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return string.Join(Separator, [rgb.BlueByte.ToString("X2"), rgb.GreenByte.ToString("X2"), rgb.RedByte.ToString("X2"), 255.ToString("X2")]);
	});

	internal static readonly ColorFormat HexFfBgr=new(Decoder2.Decode(""), z=> {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return string.Join(Separator, [255.ToString("X2"), rgb.BlueByte.ToString("X2"), rgb.GreenByte.ToString("X2"), rgb.RedByte.ToString("X2")]);
	});

	/// <summary>
	/// Four-digit hex per 16-bit channel; the fourth part is a decoded fixed string instead of a
	/// channel value, placed first here and last in the next two fields.
	/// </summary>
	internal static readonly ColorFormat HexWordRgba=new(Decoder2.Decode(""), z=> {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return string.Join(Separator, [Decoder2.Decode(""), rgb.RedUShort.ToString("X4"), rgb.GreenUShort.ToString("X4"), rgb.BlueUShort.ToString("X4")]);
	});

	internal static readonly ColorFormat HexWordRgbPadded=new(Decoder2.Decode(""), z => {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return string.Join(Separator, [rgb.RedUShort.ToString("X4"), rgb.GreenUShort.ToString("X4"), rgb.BlueUShort.ToString("X4"), Decoder2.Decode("")]);
	});

	internal static readonly ColorFormat HexWordBgr=new(Decoder2.Decode(""), z=> {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return string.Join(Separator, [rgb.BlueUShort.ToString("X4"), rgb.GreenUShort.ToString("X4"), rgb.RedUShort.ToString("X4"), Decoder2.Decode("")]);
	});

	internal static readonly ColorFormat HexWordBgrPadded=new(Decoder2.Decode(""), z=> {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return string.Join(Separator, [Decoder2.Decode(""), rgb.BlueUShort.ToString("X4"), rgb.GreenUShort.ToString("X4"), rgb.RedUShort.ToString("X4")]);
	});

	/// <summary>
	/// Same channel orders as the separated hex fields, written in decimal with alpha fixed at 255,
	/// so the example colour yields 255, 255, 128, 0.
	/// </summary>
	internal static readonly ColorFormat DecimalByteArgb=new(Decoder2.Decode(""), z=> {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return string.Join(Separator, [255.ToString("D"), rgb.RedByte.ToString("D"), rgb.GreenByte.ToString("D"), rgb.BlueByte.ToString("D")]);
	});

	internal static readonly ColorFormat DecimalByteRgbAlpha=new(Decoder2.Decode(""), z=> {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return string.Join(Separator, [rgb.RedByte.ToString("D"), rgb.GreenByte.ToString("D"), rgb.BlueByte.ToString("D"), 255.ToString("D")]);
	});

	internal static readonly ColorFormat DecimalByteBgrAlpha=new(Decoder2.Decode(""), z=> {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return string.Join(Separator, [rgb.BlueByte.ToString("D"), rgb.GreenByte.ToString("D"), rgb.RedByte.ToString("D"), 255.ToString("D")]);
	});

	internal static readonly ColorFormat DecimalByteFfBgr=new(Decoder2.Decode(""), z=> {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return string.Join(Separator, [255.ToString("D"), rgb.BlueByte.ToString("D"), rgb.GreenByte.ToString("D"), rgb.RedByte.ToString("D")]);
	});

	/// <summary>
	/// The 16-bit variants fix alpha at 65535, the ushort maximum, because the input has no alpha
	/// component.
	/// </summary>
	internal static readonly ColorFormat DecimalUshortArgb=new(Decoder2.Decode(""), z => {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return string.Join(Separator, [((ushort) 65535).ToString("D"), rgb.RedUShort.ToString("D"), rgb.GreenUShort.ToString("D"), rgb.BlueUShort.ToString("D")]);
	});

	internal static readonly ColorFormat DecimalUshortRgbAlpha=new(Decoder2.Decode(""), z=> {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return string.Join(Separator, [rgb.RedUShort.ToString("D"), rgb.GreenUShort.ToString("D"), rgb.BlueUShort.ToString("D"), ((ushort) 65535).ToString("D")]);
	});

	internal static readonly ColorFormat DecimalUshortBgrAlpha=new(Decoder2.Decode(""), z=> {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return string.Join(Separator, [rgb.BlueUShort.ToString("D"), rgb.GreenUShort.ToString("D"), rgb.RedUShort.ToString("D"), ((ushort) 65535).ToString("D")]);
	});

	internal static readonly ColorFormat DecimalUshortFirst=new(Decoder2.Decode(""), z => {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return string.Join(Separator, [((ushort) 65535).ToString("D"), rgb.BlueUShort.ToString("D"), rgb.GreenUShort.ToString("D"), rgb.RedUShort.ToString("D")]);
	});

	/// <summary>
	/// ColorTranslator.ToOle returns an int, which is printed in decimal; for system colours it
	/// yields the system colour code instead of the RGB value.
	/// </summary>
	internal static readonly ColorFormat OleColor=new(Decoder2.Decode(""), z => ColorTranslator.ToOle(RgbColor.ToDrawingColor(PackedFormat.ReinterpretAs<RgbColor>(ref z))).ToString());

	/// <summary>
	/// ColorTranslator.ToWin32 packs red, green and blue as R | G&lt;&lt;8 | B&lt;&lt;16, so red
	/// 255, green 128, blue 0 becomes 33023.
	/// </summary>
	internal static readonly ColorFormat Win32Color=new(Decoder2.Decode(""), z => ColorTranslator.ToWin32(RgbColor.ToDrawingColor(PackedFormat.ReinterpretAs<RgbColor>(ref z))).ToString());

	/// <summary>
	/// The interpolated hex parts use X2 padding, so each channel always takes two uppercase
	/// digits.
	/// </summary>
	internal static readonly ColorFormat HexHtmlTriplet=new(Decoder2.Decode(""), z=> {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return $" {rgb.RedByte:X2}{rgb.GreenByte:X2}{rgb.BlueByte:X2}";
	});
	/// <summary>
	/// ColorTranslator.ToHtml writes #RRGGBB unless the Color is a named or system colour, which it
	/// writes by name, so the output depends on what ToDrawingColor builds.
	/// </summary>
	internal static readonly ColorFormat HtmlColor=new(Decoder2.Decode(""), z => ColorTranslator.ToHtml(RgbColor.ToDrawingColor(PackedFormat.ReinterpretAs<RgbColor>(ref z))));
	/// <summary>
	/// Prints the byte channels in decimal, separated by commas with no spaces.
	/// </summary>
	internal static readonly ColorFormat RgbFunction=new(Decoder2.Decode(""), z=> {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return $" {rgb.RedByte},{rgb.GreenByte},{rgb.BlueByte})";
	});

	/// <summary>
	/// "P0" multiplies by 100 and rounds to a whole number, so a channel of 0.5 is written as 50
	/// followed by the current culture's percent sign.
	/// </summary>
	internal static readonly ColorFormat FloatRgbFunction=new(Decoder2.Decode(""), z=> {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return $"r({rgb.RedFloat:P0},{rgb.GreenFloat:P0},{rgb.BlueFloat:P0})";
	});

	/// <summary>
	/// Hue is scaled by 360 and written with "0.", which shows no decimals, so a hue of 0.25 gives
	/// 90; saturation and lightness use the same percent formatting as above.
	/// </summary>
	internal static readonly ColorFormat HslFunction=new(Decoder2.Decode(""), z=> {

		var hsl=HslColor.FromRgbColor(PackedFormat.ReinterpretAs<RgbColor>(ref z));
		return $"dB.{hsl.Hue*360f:0.},{hsl.Saturation:P0},{hsl.Lightness:P0})";
	});

	internal static readonly ColorFormat HexTriplet=new(Decoder2.Decode(""), z=> {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return $"(&H{rgb.RedByte:X2}{rgb.GreenByte:X2}{rgb.BlueByte:X2}";
	});

	internal static readonly ColorFormat HexTripletUpper=new(Decoder2.Decode(""), z=> {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return $"&H{rgb.RedByte:X2}{rgb.GreenByte:X2}{rgb.BlueByte:X2}";
	});
	/// <summary>
	/// Bare six-digit hex with no prefix, so red 255, green 128, blue 0 gives FF8000.
	/// </summary>
	internal static readonly ColorFormat HexCompact=new(Decoder2.Decode(""), z=> {

		var rgb=PackedFormat.ReinterpretAs<RgbColor>(ref z);
		return $"{rgb.RedByte:X2}{rgb.GreenByte:X2}{rgb.BlueByte:X2}";
	});

	/// <summary>
	/// Explicit interface member that exposes Label2 as the label.
	/// </summary>
	string ILabelled.Label=>Label2;

	/// <summary>Formats a colour of any model: a custom format gets its RGB components, the others its own channels.</summary>
	public string ToString<T>(T value) where T : IDescribedValue {

		// Descriptor is read on both branches, though only the Formatter path uses it.
		var rgb=value.Descriptor;
		// The Formatter gets the RGB vector by reference through VectorRef, while table formats
		// pass their Options and a null second argument to the value's own Format.
		return HasFormatter ? Formatter(rgb.VectorRef) : value.Format(Options, null);
	}
}
