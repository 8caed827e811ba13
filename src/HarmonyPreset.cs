/*
 * Wraps one color transformation as a named, optionally described preset, and holds a fixed static
 * catalog of such presets in Presets. Each preset keeps its transform delegate in the captured
 * primary-constructor parameter, and Apply simply invokes it on the color it is given, so the
 * preset holds no state of its own beyond name, description and delegate. Only Name and
 * Description2 are properties, and they are serialized under the JSON names "Name" and
 * "Description"; the delegate is not a property and so never appears in serialized output. The
 * interface members below expose the same two values under other names, so Name and Description2
 * are the single source for every label and text.
 */
using System;
using System.Text.Json.Serialization;

/// <summary>
/// Represents a color theory.
/// </summary>
internal class HarmonyPreset(string name, Func<RgbColor, RgbColor> transform, string? description = null)
    : IColorAdjustment, ILabelled, IBaseLabel, IDescribed, IAlternated, IDescribable
{
    #region Properties

    /// <summary>
    /// Gets the name of the theory.
    /// </summary>
    [JsonPropertyName("Name")]
    public string Name { get; init; } = name;

    /// <summary>
    /// Gets the description of the theory.
    /// </summary>
    [JsonPropertyName("Description")]
    public string? Description2 { get; init; } = description;

    #endregion

    #region Public methods

    /// <summary>
    /// Transforms the given color.
    /// </summary>
    /// <param name="c">Color that should be transformed.</param>
    /// <returns>Transformed color.</returns>
    public RgbColor Apply(RgbColor c) => transform(c);

    #endregion

    #region Private methods

    /// <summary>
    /// Snaps one channel to the nearest multiple of 51 by dividing by 51, rounding to a whole step
    /// and scaling back, so the result is always one of 0, 51, 102, 153, 204 or 255. For example,
    /// 130 / 51 ≈ 2.549 rounds to 3, giving 153, while 127 / 51 ≈ 2.490 rounds to 2, giving 102. No
    /// byte value divides to an exact .5, because 51 is odd, so the midpoint rule of Math.Round
    /// never decides a case. The largest result is 5 * 51 = 255, so the cast back to byte cannot
    /// overflow. Applied to all three channels, it leaves 6 levels per channel, or 216 colors in
    /// all.
    /// </summary>
    private static byte RoundTo51Multiple(byte value) => (byte)(Math.Round(value / 51d) * 51);

    #endregion

    #region Other items

    private const string complementaryHelpText =
        "A color among 3 complementary colors with hues 120° apart.";

    private const string rectangularHelpText =
        "A color among two complementary pairs that together form a rectangle on the color wheel.";

    private const string squareHelpText =
        "A color among two complementary pairs that together form a square on the color wheel.";

    private const string triadicHelpText =
        "A color among 3 complementary colors with hues 30° apart.";

    /// <summary>
    /// The static initializer builds the whole catalog, and runs every Decode call for names and
    /// descriptions, before the type is first used; the order of entries is the order callers see.
    /// Entries given no third argument keep a null Description2. Each entry's lambda only forwards
    /// to a ColorConversions method or an RgbColor member with fixed arguments. The CreateGray
    /// entries differ only in their SlotKind and all pass the same three weights of 0.33333334f.
    /// The brightness, tint, saturation, shade and warmth entries differ only in their first amount
    /// and all pass 0f and 1f as the last two arguments.
    /// </summary>
    internal static readonly HarmonyPreset[] Presets =
    [
        new(Decoder2.Decode(""), c => c),
		new(Decoder2.Decode(""), c => c.Inverted),
		new(Decoder2.Decode(""), c => c.RedOnly),
		new(Decoder2.Decode(""), c => c.GreenOnly),
		new(Decoder2.Decode(""), c => c.BlueOnly),
		new(Decoder2.Decode(""), c => ColorConversions.InvertHueOpposite(c)),
		new(Decoder2.Decode(""), c => ColorConversions.InvertHue(c)),
		new(Decoder2.Decode(""), c => ColorConversions.SplitComplementHue(c, Direction.Forward)),
		new(Decoder2.Decode(""), c => ColorConversions.SplitComplementHue(c, Direction.Backward)),
		new(Decoder2.Decode(""), c => ColorConversions.ShiftHueThird(c, Direction.Forward),
			$"Maps every pixel to the nearest of the 4,096 palette colors shown on the 4096 Color spectrum."),
		new(Decoder2.Decode(""), c => ColorConversions.ShiftHueThird(c, Direction.Backward),
			$"Maps every pixel to the nearest of only 256 palette colors like Microsoft Windows with more accurate colors and more gradients."),
		new(Decoder2.Decode(""), c => ColorConversions.ShiftHueSteps(c, 1), Decoder2.Decode("")),
		new(Decoder2.Decode(""), c => ColorConversions.ShiftHueTones(c, 1), Decoder2.Decode("")),
		new(Decoder2.Decode(""), c => ColorConversions.ShiftHueTones(c, 2), Decoder2.Decode("")),
		new(Decoder2.Decode(""), c => ColorConversions.ShiftHueTones(c, 3), Decoder2.Decode("")),
		new(Decoder2.Decode(""), c => ColorConversions.NudgeHue(c, Direction.Forward), Decoder2.Decode("")),
		new(Decoder2.Decode(""), c => ColorConversions.NudgeHue(c, Direction.Backward), Decoder2.Decode("")),
		new(Decoder2.Decode(""), c => ColorConversions.InvertValue(c)),
		new(Decoder2.Decode(""), c => ColorConversions.SplitComplementSaturation(c, Direction.Forward)),
		new(Decoder2.Decode(""), c => ColorConversions.SplitComplementSaturation(c, Direction.Backward)),
		new(Decoder2.Decode(""), c => ColorConversions.ShiftValueThird(c, Direction.Forward), Decoder2.Decode("")),
		new(Decoder2.Decode(""), c => ColorConversions.ShiftValueThird(c, Direction.Backward), Decoder2.Decode("")),
		new(Decoder2.Decode(""), c => ColorConversions.ShiftValueSteps(c, 1), Decoder2.Decode("")),
		new(Decoder2.Decode(""), c => ColorConversions.ShiftValueTones(c, 1), Decoder2.Decode("")),
		new(Decoder2.Decode(""), c => ColorConversions.ShiftValueTones(c, 2), Decoder2.Decode("")),
		new(Decoder2.Decode(""), c => ColorConversions.ShiftValueTones(c, 3), Decoder2.Decode("")),
		new(Decoder2.Decode(""), c => ColorConversions.NudgeValue(c, Direction.Forward), Decoder2.Decode("")),
		new(Decoder2.Decode(""), c => ColorConversions.NudgeValue(c, Direction.Backward), Decoder2.Decode("")),
		new(Decoder2.Decode(""), c => new RgbColor(RoundTo51Multiple(c.RedByte),
			RoundTo51Multiple(c.GreenByte), RoundTo51Multiple(c.BlueByte))),
		new(Decoder2.Decode(""), c => ColorConversions.CreateGray(c, SlotKind.Average,
			0.33333334f, 0.33333334f, 0.33333334f)),
		new(Decoder2.Decode(""), c => ColorConversions.CreateGray(c, SlotKind.Luminance,
			0.33333334f, 0.33333334f, 0.33333334f)),
		new(Decoder2.Decode(""), c => ColorConversions.CreateGray(c, SlotKind.Lightness,
			0.33333334f, 0.33333334f, 0.33333334f)),
		new(Decoder2.Decode(""), c => ColorConversions.CreateGray(c, SlotKind.Value,
			0.33333334f, 0.33333334f, 0.33333334f)),
		new(Decoder2.Decode(""), c => ColorConversions.CreateGray(c, SlotKind.Intensity,
			0.33333334f, 0.33333334f, 0.33333334f)),
		new(Decoder2.Decode(""), c => ColorConversions.CreateGray(c, SlotKind.Luma,
			0.33333334f, 0.33333334f, 0.33333334f)),
		new(Decoder2.Decode(""), c => ColorConversions.CreateGray(c, SlotKind.Maximum,
			0.33333334f, 0.33333334f, 0.33333334f)),
		new(Decoder2.Decode(""), c => ColorConversions.CreateGray(c, SlotKind.Minimum,
			0.33333334f, 0.33333334f, 0.33333334f)),
		new(Decoder2.Decode(""), c => ColorConversions.CreateGray(c, SlotKind.Desaturation,
			0.33333334f, 0.33333334f, 0.33333334f)),
		new(Decoder2.Decode(""), c => ColorConversions.CreateGray(c, SlotKind.RedChannel,
			0.33333334f, 0.33333334f, 0.33333334f)),
		new(Decoder2.Decode(""), c => ColorConversions.CreateGray(c, SlotKind.GreenChannel,
			0.33333334f, 0.33333334f, 0.33333334f)),
		new(Decoder2.Decode(""), c => ColorConversions.CreateGray(c, SlotKind.BlueChannel,
			0.33333334f, 0.33333334f, 0.33333334f)),
		new(Decoder2.Decode(""), c => ColorConversions.CreateGray(c, SlotKind.Decomposition,
			0.33333334f, 0.33333334f, 0.33333334f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseChroma(c, 0.1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseChroma(c, 0.25f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseChroma(c, 0.33f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseChroma(c, 0.5f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseChroma(c, 0.66f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseChroma(c, 0.75f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseChroma(c, 0.9f)),
		new(Decoder2.Decode(""), c => ColorConversions.DecreaseChroma(c, 0.1f)),
		new(Decoder2.Decode(""), c => ColorConversions.DecreaseChroma(c, 0.25f)),
		new(Decoder2.Decode(""), c => ColorConversions.DecreaseChroma(c, 0.33f)),
		new(Decoder2.Decode(""), c => ColorConversions.DecreaseChroma(c, 0.5f)),
		new(Decoder2.Decode(""), c => ColorConversions.DecreaseChroma(c, 0.66f)),
		new(Decoder2.Decode(""), c => ColorConversions.DecreaseChroma(c, 0.75f)),
		new(Decoder2.Decode(""), c => ColorConversions.DecreaseChroma(c, 0.9f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseBrightness(c, 0.1f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseBrightness(c, 0.25f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseBrightness(c, 0.33f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseBrightness(c, 0.5f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseBrightness(c, 0.75f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseBrightness(c, 1f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseBrightness(c, 1.5f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseBrightness(c, 2f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.FullBrightness(c)),
		new(Decoder2.Decode(""), c => ColorConversions.ReduceBrightness(c, 0.1f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.ReduceBrightness(c, 0.25f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.ReduceBrightness(c, 0.33f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.ReduceBrightness(c, 0.5f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.ReduceBrightness(c, 0.75f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.ReduceBrightness(c, 1f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.ReduceBrightness(c, 1.5f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.ReduceBrightness(c, 2f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseTint(c, 0.1f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseTint(c, 0.25f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseTint(c, 0.33f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseTint(c, 0.5f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseTint(c, 0.75f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseTint(c, 1f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseTint(c, 1.5f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseTint(c, 2f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.ReduceTint(c, 0.1f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.ReduceTint(c, 0.25f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.ReduceTint(c, 0.33f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.ReduceTint(c, 0.5f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.ReduceTint(c, 0.75f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.ReduceTint(c, 1f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.ReduceTint(c, 1.5f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.ReduceTint(c, 2f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.Desaturate(c, 0.1f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.Desaturate(c, 0.25f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.Desaturate(c, 0.33f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.Desaturate(c, 0.5f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.Desaturate(c, 0.75f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.Desaturate(c, 1f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.Desaturate(c, 1.5f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.Desaturate(c, 2f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.Saturate(c, 0.1f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.Saturate(c, 0.25f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.Saturate(c, 0.33f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.Saturate(c, 0.5f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.Saturate(c, 0.75f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.Saturate(c, 1f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.Saturate(c, 1.5f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.Saturate(c, 2f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.MaxSaturation(c)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseShade(c, 0.1f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseShade(c, 0.25f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseShade(c, 0.33f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseShade(c, 0.5f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseShade(c, 0.75f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseShade(c, 1f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseShade(c, 1.5f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseShade(c, 2f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseWarmth(c, 0.1f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseWarmth(c, 0.25f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseWarmth(c, 0.33f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseWarmth(c, 0.5f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseWarmth(c, 0.75f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseWarmth(c, 1f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseWarmth(c, 1.5f, 0f, 1f)),
		new(Decoder2.Decode(""), c => ColorConversions.IncreaseWarmth(c, 2f, 0f, 1f))
	];

    #endregion

    /// <summary>
    /// Implemented explicitly, so the label is reachable only through an ILabelled reference and
    /// always equals Name; System.Text.Json does not serialize it, because it is not a public
    /// member of the class.
    /// </summary>
    string ILabelled.Label => Name;
    /// <summary>
    /// Reached only through an IDescribed reference, it returns Description2 as it stands, so it is
    /// null for every preset built without a description, even though the interface property is
    /// declared as a non-nullable string.
    /// </summary>
    string IDescribed.Description => Description2;
    /// <summary>
    /// Returns the same value as IDescribed.Description, so changing Description2 changes both
    /// texts together.
    /// </summary>
    string? IAlternated.Text => Description2;
}
