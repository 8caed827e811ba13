public enum SlotKind : int
{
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
}
