/*
 * Describes how a color is shown and placed in one color model, by holding three conversion
 * delegates that work from an RgbColor. FormatText converts the color into the model's own type
 * and lets a ColorFormat render it. ToVector reads that type's three components as a Vector3, and
 * ToPosition builds the type from a Vector3 and reads an RgbColor back. Default covers plain RGB,
 * and ByKey maps each Stage2 value to one prebuilt instance, with Stage2.Unknown falling back to
 * Default.
 */
using System.Collections.Frozen;
using System.Numerics;
using System.Text.Json.Serialization;

internal class CoordinateFormat : ILabelled, IBaseLabel
{
    /// <summary>
    /// Takes the source color and the chosen format; every delegate shown converts the color to a
    /// model type first and then calls the format's generic ToString for that type.
    /// </summary>
    private readonly Func<RgbColor, ColorFormat, string> formatText;
    /// <summary>
    /// Maps an RgbColor to the model's three components, read from the converted value's vector
    /// property.
    /// </summary>
    private readonly Func<RgbColor, Vector3> toVector;
    /// <summary>
    /// Maps a component vector back to an RgbColor by constructing the model type from it and
    /// reading one of its properties.
    /// </summary>
    private readonly Func<Vector3, RgbColor> toPosition;
    /// <summary>
    /// Optional display name; when null, Name derives one from the model instead.
    /// </summary>
    private string? name;

    /// <summary>
    /// Stores the arguments without checking them, so a null delegate only fails later, when the
    /// method that invokes it is called.
    /// </summary>
    public CoordinateFormat(
        ColorSet origin,
        Func<RgbColor, ColorFormat, string> formatText,
        Func<RgbColor, Vector3> toVector,
        Func<Vector3, RgbColor> toPosition,
        string? name = null)
    {
        this.formatText = formatText;
        this.toVector = toVector;
        this.toPosition = toPosition;
        Origin = origin;
        this.name = name;
    }

    [JsonPropertyName("")]
    public ColorSet Origin { get; init; }

    /// <summary>
    /// The fallback is used only when no name was passed, so entries built without a name, such as
    /// HSV, show the short display name of Origin.Model. If no short name is found, the enum's
    /// ToString text is passed in as the fallback value.
    /// </summary>
    public string Name => name ?? EnumDisplay.GetShortName(Origin.Model, Origin.Model.ToString());

    /// <summary>
    /// The constructor never assigns this, so it keeps its value only when an object initializer
    /// sets it, as Default does.
    /// </summary>
    [JsonPropertyName("")]
    public ColorFormat[] Tiles { get; init; } = null!;

    /// <summary>
    /// The lower bound of the channels; it is null unless an initializer sets it, and only Default
    /// and the RGB entry set it here.
    /// </summary>
    [JsonPropertyName("")]
    public FloatPair<float>? FloorValue { get; init; }

    /// <summary>
    /// The upper bound of the channels; like FloorValue, it is set only on Default and on the RGB
    /// entry.
    /// </summary>
    [JsonPropertyName("")]
    public FloatPair<float>? CeilingValue { get; init; }

    /// <summary>
    /// The step size of the channels; like the bounds, it is set only on Default and on the RGB
    /// entry.
    /// </summary>
    [JsonPropertyName("")]
    public FloatPair<float>? StepValue { get; init; }

    /// <summary>
    /// The result is whatever the stored delegate returns; this wrapper adds no caching or
    /// validation.
    /// </summary>
    public string FormatText(RgbColor color, ColorFormat format) => formatText.Invoke(color, format);

    public Vector3 ToVector(RgbColor color) => toVector.Invoke(color);

    /// <summary>
    /// The name suggests a position, but the return is an RgbColor made from the vector by the
    /// stored delegate.
    /// </summary>
    public RgbColor ToPosition(Vector3 vector) => toPosition.Invoke(vector);

