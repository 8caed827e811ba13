/*
 * Provides drawing helpers built on GDI+ and GDI: a lazily loaded shared texture, text drawn
 * through an off-screen bitmap in several render modes, a check-box image, and themed caption
 * text. The text helpers borrow device contexts with GetHdc, copy the target's existing pixels
 * into a temporary surface with BitBlt where needed, draw there, and bring the result back. Each
 * GetHdc is paired with a ReleaseHdc before the Graphics is used for GDI+ drawing again.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

public static partial class GraphicsHelpers2
{
    public static Bitmap TextureBitmap
    {
        get
        {
            // Loaded from embedded PNG bytes on first access and reused afterwards. The bitmap is
            // shared, so callers must not dispose it.
            Bitmap? o_bmp = textureBitmap;
            if (o_bmp is null)
            {
                o_bmp = new(new MemoryStream(PlaceholderPng.PngBytes.ToArray()));
                textureBitmap = o_bmp;
            }

            return o_bmp;
        }
    }

    public static void DrawTextToBitmap(this Graphics graphics, string text, Font font, Rectangle rect, BmpDrawTextRenderMode renderMode = BmpDrawTextRenderMode.GDI, Point offset = default, Color foreColor = default, Brush? foreBrush = null, StringFormat? formatFlags = null, TextRenderingHint hintAA = TextRenderingHint.AntiAliasGridFit, SmoothingMode smoothingMode = SmoothingMode.AntiAlias, TextFormatFlags formatFlags2 = 0)
    {
        // Null or empty text draws nothing and leaves the Graphics settings unchanged.
        if (string.IsNullOrEmpty(text)) return;
        // Saved so the caller's compositing mode can be restored after the temporary bitmap is
        // drawn back.
        var o_compositingModeSaved = graphics.CompositingMode;

        graphics.CompositingMode = CompositingMode.SourceOver;
        using var o_bmpTmp = new Bitmap(rect.Width, rect.Height, PixelFormat.Format32bppArgb);

        // Matching the target's DPI keeps point-sized fonts the same size as if they were drawn
        // directly on the target.
        o_bmpTmp.SetResolution(graphics.DpiX, graphics.DpiY);
        using (var o_grfTmp = Graphics.FromImage(o_bmpTmp))
        {
            o_grfTmp.Clear(Color.Transparent);

            o_grfTmp.CompositingMode = CompositingMode.SourceOver;
            o_grfTmp.CompositingQuality = CompositingQuality.HighQuality;

            o_grfTmp.PixelOffsetMode = PixelOffsetMode.HighQuality;
            o_grfTmp.TextRenderingHint = hintAA;
            o_grfTmp.SmoothingMode = smoothingMode;
            // ClearType hinting forces the GDIAA path, which first copies the target pixels,
            // because ClearType needs an opaque background to draw on.
            if (hintAA == TextRenderingHint.ClearTypeGridFit)
                renderMode = BmpDrawTextRenderMode.GDIAA;
            switch (renderMode)
            {
                case BmpDrawTextRenderMode.GDI:
                case BmpDrawTextRenderMode.GDIAA:
                {
                    Brush tmp_foreBrush;
                    var brush_filled = false;
                    // Uses black when neither a color nor a brush is given and prefers an explicit
                    // brush. Otherwise it creates a brush, which this method disposes after
                    // drawing.
                    if (foreColor == default && foreBrush is null)
                        tmp_foreBrush = Brushes.Black;
                    else if (foreBrush is not null)
                        tmp_foreBrush = foreBrush;
                    else
                    {
                        tmp_foreBrush = new SolidBrush(foreColor);
                        brush_filled = true;
                    }

                    if (renderMode == BmpDrawTextRenderMode.GDIAA)
                    {
                        // Flushes pending GDI+ drawing so the BitBlt copies current pixels. Both
                        // HDCs are released again before DrawString runs.
                        graphics.Flush();

                        nint hdc_g = graphics.GetHdc();
                        nint hdc_tmp_grf = o_grfTmp.GetHdc();

                        NativeMethods.BitBlt(hdc_tmp_grf, 0, 0, rect.Width, rect.Height, hdc_g, rect.X, rect.Y, RasterOperation.SRCCOPY);
                        o_grfTmp.ReleaseHdc(hdc_tmp_grf);
                        graphics.ReleaseHdc(hdc_g);

                        o_grfTmp.TextRenderingHint = TextRenderingHint.ClearTypeGridFit; // antialiasing after the back buffer was copied
                    }

                    if (formatFlags is null)
                        o_grfTmp.DrawString(text, font, tmp_foreBrush, new Rectangle(offset, rect.Size));
                    else
                        o_grfTmp.DrawString(text, font, tmp_foreBrush, new Rectangle(offset, rect.Size), formatFlags);

                    if (brush_filled) tmp_foreBrush.Dispose();
                    break;
                }
                case BmpDrawTextRenderMode.NET:
                {
                    // TextRenderer draws with GDI onto the transparent bitmap and takes
                    // formatFlags2 rather than the StringFormat.
                    TextRenderer.DrawText(o_grfTmp, text, font, new Rectangle(offset, rect.Size), foreColor, formatFlags2);
                    break;
                }
                case BmpDrawTextRenderMode.NETDC:
                {
                    // Copies the target region into a compatible bitmap, draws the text over that
                    // real background, then copies the result into the temporary bitmap. The
                    // compatible DC and bitmap are deleted here, and both borrowed HDCs are
                    // released afterwards.
                    graphics.Flush();

                    nint o_hdcDstBg = graphics.GetHdc();
                    nint o_hdcTmpBmp = o_grfTmp.GetHdc();
                    nint o_hdcTmpBmpCompat = NativeMethods.CreateCompatibleDC(o_hdcTmpBmp);
                    nint o_hbmpTmpCompat = NativeMethods.CreateCompatibleBitmap(o_hdcTmpBmp, rect.Width, rect.Height);

                    NativeMethods.SelectObject(o_hdcTmpBmpCompat, o_hbmpTmpCompat);
                    NativeMethods.BitBlt(o_hdcTmpBmpCompat, 0, 0, rect.Width, rect.Height, o_hdcDstBg, rect.X, rect.Y, RasterOperation.SRCCOPY);
                    using (var o_hostComposite = Graphics.FromHdc(o_hdcTmpBmpCompat))
                    {
                        TextRenderer.DrawText(o_hostComposite, text, font, new Rectangle(offset, rect.Size), foreColor, Color.Transparent, formatFlags2);

                        nint o_hdcDstBgComposite = o_hostComposite.GetHdc();
                        NativeMethods.BitBlt(o_hdcTmpBmp, 0, 0, rect.Width, rect.Height, o_hdcDstBgComposite, 0, 0, RasterOperation.SRCCOPY);
                        o_hostComposite.ReleaseHdc(o_hdcDstBgComposite);
                    }

                    NativeMethods.DeleteObject(o_hbmpTmpCompat);
                    NativeMethods.DeleteDC(o_hdcTmpBmpCompat);

                    o_grfTmp.ReleaseHdc(o_hdcTmpBmp);
                    graphics.ReleaseHdc(o_hdcDstBg);

                    break;
                }
            }
        }

        // Draws the temporary bitmap at rect's position with SourceOver, then restores the saved
        // compositing mode.
        graphics.DrawImageUnscaled(o_bmpTmp, rect);

        graphics.CompositingMode = o_compositingModeSaved;
    }

    public static Bitmap CreateCheckBoxBitmap(Size size, CheckBoxState state)
    {
        // Returns a new bitmap that the caller owns and disposes. The check box is drawn at the
        // top-left at its themed size, not stretched to fill size.
        var o_bmp = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
        using (var g = Graphics.FromImage(o_bmp))
        {
            g.Clear(Color.Transparent);
            CheckBoxRenderer.DrawCheckBox(g, new Point(0, 0), state);
            return o_bmp;
        }
    }

    public static void DrawCaptionText(this Graphics graphics, string text, Font font, Rectangle rect, Color bgSurfaces, TextLayoutFlags flags, bool refresh, bool ellipsis, int radiusCorner)
    {
        // The nested finally blocks delete the memory DC and release the borrowed HDC even if
        // drawing throws.
        nint hdc_g = graphics.GetHdc();
        try
        {
            nint hdc_tmp = NativeMethods.CreateCompatibleDC(hdc_g);
            try
            {
                // create DIB section
                var bi = default(StructSize);
                bi.bmiHeader.biSize = StructSize.HeaderSize;
                bi.bmiHeader.biWidth = rect.Width;
                // A negative height makes a top-down DIB, so row 0 is the top line, as in rect's
                // coordinates.
                bi.bmiHeader.biHeight = -rect.Height;
                bi.bmiHeader.biPlanes = 1;
                bi.bmiHeader.biBitCount = 32;
                var hbmp = NativeMethods.CreateDIBSection(hdc_g, bi, 0u, 0, IntPtr.Zero, 0u);
                NativeMethods.SelectObject(hdc_tmp, hbmp);
                var hfont = font.ToHfont();
                NativeMethods.SelectObject(hdc_tmp, hfont);
                // Text starts half the corner radius in from the left, rounded. For example, a
                // radius of 6 gives 3.
                var textBounds = new RECT((int)Math.Round(radiusCorner / 2d), 0, rect.Width, rect.Height);

                // create the VisualStyleRenderer
                var vsr = new VisualStyleRenderer(VisualStyleElement.Window.Caption.Active);
                var textOpt = default(DTTOPTS);
                textOpt.iGlowSize = radiusCorner;
                textOpt.crText = ColorTranslator.ToWin32(bgSurfaces);
                textOpt.dwFlags = 8192 | (ellipsis ? 2048 : 0) | 1;
                // dwSize must carry the structure's size for the theme call to accept the options.
                textOpt.dwSize = Marshal.SizeOf<DTTOPTS>(textOpt);

                // With refresh, the target's pixels are copied in first so the text is composited
                // over the real background.
                if (refresh)
                    NativeMethods.BitBlt(hdc_tmp, 0, 0, rect.Width, rect.Height, hdc_g, rect.Left, rect.Top, RasterOperation.SRCCOPY);

                // draw the text
                UxTheme.DrawThemeTextEx(vsr.Handle, hdc_tmp, 0, 0, text, -1, (int)flags, ref textBounds, ref textOpt);
                // Copies the finished area back to the target, then frees the font and DIB handles
                // created above.
                NativeMethods.BitBlt(hdc_g, rect.Left, rect.Top, rect.Width, rect.Height, hdc_tmp, 0, 0, RasterOperation.SRCCOPY);
                NativeMethods.DeleteObject(hfont);
                NativeMethods.DeleteObject(hbmp);
            }
            finally
            {
                NativeMethods.DeleteDC(hdc_tmp);
            }
        }
        finally
        {
            graphics.ReleaseHdc(hdc_g);
        }
    }
}
