// EnumExtensions reads an enum field's display texts as EnumDisplayInfo: they are its FormattedTextAttribute.
global using EnumDisplayInfo = FormattedTextAttribute;
