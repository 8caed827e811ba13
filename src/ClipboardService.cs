/*
 * Wraps the Windows Forms Clipboard behind one shared instance and turns clipboard exceptions into
 * false or empty results. Text, images, file lists and raw data each get try-style getters and
 * setters. Images read from the clipboard are converted to 32-bit ARGB and wrapped in a
 * LockedBitmap. Images written to it are either taken from a held Bitmap or rebuilt by copying
 * pixels. GetClipboardContent combines the getters in a fixed priority order to find either a
 * bitmap or an image file path.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

public sealed class ClipboardService : ClipboardProvider
{
    /// <summary>
    /// The class holds no instance fields, so one shared instance serves every caller.
    /// </summary>
    public static ClipboardService Instance { get; } = new();

    public override void Clear()
    {
        try
        {
            // Clipboard calls throw when the clipboard can't be opened, for example while another
            // process holds it. Here that failure is ignored.
            Clipboard.Clear();
        }
        catch
        {
        }
    }

    public override bool TryGetText(out string? text)
    {
        text = null;
        try
        {
            // GetText returns an empty string when no text is present, so this reports true with
            // "" rather than false. Only an exception gives false.
            text = Clipboard.GetText();
            return true;
        }
        catch
        {
            // ignore
        }
        return false;
    }

    public bool TryGetTextFormat(TextDataFormat format, out string? text)
    {
        text = null;
        try
        {
            // The format is checked first, so unlike TryGetText this returns false when no text of
            // that format exists.
            if (!Clipboard.ContainsText(format))
            {
                return false;
            }
            text = Clipboard.GetText(format);
            return true;
        }
        catch
        {
            // ignore
        }

        return false;
    }

    public override bool TrySetText(string text)
    {
        try
        {
            // Clipboard.SetText throws on null or empty text, so empty input clears the clipboard
            // and still counts as success.
            if (TextUtil.IsNullOrEmpty(text))
            {
                Clipboard.Clear();
            }
            else
            {
                Clipboard.SetText(text);
            }

            return true;
        }
        catch
        {
            // ignore
        }

        return false;
    }

    public void SetTextFormat(string text, TextDataFormat format)
    {
        // Unlike TrySetText, empty text here leaves the clipboard untouched.
        if (TextUtil.IsNullOrEmpty(text))
        {
            return;
        }

        try
        {
            Clipboard.SetText(text, format);
        }
        catch
        {
            // ignore
        }
    }

    public override bool TryGetImage(out IClipboardImage? panelBitmap)
    {
        panelBitmap = null;

        try
        {
            var image = Clipboard.GetImage();
            if (image is null)
            {
                return false;
            }

            // Only Bitmap results are converted. Any other Image type is reported as not found.
            if (image is not Bitmap bitmap)
            {
                return false;
            }

            var target = bitmap;
            // A bitmap in any other pixel format is cloned into 32bppArgb. The source is disposed
            // whether or not the clone succeeded, and a failed clone returns false.
            if (bitmap.PixelFormat != PixelFormat.Format32bppArgb) 
            {
                try
                {
                    target = bitmap.Clone(
                                          new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                                          PixelFormat.Format32bppArgb);
                }
                catch
                {
                    target = null;
                }

                bitmap.Dispose();
            }

            if (target is null)
            {
                return false;
            }

            // The caller gets the 32bppArgb bitmap wrapped in a LockedBitmap opened for read and
            // write.
            panelBitmap = new LockedBitmap<PixelTag, byte>(target, null, ImageLockMode.ReadWrite, true);

            return true;
        }
        catch
        {
            // Ignore errors.
        }

        return false;
    }

    public override bool TrySetImage(IClipboardImage? panelBitmap)
    {
        try
        {
            // A null image clears the clipboard and counts as success.
            if (panelBitmap is null)
            {
                Clipboard.Clear();
            }
            else if (panelBitmap is ImageHolder<Bitmap> holder && ((IKeyed<Bitmap>)holder).Value is { } clipboardBitmap)
            {
                // A held Bitmap is placed directly, without copying pixels.
                Clipboard.SetImage(clipboardBitmap);
            }
            else
            {
                // Otherwise a Bitmap is taken from the image, or a new 32bppArgb bitmap of the
                // same size is filled by copying pixels. If the copy fails, that bitmap is
                // disposed and the method returns false.
                if (!ImageHelper.TryGetBitmap(panelBitmap, out Bitmap? bitmap))
                {
                    bitmap = new Bitmap(panelBitmap.Width, panelBitmap.Height, PixelFormat.Format32bppArgb);
                    var locked = new LockedBitmap<PixelTag, byte>(bitmap, null, ImageLockMode.ReadWrite, false);
                    var copied = panelBitmap.CopyPixelsTo<PixelTag>(locked.Pixels);
                    // The locked view is disposed before the bitmap is handed to the clipboard.
                    locked.Dispose();
                    if (!copied)
                    {
                        bitmap.Dispose();
                        bitmap = null;
                    }
                }

                if (bitmap is null)
                {
                    return false;
                }

                Clipboard.SetImage(bitmap);

                bitmap.Dispose();

                return true;
            }

            return true;
        }
        catch
        {
            // Ignore errors.
        }

        return false;
    }

    public void SetBitmap(Bitmap bitmap)
    {
        // A null bitmap is a no-op.
        if (bitmap is null)
        {
            return;
        }

        try
        {
            Clipboard.SetImage(bitmap);
        }
        catch
        {
            // ignore
        }
    }

    public bool TryGetData(string? format, out object? value)
    {
        value = null;

        try
        {
            value = Clipboard.GetData(format!);
            // GetData returns null for a format that isn't present, which gives false.
            return value is not null;
        }
        catch
        {
            // ignore
        }

        return false;
    }

    public bool TryGetFileDropList(out string[]? files)
    {
        files = null;

        try
        {
            if (!Clipboard.ContainsFileDropList())
            {
                return false;
            }

            var fileCollection = Clipboard.GetFileDropList();
            // An empty list counts as absent, so true always means at least one path.
            if (fileCollection is null || fileCollection.Count < 1)
            {
                return false;
            }

            files = new string[fileCollection.Count];
            for (var i = 0; i < fileCollection.Count; i++)
            {
                files[i] = fileCollection[i]!;
            }

            return true;
        }
        catch
        {
            // ignore
        }

        return false;
    }

    public bool TrySetFileDropList(IReadOnlyCollection<string> items)
    {
        // A null or empty list reports success without touching the clipboard.
        if (items is null || items.Count < 1)
        {
            return true;
        }

        try
        {
            // SetFileDropList takes a StringCollection, so the items are copied into one.
            StringCollection files = [];

            foreach (var item in items)
            {
                files.Add(item);
            }

            Clipboard.SetFileDropList(files);

            return true;
        }
        catch
        {
            // ignore
        }

        return false;
    }

    public bool SetDataObject(object data, bool copy)
    {
        try
        {
            // With copy set to true, the data stays on the clipboard after the application exits.
            Clipboard.SetDataObject(data, copy);

            return true;
        }
        catch
        {
            // ignore
        }

        return false;
    }

    public bool ContainsText()
    {
        try
        {
            // An exception while querying reports no text.
            return Clipboard.ContainsText();
        }
        catch
        {
            // ignore
        }

        return false;
    }

    public bool ContainsFileDropList()
    {
        try
        {
            return Clipboard.ContainsFileDropList();
        }
        catch
        {
            // ignore
        }

        return false;
    }

    public (Bitmap?, string?) GetClipboardContent(bool useDataFormat = true)
    {
        try
        {
            // Sources are tried in order, and the first hit wins: raw data read as a MemoryStream,
            // a clipboard image, the first file-drop path, ANSI text, then Unicode text. For
            // example, a drop list [a.png, b.txt] returns a.png if IsImagePath accepts it, because
            // only the first path is checked.
            if (useDataFormat && TryGetData("", out var data))
            {
                // Data that isn't a MemoryStream fails the cast. The catch then returns (null,
                // null) without trying the later sources.
                return (new Bitmap((MemoryStream)data!), null);
            }

            if (TryGetImage(out var image) && image is LockedBitmap<PixelTag, byte> locked)
            {
                return (locked.ToBitmap(), null);
            }

            if (TryGetFileDropList(out var files) && SpanHelper.IsImagePath(files![0].AsSpan()))
            {
                return (null, files[0]);
            }

            // Text is returned as a path only when IsImagePath accepts it.
            if (TryGetTextFormat(TextDataFormat.Text, out var text) && SpanHelper.IsImagePath(text.AsSpan()))
            {
                return (null, text);
            }

            if (TryGetTextFormat(TextDataFormat.UnicodeText, out text) && SpanHelper.IsImagePath(text.AsSpan()))
            {
                return (null, text);
            }
        }
        catch
        {
            // ignore
        }

        // (null, null) means nothing usable was found or a step threw.
        return (null, null);
    }
}
