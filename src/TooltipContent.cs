/*
 * Provides the data and measuring logic for tooltips. ColorScheme.CreateFor turns a style into
 * paint colors, AnchorInfo holds the rectangle and alignment a tooltip is placed against, and
 * TooltipEventArgs carries an anchor and content. TooltipContent holds a title, body text and
 * optional image. Normalize rewrites the body once into its display form, GetLayoutKind picks one
 * of seven arrangements, and MeasureSize turns that arrangement into a pixel size. Lines, IsMarkup
 * and MarkupText cache their results on first read, so their values follow the text as it was at
 * that moment. DialogHelpers maps task-dialog results and button flags to and from the program's
 * own enums.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json.Serialization;
using System.Windows.Forms;

/// <summary>Event data raised for a tooltip.</summary>
public sealed class TooltipEventArgs : EventArgs
{
    /// <summary>
    /// Stored by the Anchor setter; the class exposes no getter for it.
    /// </summary>
    private AnchorInfo anchor;

    private TooltipContent content;

    /// <summary>
    /// Never set inside this class, so IsHandled stays false unless another part of the partial
    /// type or a subclass writes it.
    /// </summary>
    private bool isHandled;

    public AnchorInfo Anchor
    {
        set
        {
            anchor = value;
        }
    }

    public TooltipContent Content
    {
        set
        {
            content = value;
        }
    }

    public bool IsHandled => isHandled;
}

/// <summary>Colors used to paint a tooltip.</summary>
public sealed class ColorScheme
{
    public static bool DefaultDark;

    /// <summary>Returns the colors that belong to the given style.</summary>
    public static ColorScheme CreateFor(ColorStyle style)
    {
        // A style value of 0 means no explicit choice and is replaced by the manager's default
        // before the switch.
        if ((int)style == 0)
        {
            style = TooltipManager.DefaultStyle;
        }
        ColorScheme result;
        switch (style)
        {
            // Office2016Black and OfficeSilver fall through to the same light scheme; it differs
            // from OfficeBlue only in the gradient end color.
            case ColorStyle.Office2016Black:
            case ColorStyle.OfficeSilver:
                result = new ColorScheme
                {
                    HeaderTextColor = Color.Black,
                    TextColor = Color.Black,
                    BorderColor = Color.FromArgb(118, 118, 118),
                    BackColor = Color.White,
                    GradientEndColor = Color.FromArgb(201, 217, 239),
                    ShadowColor = Color.Black
                };
                break;
            case ColorStyle.OfficeBlue:
                result = new ColorScheme
                {
                    HeaderTextColor = Color.Black,
                    TextColor = Color.Black,
                    BorderColor = Color.FromArgb(118, 118, 118),
                    BackColor = Color.White,
                    GradientEndColor = Color.FromArgb(241, 244, 251),
                    ShadowColor = Color.Black
                };
                break;
            case ColorStyle.Office2016DarkGray:
                result = new ColorScheme
                {
                    HeaderTextColor = Color.White,
                    TextColor = Color.White,
                    BorderColor = Color.Black,
                    BackColor = Color.FromArgb(75, 75, 75),
                    GradientEndColor = Color.Black,
                    ShadowColor = Color.Black,
                    IsDark = true
                };
                break;
            // Any other style gets a plain instance whose fields come from the static Default
            // values at that moment.
            default:
                result = new ColorScheme();
                break;
        }
        return result;
    }

    /// <summary>
    /// Instance colors are copied from the static defaults when each scheme is constructed, so
    /// changing a Default field later affects only schemes created afterwards.
    /// </summary>
    public Color BackColor = DefaultBackColor;

    public Color GradientEndColor = DefaultGradientEndColor;

    public Color TextColor = DefaultTextColor;

    public Color HeaderTextColor = DefaultHeaderTextColor;

    public Color BorderColor = DefaultBorderColor;

    public Color ShadowColor = DefaultShadowColor;

    /// <summary>
    /// Copied from the static DefaultDark flag; the Office2016DarkGray branch sets it to true
    /// explicitly.
    /// </summary>
    public bool IsDark = DefaultDark;

    public static Color DefaultBackColor = Color.White;

    public static Color DefaultGradientEndColor = Color.FromArgb(241, 244, 251);

    public static Color DefaultTextColor = Color.Black;

    public static Color DefaultHeaderTextColor = Color.Black;

    public static Color DefaultBorderColor = Color.FromArgb(118, 118, 118);

    public static Color DefaultShadowColor = Color.Black;
}

/// <summary>Where a tooltip is anchored and how it is aligned.</summary>
public sealed class AnchorInfo
{
    public Rectangle Bounds;

    public ContentAlignment Alignment = ContentAlignment.TopLeft;

    /// <summary>
    /// A point anchor becomes a zero-size rectangle at that point, and alignment stays TopLeft.
    /// </summary>
    public AnchorInfo(Point point)
    {
        Bounds = new Rectangle(point, Size.Empty);
    }

    public AnchorInfo(Rectangle rect)
    {
        Bounds = rect;
    }

    public AnchorInfo(Rectangle rect, ContentAlignment alignment)
    {
        Bounds = rect;
        Alignment = alignment;
    }
}

/// <summary>Title, text and image shown in a tooltip.</summary>
public sealed partial class TooltipContent : Message2, IDisposable
{
    public bool IsPrepared;

    public bool Normalized;

    /// <summary>
    /// One entry per title line, filled by the Prefix setter. It stays null after the parameterless
    /// constructor until Prefix is assigned, so GetLineLabel returns "" in that state.
    /// </summary>
    private string[] prefixLines;

    public Image Image;

    public Color? TextBackColor;

    public Color? ImageBackColor;

    public object Tag;

    /// <summary>
    /// When true, Dispose disposes Image, so set it only when this item alone holds the image.
    /// </summary>
    public bool OwnsImage;

    /// <summary>
    /// The fonts default to the shared static BoldFont and RegularFont, so OwnsFonts must be set
    /// only after assigning fonts that belong to this item. Otherwise Dispose would dispose the
    /// shared ones.
    /// </summary>
    public bool OwnsFonts;

    public int Spacing;

    public int MaxWidth;

    /// <summary>
    /// Cache behind the Lines property; null means not computed yet.
    /// </summary>
    private string[] lines;

    public Choice Symbol;

    public bool isMarkup;

    /// <summary>
    /// Set on the first read of IsMarkup, after which the stored isMarkup is returned without
    /// re-testing the text.
    /// </summary>
    private bool markupChecked;

    /// <summary>
    /// Cache of the plain-text form of a markup body, built on the first read of MarkupText.
    /// </summary>
    private string markupText;

    /// <summary>
    /// Holds the line last passed to the markup measurer, so both measuring passes in MeasureSize
    /// use the same source.
    /// </summary>
    public string lastMarkupSource;

    public Color TitleColor = ColorScheme.DefaultTextColor;

    public Color TextColorValue = ColorScheme.DefaultHeaderTextColor;

    public Font TitleFont = BoldFont;

    public Font BodyFont = RegularFont;

    public Color BaseColor = ColorScheme.DefaultGradientEndColor;

    public Rectangle Bounds = Rectangle.Empty;

    public bool Visible = true;

    public TooltipContent()
    {
        text = "";
    }

    public TooltipContent(string title, string body, Image image = null)
    {
        // Goes through the Prefix setter, so prefixLines is also filled.
        Prefix = title;
        text = body;
        Image = image;
    }

    /// <summary>Returns the title line for the given index, numbered when there are several lines.</summary>
    public string GetLineLabel(int current)
    {
        // With no title lines, no label is produced, even when the body has several lines.
        if (prefixLines == null || prefixLines.Length == 0)
        {
            return "";
        }
        int count = Lines.Length;
        string text;
        // A counter suffix is added only when the manager's isTopmost flag is set and the body
        // splits into two or more lines. For current 1 of 3 lines the suffix is " (2", then the
        // decoded separator, then "3)".
        if (!TooltipManager.isTopmost || count <= 1)
        {
            text = "";
        }
        else
        {
            DefaultInterpolatedStringHandler defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(7, 2);
            defaultInterpolatedStringHandler.AppendLiteral(" (");
            defaultInterpolatedStringHandler.AppendFormatted(current + 1);
            defaultInterpolatedStringHandler.AppendLiteral(Decoder2.Decode("/"));
            defaultInterpolatedStringHandler.AppendFormatted(count);
            defaultInterpolatedStringHandler.AppendLiteral(")");
            text = defaultInterpolatedStringHandler.ToStringAndClear();
        }
        string text2 = text;
        // Each body line can have its own title line. An index past the last title line falls back
        // to the first title line, so a single title repeats for every body line.
        return (prefixLines.Length > current) ? (prefixLines[current] + text2) : (prefixLines[0] + text2);
    }

    [JsonPropertyName("")]
    public override string Prefix
    {
        get
        {
            return prefix ?? "";
        }
        set
        {
            // Null or empty input stores a single empty entry, so prefixLines.Length is 1 and the
            // stored prefix is "".
            if (StringHelpers.IsNullOrEmptyText(value))
            {
                prefixLines = new string[] { "" };
            }
            else
            {
                // Empty pieces are dropped. If every piece is empty the array has length 0, the
                // stored prefix is "", and GetLineLabel then returns "".
                prefixLines = value.Split(Decoder2.Decode("\r\n"), StringSplitOptions.RemoveEmptyEntries);
            }
            prefix = (prefixLines == null || prefixLines.Length == 0) ? "" : prefixLines[0];
        }
    }

    public override string Text
    {
        get
        {
            return text ?? "";
        }
        // Assigning the body does not clear the cached Lines, IsMarkup or MarkupText values; they
        // keep what was computed from the earlier text.
        set
        {
            text = value;
        }
    }

    /// <summary>Returns the text split into lines when it holds more than one line.</summary>
    public string[] Lines
    {
        get
        {
            if (lines == null)
            {
                // The result holds entries only when the body splits into two or more non-empty
                // pieces. Single-line text gives an empty array, and GetLine then falls back to
                // the whole text.
                if (!string.IsNullOrEmpty(text))
                {
                    string[] array = text.Split(Decoder2.Decode("\r\n"), StringSplitOptions.RemoveEmptyEntries);
                    if (array.Length > 1)
                    {
                        // Each markup line is reduced to its plain text, so line-by-line display
                        // and measuring work on text without tags.
                        if (IsMarkup)
                        {
                            lines = new string[array.Length];
                            for (int i = 0; i <= array.Length - 1; i++)
                            {
                                lines[i] = ExtractPlainText(array[i]);
                            }
                        }
                        else
                        {
                            lines = array;
                        }
                    }
                }
                if (lines == null)
                {
                    // An empty array is cached rather than null so the split is not retried on
                    // later reads.
                    lines = Array.Empty<string>();
                }
            }
            return lines;
        }
    }

    private static System.Text.RegularExpressions.Regex MarkupRegex => HtmlTagRegex();

    /// <summary>Gets whether the text holds markup.</summary>
    public bool IsMarkup
    {
        get
        {
            if (markupChecked)
            {
                return isMarkup;
            }
            markupChecked = true;
            // A caller can set the public isMarkup field to true beforehand; it is then kept
            // without testing the text.
            if (isMarkup)
            {
                return isMarkup;
            }
            bool num = StringHelpers.HasText(text) && MarkupRegex.IsMatch(text);
            // The body counts as markup when it matches the tag pattern or contains the decoded
            // marker, as long as it does not end with that marker.
            isMarkup = (num || Text.Contains(Decoder2.Decode("\r\n"), StringComparison.Ordinal)) && !Text.EndsWith(Decoder2.Decode("\r\n"), StringComparison.OrdinalIgnoreCase);
            return isMarkup;
        }
    }

    public string MarkupText
    {
        get
        {
            // Returns null for non-markup text; callers use this to choose between MarkupText and
            // text.
            if (IsMarkup)
            {
                if (markupText == null)
                {
                    markupText = ExtractPlainText(text);
                }
                return markupText;
            }
            return null;
        }
    }

    /// <summary>Performs the prerendering pre-process of the item markup content.</summary>
    /// <remarks>Because item rendering and rendering size calculation are using it it is important that all pre-processing is done in this method so it can be called in either one.</remarks>
    public void Normalize()
    {
        // Normalize runs at most once per item, so the text rewrites and the optional case
        // transforms are never applied twice.
        if (Normalized)
        {
            return;
        }
        if (text == null)
        {
            text = "";
        }
        // Without a title, the first line of the body is promoted to title when what follows it is
        // longer than it. For "Save\r\nWrites the file to disk" the break is at index 4 and 23
        // characters follow, so Prefix becomes "Save" and the body becomes "Writes the file to
        // disk".
        if (string.IsNullOrEmpty(Prefix))
        {
            int num = text.IndexOf("\r\n", StringComparison.Ordinal);
            if (num > -1 && text.Length - (num + 2) > num)
            {
                Prefix = text.Substring(0, num);
                text = text.Substring(num + 2);
            }
        }
        // A leading "- " becomes a bullet and keeps its space, so "- item" turns into "• item".
        if (text.StartsWith("- ", StringComparison.Ordinal))
        {
            text = "•" + text.Substring(1);
        }
        if (text.StartsWith(Decoder2.Decode("\r\n"), StringComparison.Ordinal))
        {
            text = "•" + text.Substring(2);
        }
        text = text.Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal).Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal).Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal).Replace("\r\n", "", StringComparison.Ordinal).Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal).Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal)
            .Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal);
        text = text.Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal).Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal);
        // A literal CRLF left at the very start after the earlier replacements is dropped so the
        // body does not open with an empty line.
        if (text.StartsWith("\r\n", StringComparison.Ordinal))
        {
            text = text.Substring(2);
        }
        text = text.Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal);
        text = text.Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal);
        text = text.Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal);
        text = StringHelpers.ReplaceWithChar(text, "•-", '•');
        text = text.Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal);
        // IsMarkup is read here for the first time on most items, so its cached answer reflects
        // the text as rewritten so far.
        if (IsMarkup)
        {
            text = text.Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal).Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal);
            text = text.Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal).Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal);
            text = text.Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal).Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal);
            text = Decoder2.Decode("\r\n") + text.Replace("\r\n", Decoder2.Decode("\r\n"), StringComparison.Ordinal).Replace(Decoder2.Decode("\r\n"), "", StringComparison.Ordinal) + Decoder2.Decode("\r\n");
            text = text.Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal);
            text = text.Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal);
            text = text.Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal);
            text = text.Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal);
            text = text.Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"), StringComparison.Ordinal);
            // The inserted color is derived from BaseColor by scaling its channels by 0.78, 0.86
            // and 0.92. With the default gradient end color (241, 244, 251) that gives (188, 210,
            // 231), which is then written out with ToHexString.
            text = text.Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n") + ColorConversions.ToHexString<RgbColor>(ColorConversion.ToColorValue(Color.FromArgb((int)Math.Round(BaseColor.R * 0.78), (int)Math.Round(BaseColor.G * 0.86), (int)Math.Round(BaseColor.B * 0.92))), null, false) + Decoder2.Decode("\r\n"), StringComparison.Ordinal);
        }
        else
        {
            // For plain text with several lines, each non-empty line without a leading bullet gets
            // "• " in front, and the lines are joined again with CRLF. For example, pieces "A",
            // "•B" and "" become "• A\r\n•B\r\n".
            string[] array = StringSplitHelpers.SplitByDefaultSeparators(text, StringSplitOptions.None);
            if (array.Length > 1)
            {
                StringBuilder stringBuilder = new StringBuilder();
                for (int i = 0; i <= array.Length - 1; i++)
                {
                    string line = array[i];
                    if (line.Length > 0 && !line.StartsWith('•'))
                    {
                        stringBuilder.Append("• ");
                    }
                    stringBuilder.Append(line);
                    if (i < array.Length - 1)
                    {
                        stringBuilder.Append("\r\n");
                    }
                }
                text = stringBuilder.ToString();
            }
        }
        text = text.Replace(Decoder2.Decode("\r\n"), Decoder2.Decode("\r\n"));
        if (StringHelpers.EndsWithOrdinal(text, Decoder2.Decode("\r\n")))
        {
            text = text.Substring(0, text.Length - 7);
        }
        // Optional global transforms apply to the title and the body. Because Normalized is set at
        // the end, they run once per item.
        if (StringTransforms.Upper != null)
        {
            Prefix = StringTransforms.Upper(Prefix);
        }
        if (StringTransforms.Lower != null)
        {
            text = StringTransforms.Lower(text);
        }
        Normalized = true;
    }

    /// <summary>Gets whether the item has any content.</summary>
    public bool HasContent()
    {
        // True when any one of title, body or image is present; an empty body with only an image
        // still counts.
        if (!string.IsNullOrEmpty(Prefix) || !string.IsNullOrEmpty(text) || Image != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>Gets content combination based on text availability.</summary>
    public StepKind GetLayoutKind()
    {
        // Checks run from most to least complete: title, body and image together first, then the
        // title cases, then the image cases, then body only. Having none of the three gives Empty.
        if (!string.IsNullOrEmpty(Prefix) && !string.IsNullOrEmpty(text) && Image != null)
        {
            return StepKind.TextImageMainFooterText;
        }
        if (!string.IsNullOrEmpty(Prefix))
        {
            if (Image != null)
            {
                return StepKind.TextMainImage;
            }
            if (string.IsNullOrEmpty(text))
            {
                return StepKind.TextMain;
            }
            return StepKind.TextMainFooterText;
        }
        if (Image != null)
        {
            if (string.IsNullOrEmpty(text))
            {
                return StepKind.FooterTextImage;
            }
            return StepKind.ImageFooterText;
        }
        if (!string.IsNullOrEmpty(text))
        {
            return StepKind.FooterText;
        }
        return StepKind.Empty;
    }

    /// <summary>Returns item text.</summary>
    /// <remarks>For an index outside the lines the whole text is returned; with markup only its plain part.</remarks>
    public string GetLine(int index)
    {
        string result;
        // Any index outside 0 to Lines.Length - 1 yields the whole body. This includes every index
        // when Lines is empty for single-line text. For markup the whole body is its plain form
        // from MarkupText.
        if (index < 0 || index > Lines.Length - 1)
        {
            if (IsMarkup)
            {
                result = MarkupText;
            }
            else
            {
                result = text;
            }
        }
        else
        {
            result = Lines[index];
        }
        return result;
    }

    /// <summary>Gets rendering size in pixels for the content.</summary>
    public Size MeasureSize(int padding = 4, int windowWidth = 400, bool forceWrap = false, int index = 0)
    {
        // Any exception thrown during measuring is swallowed by the catch below, and the method
        // returns whatever result holds at that point, which may still be the zero size.
        Size result = default(Size);
        try
        {
            int num3 = 0;
            int num4;
            SizeF sizeF = new SizeF(0f, 0f);
            SizeF sizeF5 = default(SizeF);
            string line = GetLine(index);
            // The manager's hotKeyIndex value caps the natural body width when choosing a wrap
            // width below.
            int num10 = TooltipManager.hotKeyIndex;
            if (!string.IsNullOrEmpty(line))
            {
                // Horizontal space not available to the body: the image width plus one padding
                // when there is an image, plus padding on both sides. With padding 4 and a
                // 16-pixel image this is 28.
                int num = ((Image != null) ? (Image.Width + padding) : 0) + padding * 2;
                SizeF sizeF3;
                if (IsMarkup)
                {
                    lastMarkupSource = null;
                    lastMarkupSource = line;
                    // The first pass measures the line at its natural width; a second pass below
                    // remeasures at the chosen wrap width.
                    sizeF3 = HtmlGraphics.MeasureHtmlSize(lastMarkupSource, 0);
                }
                else
                {
                    sizeF3 = GraphicsHelpers.MeasureText(line, BodyFont, int.MaxValue, default(GraphicsSettings), null, default(Size));
                }
                int num2;
                // A MaxWidth above 50 always forces wrapping. The wrap width is at least MaxWidth
                // minus the side space; with MaxWidth 200 and side space 28 it is never below 172.
                if (MaxWidth > 50)
                {
                    num2 = (int)Math.Round((double)Math.Max((float)(MaxWidth - num), Math.Min(sizeF3.Width, (float)num10)));
                }
                else if ((MaxWidth > -1 && (forceWrap || num + sizeF3.Width > windowWidth)) || IsMarkup)
                {
                    num2 = (int)Math.Round((double)Math.Max((float)(windowWidth - num), Math.Min(sizeF3.Width, (float)num10)));
                }
                else
                {
                    // Zero means no wrapping, and the natural measurement is used unchanged.
                    num2 = 0;
                }
                if (num2 == 0)
                {
                    sizeF5 = sizeF3;
                }
                else
                {
                    if (IsMarkup)
                    {
                        sizeF5 = HtmlGraphics.MeasureHtmlSize(lastMarkupSource, num2);
                    }
                    else
                    {
                        sizeF5 = GraphicsHelpers.MeasureText(line, BodyFont, num2, default(GraphicsSettings), null, default(Size));
                    }
                    // A wrapped body is widened to the full wrap width so the tooltip keeps that
                    // width even when the text breaks short of it.
                    if (sizeF5.Width < num2)
                    {
                        sizeF5.Width = num2;
                    }
                }
            }
            switch (GetLayoutKind())
            {
                // The title spans the top and the body sits below it, right of the image. With
                // padding 4, a 100x15 title, a 32x32 image and a 150x40 body, the start is 108 by
                // 63. The body top is 27 and its left edge is 40, so the size grows to 194 by 71.
                case StepKind.TextImageMainFooterText:
                    sizeF = GraphicsHelpers.MeasureText(Prefix, TitleFont, int.MaxValue, default(GraphicsSettings), null, default(Size));
                    result.Width = (int)Math.Round((double)(sizeF.Width + padding * 2));
                    result.Height = (int)Math.Round((double)(sizeF.Height + padding * 4 + Image.Height));
                    num4 = (int)Math.Round((double)(sizeF.Height + padding * 3));
                    num3 = Image.Width + padding * 2;
                    sizeF = sizeF5;
                    if (result.Height < num4 + sizeF.Height + padding)
                    {
                        result.Height = (int)Math.Round((double)(num4 + sizeF.Height + padding));
                    }
                    if (result.Width < num3 + sizeF.Width + padding)
                    {
                        result.Width = (int)Math.Round((double)(num3 + sizeF.Width + padding));
                    }
                    break;
                case StepKind.TextMainImage:
                    // Image and title only: the width is the wider of image or title plus side
                    // padding, and the height stacks padding, image, 2 extra pixels and the title.
                    result.Width = padding * 2 + Image.Width;
                    sizeF = GraphicsHelpers.MeasureText(Prefix, TitleFont, int.MaxValue, default(GraphicsSettings), null, default(Size));
                    if (result.Width < sizeF.Width + padding * 2)
                    {
                        result.Width = (int)Math.Round((double)(sizeF.Width + padding * 2));
                    }
                    result.Height = (int)Math.Round((double)(padding * 4 + Image.Height + 2 + sizeF.Height));
                    break;
                case StepKind.TextMainFooterText:
                    sizeF = GraphicsHelpers.MeasureText(Prefix, TitleFont, int.MaxValue, default(GraphicsSettings), null, default(Size));
                    result.Height = (int)Math.Round((double)(sizeF.Height + padding * 3));
                    result.Width = (int)Math.Round((double)(sizeF.Width + padding * 2));
                    // The body starts below the title plus three paddings, and the width is the
                    // wider of title or body plus side padding.
                    num4 = (int)Math.Round((double)(sizeF.Height + padding * 3));
                    sizeF = sizeF5;
                    if (result.Width < sizeF.Width + padding * 2)
                    {
                        result.Width = (int)Math.Round((double)(sizeF.Width + padding * 2));
                    }
                    result.Height = (int)Math.Round((double)(num4 + sizeF.Height + padding));
                    break;
                case StepKind.TextMain:
                    sizeF = GraphicsHelpers.MeasureText(Prefix, TitleFont, int.MaxValue, default(GraphicsSettings), null, default(Size));
                    result.Height = (int)Math.Round((double)(sizeF.Height + padding * 2));
                    result.Width = (int)Math.Round((double)(sizeF.Width + padding * 2));
                    break;
                case StepKind.ImageFooterText:
                    // The image sits beside the body, so the height is the taller of the two plus
                    // padding, and the width adds both with three paddings.
                    result.Height = Image.Height + padding * 2;
                    sizeF = sizeF5;
                    if (result.Height < sizeF.Height + padding * 2)
                    {
                        result.Height = (int)Math.Round((double)(sizeF.Height + padding * 2));
                    }
                    result.Width = (int)Math.Round((double)(padding * 3 + Image.Width + sizeF.Width));
                    break;
                case StepKind.FooterTextImage:
                    // Image only, padded on every side.
                    result.Width = Image.Width + padding * 2;
                    result.Height = Image.Height + padding * 2;
                    break;
                case StepKind.FooterText:
                    sizeF = sizeF5;
                    result.Height = (int)Math.Round((double)(sizeF.Height + padding * 2));
                    result.Width = (int)Math.Round((double)(sizeF.Width + padding * 2));
                    break;
            }
        }
        catch
        {
        }
        return result;
    }

    /// <summary>Releases resources owned by this item.</summary>
    public void Dispose()
    {
        // Each resource is disposed in its own try block, so a failure on one does not stop the
        // others from being released.
        if (OwnsImage && Image != null)
        {
            try
            {
                Image.Dispose();
            }
            catch
            {
            }
        }
        // Without ownership the fonts are left alone, which keeps the shared static fonts usable
        // by other items.
        if (!OwnsFonts)
        {
            return;
        }
        try
        {
            if (BodyFont != null)
            {
                BodyFont.Dispose();
            }
        }
        catch
        {
        }
        try
        {
            if (TitleFont != null)
            {
                TitleFont.Dispose();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Shared by every item that keeps the default fonts; items that own their fonts must replace
    /// these before setting OwnsFonts.
    /// </summary>
    public static Font BoldFont = GraphicsHelpers.CreateFontWithFallback(Keyword.Large, 9f, FontStyle2.Bold, Keyword.FromTextValue(Control.DefaultFont.FontFamily.Name), GenericFontFamilies.SansSerif, null);

    public static Font RegularFont = GraphicsHelpers.CreateFontWithFallback(Keyword.Large, 9f, FontStyle2.Regular, Keyword.FromTextValue(Control.DefaultFont.FontFamily.Name), GenericFontFamilies.SansSerif, null);

    /// <summary>
    /// Default tooltip width in pixels, matching the default windowWidth of 400 in MeasureSize.
    /// </summary>
    public static int DefaultWidth = 400;
}

/// <summary>Conversions between task dialog values and the program's own values.</summary>
public static class DialogHelpers
{
    /// <summary>Converts a task dialog result to a dialog outcome.</summary>
    public static DialogOutcome ToDialogAction(DevComponents.DotNetBar.eTaskDialogResult value, DialogOutcome customResult = DialogOutcome.Cancel, DialogOutcome otherwise = DialogOutcome.None)
    {
        DialogOutcome result;
        switch (value)
        {
            case DevComponents.DotNetBar.eTaskDialogResult.Yes:
                result = DialogOutcome.Yes;
                break;
            case DevComponents.DotNetBar.eTaskDialogResult.No:
                result = DialogOutcome.No;
                break;
            case DevComponents.DotNetBar.eTaskDialogResult.Ok:
                result = DialogOutcome.Ok;
                break;
            case DevComponents.DotNetBar.eTaskDialogResult.Cancel:
                result = DialogOutcome.Cancel;
                break;
            case DevComponents.DotNetBar.eTaskDialogResult.Close:
                result = DialogOutcome.Close;
                break;
            case DevComponents.DotNetBar.eTaskDialogResult.None:
                result = DialogOutcome.None;
                break;
            // Custom1 maps to the caller's customResult, which defaults to Cancel. Any result not
            // listed here maps to otherwise, which defaults to None.
            case DevComponents.DotNetBar.eTaskDialogResult.Custom1:
                result = customResult;
                break;
            default:
                result = otherwise;
                break;
        }
        return result;
    }

    /// <summary>Converts button flags to task dialog buttons.</summary>
    public static DevComponents.DotNetBar.eTaskDialogButton ToTaskButtons(DialogIcon buttons, DevComponents.DotNetBar.eTaskDialogButton closeResult = DevComponents.DotNetBar.eTaskDialogButton.Cancel, DevComponents.DotNetBar.eTaskDialogButton cancelVisibleResult = DevComponents.DotNetBar.eTaskDialogButton.Ok, DevComponents.DotNetBar.eTaskDialogButton retryEnabledResult = DevComponents.DotNetBar.eTaskDialogButton.Ok, DevComponents.DotNetBar.eTaskDialogButton yesVisibleResult = DevComponents.DotNetBar.eTaskDialogButton.Ok)
    {
        // Each set flag adds its button, so combined flags give combined buttons, and no flags
        // give None.
        DevComponents.DotNetBar.eTaskDialogButton result = DevComponents.DotNetBar.eTaskDialogButton.None;
        if ((buttons & DialogIcon.Ok) != 0)
        {
            result |= DevComponents.DotNetBar.eTaskDialogButton.Ok;
        }
        if ((buttons & DialogIcon.Yes) != 0)
        {
            result |= DevComponents.DotNetBar.eTaskDialogButton.Yes;
        }
        if ((buttons & DialogIcon.No) != 0)
        {
            result |= DevComponents.DotNetBar.eTaskDialogButton.No;
        }
        if ((buttons & DialogIcon.Cancel) != 0)
        {
            result |= DevComponents.DotNetBar.eTaskDialogButton.Cancel;
        }
        // The Retry flag adds the Close button, not a retry button.
        if ((buttons & DialogIcon.Retry) != 0)
        {
            result |= DevComponents.DotNetBar.eTaskDialogButton.Close;
        }
        // These four flags add caller-chosen buttons, by default Cancel for Close and Ok for the
        // other three. For example, Yes | No | Close gives Yes | No | Cancel.
        if ((buttons & DialogIcon.Close) != 0)
        {
            result |= closeResult;
        }
        if ((buttons & DialogIcon.CancelButtonVisible) != 0)
        {
            result |= cancelVisibleResult;
        }
        if ((buttons & DialogIcon.RetryButtonEnabled) != 0)
        {
            result |= retryEnabledResult;
        }
        if ((buttons & DialogIcon.YesButtonVisible) != 0)
        {
            result |= yesVisibleResult;
        }
        return result;
    }
}
