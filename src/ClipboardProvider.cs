/// <summary>Clipboard access: text and images (ClipboardService is the WinForms one).</summary>
public abstract class ClipboardProvider
{
    public abstract void Clear();

    public abstract bool TryGetText(out string? text);

    public abstract bool TrySetText(string text);

    public abstract bool TryGetImage(out IClipboardImage? image);

    public abstract bool TrySetImage(IClipboardImage? image);
}
