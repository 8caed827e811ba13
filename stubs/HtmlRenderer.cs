// Stand-in for the HtmlRenderer library (WinForms and Adapters namespaces), a renderer that no registry serves.
// It does not lay out HTML: it drops the tags and measures and draws the remaining text with GDI+.
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace HtmlRenderer.WinForms
{
    public static class HtmlRender
    {
        private static readonly Font font = SystemFonts.DefaultFont;

        private static string PlainText(string? html) =>
            WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html ?? "", @"<br\s*/?>|</p>|</div>", "\n", RegexOptions.IgnoreCase), "<[^>]*>", ""));

        public static SizeF MeasureGdiPlus(Graphics g, string? html, float maxWidth = 0) =>
            g.MeasureString(PlainText(html), font, maxWidth > 0 ? (int)maxWidth : int.MaxValue);

        public static SizeF RenderGdiPlus(Graphics g, string? html, PointF location, SizeF maxSize)
        {
            string text = PlainText(html);
            g.DrawString(text, font, Brushes.Black, new RectangleF(location, maxSize));
            return g.MeasureString(text, font, maxSize.Width > 0 ? (int)maxSize.Width : int.MaxValue);
        }

        public static SizeF Render(Graphics g, string? html, PointF location, SizeF maxSize)
        {
            string text = PlainText(html);
            Size size = maxSize.IsEmpty ? new Size(int.MaxValue, int.MaxValue) : Size.Ceiling(maxSize);
            TextRenderer.DrawText(g, text, font, new Rectangle(Point.Round(location), size), Color.Black, TextFormatFlags.WordBreak);
            return TextRenderer.MeasureText(g, text, font, size, TextFormatFlags.WordBreak);
        }
    }

    public class HtmlPanel : Panel { }
}

namespace HtmlRenderer.Adapters
{
    public static class RAdapter
    {
        /// <summary>Assemblies searched for resources that HTML refers to.</summary>
        public static List<Assembly> References { get; } = new();
    }
}
