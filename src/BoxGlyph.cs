public enum BoxGlyph
{
}