    /// <summary>
    /// Needs no conversion, because the source is already an RgbColor. Text comes straight from
    /// ToString&lt;RgbColor&gt;, the vector is the color's own VectorRef, and a vector becomes a
    /// color through the RgbColor constructor. The Tiles array keeps the listed order of formats,
    /// and all three range properties use ChannelValue.ByteRange.
    /// </summary>
    internal static readonly CoordinateFormat Default = new(RgbColor.GetSpec(),
        (RgbColor x, ColorFormat y) => y.ToString<RgbColor>(x),
        (RgbColor x) => x.VectorRef,
        (Vector3 x) => new RgbColor(x))
    {
        Tiles = [
            ColorFormat.HtmlColor,
            ColorFormat.RgbFunction,
            ColorFormat.FloatRgbFunction,
            ColorFormat.HslFunction,
            ColorFormat.HexTriplet,
            ColorFormat.HexCompact,
            ColorFormat.HexChannelB,
            ColorFormat.HexChannelA,
            ColorFormat.HexChannelC,
            ColorFormat.HexChannelD,
            ColorFormat.CustomChannelB,
            ColorFormat.CustomChannelA,
            ColorFormat.CustomChannelC,
            ColorFormat.CustomChannelD,
            ColorFormat.DecimalChannelB,
            ColorFormat.DecimalChannelA,
            ColorFormat.DecimalChannelC,
            ColorFormat.DecimalChannelD,
            ColorFormat.DecimalChannelF,
            ColorFormat.DecimalChannelE,
            ColorFormat.DecimalChannelG,
            ColorFormat.DecimalChannelH,
            ColorFormat.HexRgbaSeparated,
            ColorFormat.HexArgbSeparated,
            ColorFormat.HexBgrSeparated,
            ColorFormat.HexFfBgr,
            ColorFormat.HexWordRgbPadded,
            ColorFormat.HexWordRgba,
            ColorFormat.HexWordBgr,
            ColorFormat.HexWordBgrPadded,
            ColorFormat.DecimalByteRgbAlpha,
            ColorFormat.DecimalByteArgb,
            ColorFormat.DecimalByteBgrAlpha,
            ColorFormat.DecimalByteFfBgr,
            ColorFormat.DecimalUshortRgbAlpha,
            ColorFormat.DecimalUshortArgb,
            ColorFormat.DecimalUshortBgrAlpha,
            ColorFormat.DecimalUshortFirst,
            ColorFormat.OleColor,
            ColorFormat.Win32Color,
            ColorFormat.HexHtmlTriplet,
            ColorFormat.HexTripletUpper,
        ],
        FloorValue = ChannelValue.ByteRange,
        CeilingValue = ChannelValue.ByteRange,
        StepValue = ChannelValue.ByteRange
    };

