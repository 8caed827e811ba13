/*
 * Holds one text, passed through StringRestorer.Restore once at construction; PlainText returns
 * the same value as Text.
 */
#pragma warning disable IDE0130

public sealed class TextAttribute(string text) : DescriptorAttribute
{
    private readonly string text = StringRestorer.Restore(text);

    public string Text => text;

    public string PlainText => Text;
}
