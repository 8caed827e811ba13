/*
 * Measures and draws HTML with HtmlRenderer, using either its GDI+ calls or its default ones.
 * Measuring needs a Graphics, so one is taken from a throwaway bitmap.
 */
using System.Drawing;
using HtmlRenderer.WinForms;

public static class HtmlGraphics
{
	public static SizeF MeasureHtmlSize(string? html, int maxWidth = 0)
	{
		if (string.IsNullOrEmpty(html))
		{
			return SizeF.Empty;
		}
		using Bitmap image = new Bitmap(100, 100);
		using Graphics g = Graphics.FromImage(image);
		// The bitmap's 100x100 size only supplies the Graphics context; it does not limit the
		// measured size.
		return HtmlRender.MeasureGdiPlus(g, html, maxWidth);
	}

	public static void RenderHtml(string? html, Rectangle clipRect, Graphics graphics, bool usingGdiPlus = true)
	{
		if (usingGdiPlus)
		{
			HtmlRender.RenderGdiPlus(graphics, html, DrawingConversions.ToRectangleF(clipRect).Location, DrawingConversions.ToRectangleF(clipRect).Size);
		}
		else
		{
			HtmlRender.Render(graphics, html, DrawingConversions.ToRectangleF(clipRect).Location, DrawingConversions.ToRectangleF(clipRect).Size);
		}
	}
}