    /// <summary>
    /// Built once from a regular dictionary and frozen, so the set of entries is fixed after type
    /// initialization and lookups read it without locking. Indexing with a Stage2 value that has no
    /// entry throws KeyNotFoundException, while Unknown returns the same Default instance. Each
    /// entry follows one pattern: convert the RgbColor with a static factory on the model type,
    /// then format it or take its components, and for the reverse way construct the type from a
    /// vector and read a property.
    /// </summary>
    internal static readonly FrozenDictionary<Stage2, CoordinateFormat> ByKey
        = new Dictionary<Stage2, CoordinateFormat>()
        {
            [Stage2.Unknown] = Default,
            [Stage2.HSV] = new(
                HsvColor.GetDescriptor(),
                (RgbColor x, ColorFormat y) => y.ToString<HsvColor>(HsvColor.FromHwb(x)),
                (RgbColor x) => HsvColor.FromHwb(x).Components,
                (Vector3 x) => new HsvColor(x).Hwb),
            [Stage2.HSL] = new(
                HslColor.ColorSpace,
                (RgbColor x, ColorFormat y) => y.ToString<HslColor>(HslColor.FromRgbColor(x)),
                (RgbColor x) => HslColor.FromRgbColor(x).ComponentsRef,
                (Vector3 x) => new HslColor(x).Rgb),
            [Stage2.HSI] = new(
                HsiColor.ColorSpace,
                (RgbColor x, ColorFormat y) => y.ToString<HsiColor>(HsiColor.FromRgbColor(x)),
                (RgbColor x) => HsiColor.FromRgbColor(x).ComponentsRef,
                (Vector3 x) => new HsiColor(x).Rgb),
            [Stage2.HWB] = new(
                HwbColor.GetColorSpace(),
                (RgbColor x, ColorFormat y) => y.ToString<HwbColor>(HwbColor.FromHsv(x)),
                (RgbColor x) => HwbColor.FromHsv(x).Components,
                (Vector3 x) => new HwbColor(x).Hsv),
            [Stage2.RGB] = new(
                RgbColor2.GetDescriptor(),
                (RgbColor x, ColorFormat y) => y.ToString<RgbColor2>(RgbColor2.FromHwb(x)),
                (RgbColor x) => RgbColor2.FromHwb(x).Components,
                (Vector3 x) => new RgbColor2(x).Hwb)
            {
                // Among the ByKey entries, only RGB sets ranges, giving it the same byte ranges as
                // Default; the other entries leave all three null.
                FloorValue = ChannelValue.ByteRange,
                CeilingValue = ChannelValue.ByteRange,
                StepValue = ChannelValue.ByteRange
            },
            [Stage2.LAB] = new(
                LabColor.GetDefaultSpace(),
                (RgbColor x, ColorFormat y) => y.ToString<LabColor>(LabColor.FromXyzValue(x)),
                (RgbColor x) => LabColor.FromXyzValue(x).ComponentsRef,
                (Vector3 x) => new LabColor(x).Xyz,
                name: "Lab2000/2014"),
            [Stage2.LCH] = new(
                PolarLabColor.Metadata(),
                (RgbColor x, ColorFormat y) => y.ToString<PolarLabColor>(PolarLabColor.FromRgb(x)),
                (RgbColor x) => PolarLabColor.FromRgb(x).Components,
                (Vector3 x) => new PolarLabColor(x).Rgb,
                name: ""),
            [Stage2.LUV] = new(
                ColorLuv.GetDescriptor(),
                (RgbColor x, ColorFormat y) => y.ToString<ColorLuv>(ColorLuv.FromXyz(x)),
                (RgbColor x) => ColorLuv.FromXyz(x).Components,
                (Vector3 x) => new ColorLuv(x).Xyz,
                name: ""),
            [Stage2.LCHuv] = new(
                PolarLuvColor.MetadataAlt(),
                (RgbColor x, ColorFormat y) => y.ToString<PolarLuvColor>(PolarLuvColor.FromRgb(x)),
                (RgbColor x) => PolarLuvColor.FromRgb(x).Components,
                (Vector3 x) => new PolarLuvColor(x).Rgb,
                name: ""),
            [Stage2.XYZ] = new(
                ColorConversions2.GetDescriptor(),
                (RgbColor x, ColorFormat y) => y.ToString<ColorConversions2>(ColorConversions2.FromRgbColor(x)),
                (RgbColor x) => ColorConversions2.FromRgbColor(x).Components,
                (Vector3 x) => new ColorConversions2(x).AsXyz,
                name: ""),
            [Stage2.XYY] = new(
                XyyColor.GetDescriptor(),
                (RgbColor x, ColorFormat y) => y.ToString<XyyColor>(XyyColor.Create(x)),
                (RgbColor x) => XyyColor.Create(x).RawVector,
                (Vector3 x) => new XyyColor(x).Tristimulus,
                name: ""),
            [Stage2.LAB2] = new(
                ColorLab.GetDescriptor(),
                (RgbColor x, ColorFormat y) => y.ToString<ColorLab>(ColorLab.FromXyz(x)),
                (RgbColor x) => ColorLab.FromXyz(x).Components,
                (Vector3 x) => new ColorLab(x).Xyz),
            [Stage2.Coordinates] = new(
                ColorCoordinates.Descriptor4(),
                (RgbColor x, ColorFormat y) => y.ToString<ColorCoordinates>(ColorCoordinates.FromRgb(x)),
                (RgbColor x) => ColorCoordinates.FromRgb(x).ComponentsRef,
                (Vector3 x) => new ColorCoordinates(x).Rgb),
            [Stage2.YUV] = new(
                YuvColor.GetColorSpace(),
                (RgbColor x, ColorFormat y) => y.ToString<YuvColor>(YuvColor.FromRgb(x)),
                (RgbColor x) => YuvColor.FromRgb(x).YuvVectorRef,
                (Vector3 x) => new YuvColor(x).Rgb),
            [Stage2.YIQ] = new(
                YiqColor.GetColorSpace(),
                (RgbColor x, ColorFormat y) => y.ToString<YiqColor>(YiqColor.FromRgb(x)),
                (RgbColor x) => YiqColor.FromRgb(x).VectorRef,
                (Vector3 x) => new YiqColor(x).Rgb),
            [Stage2.ScaledCoordinates] = new(
                ScaledColorCoordinates.Descriptor5(),
                (RgbColor x, ColorFormat y) => y.ToString<ScaledColorCoordinates>(ScaledColorCoordinates.FromRgb(x)),
                (RgbColor x) => ScaledColorCoordinates.FromRgb(x).ComponentsRef,
                (Vector3 x) => new ScaledColorCoordinates(x).Rgb),
        }.ToFrozenDictionary();

    /// <summary>
    /// The explicit interface member gives ILabelled callers the same text as Name, so a custom
    /// name or the enum fallback shows up in both.
    /// </summary>
    string ILabelled.Label => Name;
}
