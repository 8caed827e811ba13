/// <summary>
/// Twenty-six levels numbered 0 to 25, each declared once as a SlotNN field, then given a second
/// and sometimes a third name by alias members that add no new values. A switch can hold only one
/// case per value, so using both Rec709 and Luminance there fails to compile, and Enum.ToString on
/// such a value may return any of its names.
/// </summary>
public enum SlotKind : int
{
    /// <summary>
    /// Every SlotNN field carries the same FormattedText arguments, ending in CodeKind.None;
    /// attributes belong to the field they are written on, so reading them through an alias name
    /// such as Weighted finds none.
    /// </summary>
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot00 = 0,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot01 = 1,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot02 = 2,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot03 = 3,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot04 = 4,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot05 = 5,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot06 = 6,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot07 = 7,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot08 = 8,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot09 = 9,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot10 = 10,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot11 = 11,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot12 = 12,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot13 = 13,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot14 = 14,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot15 = 15,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot16 = 16,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot17 = 17,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot18 = 18,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot19 = 19,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot20 = 20,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot21 = 21,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot22 = 22,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot23 = 23,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot24 = 24,
    [FormattedText("", "", "", '\u200B', "", "", "", CodeKind.None)]
    Slot25 = 25,

    // The names ColorConversions.ReadChannel uses, in the order of its cases.
    Weighted = Slot00,
    Rec601 = Slot01,
    Rec709 = Slot02,
    Rec2020 = Slot03,
    PresetTint = Slot04,
    HsvIntensity = Slot05,
    Red = Slot06,
    Green = Slot07,
    Blue = Slot08,
    Minimum = Slot09,
    Maximum = Slot10,
    Median = Slot11,
    StandardLuma = Slot12,
    HsiIntensity = Slot13,
    HslLightness = Slot14,
    FirstComponent = Slot15,
    AltGreen = Slot16,
    LabLightness = Slot17,
    MidRange = Slot18,
    ChannelX = Slot19,
    ChannelY = Slot20,
    ChannelZ = Slot21,
    ComponentMinimum = Slot22,
    ComponentMedian = Slot23,
    ComponentMaximum = Slot24,
    ComponentAverage = Slot25,

    // The names the grey presets of HarmonyPreset use for the same levels.
    Average = Weighted,
    Luminance = Rec709,
    Lightness = HslLightness,
    Value = HsvIntensity,
    Intensity = HsiIntensity,
    Luma = Rec601,
    Desaturation = MidRange,
    RedChannel = Red,
    GreenChannel = Green,
    BlueChannel = Blue,
    /// <summary>
    /// Decomposition equals Median and Slot11, value 11, so parsing any of the three names gives
    /// the same value.
    /// </summary>
    Decomposition = Median,
}
