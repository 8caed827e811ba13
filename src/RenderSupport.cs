/*
 * Supports GDI+ drawing with rounded-rectangle paths, font lookup with fallbacks, text
 * measurement, a wrapper that locks a Bitmap's pixels for direct access, and a set of optional
 * Graphics settings. GraphicsSettings keeps each quality mode and a background color only once it
 * has been set. CreateGraphics turns those settings into a GraphicsScope, which opens a Graphics
 * on a bitmap, applies the set values and must be ended with FlushAndDispose; MeasureText follows
 * that path on a small scratch bitmap. Font creation matches a requested family by prefix against
 * a cached list of installed families, then falls back to a named or generic family. The luma
 * classes hold RGB weight vectors, and each vector sums to 1.
 */
using SIMD = System.Numerics.Vector3;
using System;
using System.Drawing;
using System.Text.Json.Serialization;
using DrawingNamespace = System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

public static class GraphicsHelpers
{
    /// <summary>
    /// Filled from FontFamily.Families on the first lookup and never refreshed, so families
    /// installed after that call are not found.
    /// </summary>
    private static FontFamily[] InstalledFonts;

    /// <summary>
    /// Builds the outline clockwise from the top-left corner. A corner gets an arc only when its
    /// radius is above 0 and below half the shorter side; otherwise that corner stays square. The
    /// right and bottom edges run along Right - 1 and Bottom - 1, the last pixel column and row
    /// inside the rectangle.
    /// </summary>
    public static GraphicsPath CreateRoundedRectPath(Rectangle rectangle, GenericQuad<int> radius = default)
    {
        GraphicsPath path = new();

        (int topLeft, int topRight, int bottomRight, int bottomLeft) = radius;

        // An empty or negative-sized rectangle skips the corner logic and falls through to a plain
        // rectangle figure.
        if (rectangle.Width > 0 && rectangle.Height > 0)
        {
            // The radius limit is half the shorter side, rounded down: a 100×40 rectangle gives
            // 20, so corner radii from 1 to 19 are drawn round and 20 or more are drawn square.
            int rad = rectangle.Height < rectangle.Width
                ? (int)Math.Round(Math.Floor(rectangle.Height / 2.0))
                : (int)Math.Round(Math.Floor(rectangle.Width / 2.0));

            PointF p;
            PointF end;

            // With a radius of 10 at (0,0), the arc's box is 20×20 from 180° sweeping 90°, p
            // becomes (10,0) and end becomes (0,10), where the closing left edge will stop.
            if (topLeft > 0 && topLeft < rad)
            {
                // Top-left arc 
                path.AddArc(rectangle.X, rectangle.Y, topLeft * 2, topLeft * 2, 180, 90);
                p = new(rectangle.X + topLeft, rectangle.Y);
                end = new(rectangle.X, rectangle.Y + topLeft);
            }
            else
            {
                // With a square corner, both p and end are the corner itself, so the final AddLine
                // closes the shape at that point.
                p = new(rectangle.X, rectangle.Y);
                end = new(rectangle.X, rectangle.Y);
            }

            if (topRight > 0 && topRight < rad)
            {
                // Top-right arc
                path.AddLine(p.X, p.Y, rectangle.Right - (topRight + 1), rectangle.Y);
                // The box is placed so that its right side lands on Right - 1: with Right = 100
                // and radius 5, the box starts at x = 89, is 10 wide and ends at 99.
                path.AddArc(rectangle.Right - (topRight * 2 + 1), rectangle.Y, topRight * 2, topRight * 2, 270, 90);
                p = new(rectangle.Right - 1, rectangle.Y + topRight);
            }
            else
            {
                path.AddLine(p.X, p.Y, rectangle.Right - 1, rectangle.Y);
                p = new(rectangle.Right - 1, rectangle.Y);
            }

            if (bottomRight > 0 && bottomRight < rad)
            {
                // Bottom-right arc
                path.AddLine(p.X, p.Y, p.X, rectangle.Bottom - (bottomRight + 1));
                path.AddArc(rectangle.Right - (bottomRight * 2 + 1), rectangle.Bottom - (bottomRight * 2 + 1), bottomRight * 2, bottomRight * 2, 0, 90);
                p = new(rectangle.Right - (bottomRight + 1), rectangle.Bottom - 1);
            }
            else
            {
                // With a square corner, p moves to the bottom-right pixel so the bottom edge
                // starts there.
                path.AddLine(p.X, p.Y, p.X, rectangle.Bottom - 1);
                p = new(rectangle.Right - 1, rectangle.Bottom - 1);
            }

            if (bottomLeft > 0 && bottomLeft < rad)
            {
                // Bottom-left arc
                path.AddLine(p.X, p.Y, rectangle.X + bottomLeft, p.Y);
                path.AddArc(rectangle.X, rectangle.Bottom - (bottomLeft * 2 + 1), bottomLeft * 2, bottomLeft * 2, 90, 90);
                p = new(rectangle.X, rectangle.Bottom - (bottomLeft + 1));
            }
            else
            {
                // The bottom edge runs to the left side; rounding Y keeps p on a whole pixel row
                // before the closing edge.
                path.AddLine(p.X, p.Y, rectangle.X, p.Y);
                p = new(rectangle.X, (int)Math.Round(p.Y));
            }

            // Draws the left edge up to where the top-left corner ended, completing the outline
            // before CloseFigure.
            path.AddLine(p, end);

            path.CloseFigure();

            return path;
        }

        path.AddRectangle(rectangle);
        return path;
    }

    /// <summary>
    /// The measurement's Target is the requested family, and its Mode is the style. The name
    /// argument serves only as the fallback family, used when the Target does not match an
    /// installed font.
    /// </summary>
    public static Font CreateFont(Measurement settings, Keyword name = default, GenericFontFamilies generic = GenericFontFamilies.SansSerif, float? fallbackSize = null)
    {
        Keyword target = settings.Target;
        Quantity fontSize = settings.Amount;

        // The size is the measurement amount run through ToPixels with a fixed 96.
        return CreateFontWithFallback(target, fontSize.ToPixels(null, 96f), settings.Mode, name, generic, fallbackSize);
    }

    /// <summary>
    /// Resolution order is the installed family matching name by prefix, then fallbackName, then
    /// the generic family. The fallbackSize applies only when the requested name was not resolved.
    /// </summary>
    public static Font CreateFontWithFallback(Keyword name, float size, FontStyle2 style = 0, Keyword fallbackName = default, GenericFontFamilies generic = GenericFontFamilies.SansSerif, float? fallbackSize = null)
    {
        string fallbackFamily = fallbackName.HasContent ? fallbackName.Text : GetGenericFontFamily(generic).Name;

        bool resolved = TryFindFontFamily(name, out FontFamily family);

        string fontFamily = resolved ? family.Name : fallbackFamily;
        // With name unresolved and fallbackSize 12, the font is 12 whatever size was passed; with
        // name resolved, fallbackSize is ignored.
        float fontSize = !resolved && fallbackSize.HasValue ? fallbackSize.Value : size;

        // A size of zero would make the Font constructor fail, so it is replaced by
        // Measurement.DefaultAmount converted the same way.
        if (Math.Abs(fontSize) <= float.Epsilon)
        {
            fontSize = Measurement.DefaultAmount.ToPixels(null, 96f);
        }

        // If constructing the font throws, the constructor is retried once with the fallback
        // family and the same size and style; an exception from that retry reaches the caller.
        try
        {
            return new Font(fontFamily, fontSize, ToFontStyle(style));
        }
        catch
        {
            return new Font(fallbackFamily, fontSize, ToFontStyle(style));
        }
    }

    /// <summary>
    /// Returns the first cached family, in array order, whose name begins with the given text. A
    /// short text such as "Ar" can therefore resolve to any family starting with it. Null or empty
    /// text returns false with family set to null.
    /// </summary>
    public static bool TryFindFontFamily(Keyword descriptor, out FontFamily family, bool ignoreCase = true)
    {
        family = null;

        string name = descriptor.Text;

        if (StringHelpers.IsNullOrEmptyText(name))
        {
            return false;
        }

        // The installed-family list is read only on the first call; later calls reuse it.
        InstalledFonts ??= FontFamily.Families;

        for (int i = 0; i < InstalledFonts.Length; ++i)
        {
            FontFamily fontFamily = InstalledFonts[i];
            if (fontFamily.Name.StartsWith(name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
            {
                family = fontFamily;
                return true;
            }
        }

        return false;
    }

    public static FontFamily GetGenericFontFamily(GenericFontFamilies generic)
    {
        // Every value other than Serif and SansSerif, including undefined ones, maps to monospace.
        return generic switch
        {
            GenericFontFamilies.Serif => FontFamily.GenericSerif,
            GenericFontFamilies.SansSerif => FontFamily.GenericSansSerif,
            _ => FontFamily.GenericMonospace,
        };
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static FontStyle ToFontStyle(FontStyle2 style)
    {
        // Keeps only the low four bits, the Bold, Italic, Underline and Strikeout flags of
        // FontStyle. For example, 0x13 becomes 0x3, Bold | Italic.
        return (FontStyle)((int)style & 0xF);
    }

    /// <summary>
    /// A plain cast, so every FontStyle flag keeps its value in FontStyle2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static FontStyle2 FromFontStyle(FontStyle style)
    {
        return (FontStyle2)style;
    }

    /// <summary>
    /// Measures on a 32×32 scratch bitmap, which exists only to obtain a Graphics. The settings
    /// parameter is a copy, so the defaults filled in here do not change the caller's value.
    /// Settings the caller already gave are kept.
    /// </summary>
    public static SizeF MeasureText(string text, Font font, int widthMax = int.MaxValue, GraphicsSettings settings = default, StringFormat strFormat = null, Size bufferSize = default)
    {
        using (var buffer = new Bitmap(32, 32, PixelFormat.Format32bppArgb))
        {
            // default value there to not break all
            settings.TextRenderingHint ??= TextRenderingHint.AntiAliasGridFit;

            settings.SmoothingMode ??= SmoothingMode.AntiAlias;

            settings.PixelOffsetMode ??= PixelOffsetMode.None;

            // The scope owns the Graphics; the finally block below flushes and disposes it even
            // when measuring throws.
            GraphicsScope scope = settings.CreateGraphics(buffer, out Graphics graphics);
            // With an empty bufferSize, the text is wrapped at widthMax; otherwise it is laid out
            // within bufferSize. Each case uses strFormat when one is given.
            try
            {
                // BEWARE TextRenderer.MeasureText do not give good result, the returned string width is what the user expect,
                //        there are issues with string ending with space caracter and no others or other TextExtent version are not precise enough
                SizeF measured = bufferSize.IsEmpty ? (strFormat is null ? graphics.MeasureString(text, font, widthMax) : graphics.MeasureString(text, font, widthMax, strFormat))
                    : (strFormat is null ? graphics.MeasureString(text, font, DrawingConversions.ToSizeF(bufferSize)) : graphics.MeasureString(text, font, DrawingConversions.ToSizeF(bufferSize), strFormat));
                return measured;
            }
            finally
            {
                scope.FlushAndDispose();
            }
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsAlphaPixelFormat(PixelFormat format)
    {
        return format switch // see https://learn.microsoft.com/en-us/dotnet/api/system.drawing.imaging.pixelformat?view=net-10.0
        {
            PixelFormat.Format16bppRgb555 or PixelFormat.Format16bppRgb565 or PixelFormat.Format24bppRgb
            or PixelFormat.Format32bppRgb or PixelFormat.Format16bppArgb1555 or PixelFormat.Format32bppPArgb
            or PixelFormat.Format16bppGrayScale or PixelFormat.Format48bppRgb or PixelFormat.Format64bppPArgb
            or PixelFormat.Format32bppArgb or PixelFormat.Format64bppArgb => true,
            _ => false
        };
    }
}

// Native Bitmap access wrapper
public sealed class LockedBitmap<TMode, TCast> : PinnedBuffer<TMode, TCast>, INativePointerSequence, IPointerHolder, IIndexable<nint>, ILengthed<nint, nuint>, IInterval<nint>, IUniformPair<nint>, IValuePair<nint, nint>, ITuple, IBoundsPair<nint, nint>, IColorChannels<nint>, IBounded2, ISpanSearcher<nint>, IHasStart<nint>, IStartable<nint>, IEnd<nint>, Checkable, IAddressable, IBounds<int>, IOffsettable<int>, IExtents<int>, IDisplayable, IDisposable, IResourceOwner<Bitmap>, IClipboardImage
where TMode : unmanaged, IPixel<TMode, TCast> where TCast : unmanaged, System.Numerics.INumber<TCast>, System.Numerics.IMinMaxValue<TCast>
{
    // Wrapper managed resource
    private readonly BitmapData data;
    private readonly ImageLockMode mode;

    /// <summary>
    /// The owner handed to the base constructor is the locked bitmap, so the cast always sees a
    /// Bitmap.
    /// </summary>
    public Bitmap Bitmap
    {
        get { return (Bitmap)base.Owner; }
    }

    public BitmapData LockData
    {
        get { return data; }
    }

    /// <summary>Locks the pixels of <paramref name="bitmap"/> within <paramref name="rectangle"/> (all of it when null) in the pixel format of <typeparamref name="TMode"/>; when locking fails and <paramref name="releaseOnException"/> is set, the bitmap is disposed.</summary>
    public LockedBitmap(Bitmap bitmap, Rectangle? rectangle = null, ImageLockMode lockMode = ImageLockMode.ReadWrite, bool releaseOnException = false)
        : this(bitmap, Lock(bitmap, rectangle, lockMode, releaseOnException), lockMode)
    {
    }

    /// <summary>
    /// Wraps the locked memory at Scan0. Each row's padding is the stride minus the pixel bytes: a
    /// width of 10 with 3-byte pixels and a stride of 32 gives 2 padding bytes. The buffer is
    /// marked read-only only when the lock mode is ReadOnly.
    /// </summary>
    private unsafe LockedBitmap(Bitmap bitmap, BitmapData data, ImageLockMode lockMode)
        : base((TMode*)data.Scan0, new StridedLayout(data.Width, data.Height, data.Stride, data.Stride - data.Width * sizeof(TMode)), data.PixelFormat, bitmap, false, lockMode == ImageLockMode.ReadOnly)
    {
        this.data = data;
        mode = lockMode;
    }

    private static BitmapData Lock(Bitmap bitmap, Rectangle? rectangle, ImageLockMode lockMode, bool releaseOnException)
    {
        try
        {
            // Locks in TMode's own pixel format, so GDI+ presents the pixels in that layout
            // whatever format the bitmap holds. A null rectangle locks the whole bitmap.
            return bitmap.LockBits(rectangle ?? new Rectangle(0, 0, bitmap.Width, bitmap.Height), lockMode, TMode.Label);
        }
        catch when (releaseOnException)
        {
            // The exception filter runs only when releaseOnException is set; the bitmap is
            // disposed and the original exception is rethrown unchanged.
            bitmap.Dispose();
            throw;
        }
    }

    int IBounds<int>.Min => Width;

    int IBounds<int>.Max => Height;

    /// <summary>The locked pixels, row after row at the bitmap's stride.</summary>
    public unsafe Span<TMode> Pixels => new(BasePointer, (int)(ByteLength / sizeof(TMode)));

    /// <summary>Copies the pixels, row after row without the row padding; false when the pixel types differ in size or the target is too small.</summary>
    public unsafe bool CopyPixelsTo<TPixel>(Span<TPixel> target) where TPixel : unmanaged
    {
        // Bytes of pixel data in one row, without the stride padding.
        int rowBytes = Width * sizeof(TMode);
        // The products are computed in long so that large images cannot overflow int. The target
        // must have the same pixel size and hold at least Width × Height pixels.
        if (sizeof(TPixel) != sizeof(TMode) || (long)target.Length * sizeof(TPixel) < (long)rowBytes * Height)
            return false;
        fixed (TPixel* destination = target)
        {
            // Each source row starts at a multiple of the stride, and each destination row starts
            // at a multiple of rowBytes. With 3-byte pixels, a width of 10 and a stride of 32, row
            // 2 is read from offset 64 and written at offset 60.
            for (int y = 0; y < Height; y++)
                Buffer.MemoryCopy(BytePointer + (long)y * LockData.Stride, (byte*)destination + (long)y * rowBytes, rowBytes, rowBytes);
        }
        return true;
    }

    /// <summary>A new bitmap with a copy of the locked pixels.</summary>
    public Bitmap ToBitmap()
    {
        // This bitmap shares the locked memory without copying it, so it must not outlive the
        // lock; it is disposed when the method returns.
        using var view = new Bitmap(Width, Height, LockData.Stride, LockData.PixelFormat, LockData.Scan0);
        // Clone copies the pixels into a new bitmap that stays valid after this wrapper is
        // released.
        return view.Clone(new Rectangle(0, 0, Width, Height), LockData.PixelFormat);
    }

    // Cleanup and memory-release code
    protected override void OnRelease()
    {
        // Unlocks with the same BitmapData that LockBits returned, which UnlockBits requires.
        Bitmap.UnlockBits(LockData);
    }
}

// Render target helper that applies the graphics settings
public ref struct GraphicsScope
{
    private readonly DrawingNamespace.Graphics context;
    /// <summary>
    /// The settings are applied to a copy, so the caller's settings are not changed; a background
    /// color clears the whole target first.
    /// </summary>
    public GraphicsScope(Bitmap bitmapRenderTarget, [In] scoped ref GraphicsSettings settings)
    {
        var graphics = DrawingNamespace.Graphics.FromImage(bitmapRenderTarget);
        GraphicsSettings current = settings;
        current.ApplyTo(graphics);
        context = graphics;
    }

    public DrawingNamespace.Graphics Graphics
    {
        get { return context; }
    }

    /// <summary>
    /// A default-constructed scope holds no Graphics, which is why both calls use a null check.
    /// </summary>
    public void FlushAndDispose()
    {
        Graphics?.Flush(FlushIntention.Sync);
        Graphics?.Dispose();
    }
}



/// <summary>
/// Default graphics configuration with a backround color option
/// </summary>
public struct GraphicsSettings
{
    /// <summary>
    /// One presence bit for each optional setting; a default struct has none set, so ApplyTo
    /// changes nothing on the Graphics.
    /// </summary>
    private SettingFlags settingsFlags;

    /// <summary>
    /// The background color as an ARGB integer. A named color reads back as an equal ARGB value,
    /// not as the named color.
    /// </summary>
    private int backgroundColor;

    /// <summary>
    /// Stored as signed bytes so that the GDI+ enums' Invalid value of -1 survives the round trip.
    /// </summary>
    private sbyte Interpolation;
    private sbyte Composition;
    private sbyte Smooth;
    private sbyte Offset;
    private sbyte TextHint;

    [JsonPropertyName("")]
    public DrawingNamespace.Color? BackgroundColor
    {
        get
        {
            if (!settingsFlags.HasFlag(SettingFlags.HasBackgroundColor))
            {
                return default;
            }

            return DrawingNamespace.Color.FromArgb(backgroundColor);
        }
        set
        {
            if (value.HasValue)
            {
                settingsFlags |= SettingFlags.HasBackgroundColor;
                backgroundColor = value.Value.ToArgb();
                return;
            }
            // Clearing a setting drops only its bit; the stored value stays and is simply ignored.
            settingsFlags &= ~SettingFlags.HasBackgroundColor;
        }
    }

    [JsonPropertyName("")]
    public InterpolationMode? InterpolationMode
    {
        get
        {
            if (!settingsFlags.HasFlag(SettingFlags.HasInterpolationMode))
            {
                return default;
            }

            return (InterpolationMode)Interpolation;
        }
        set
        {
            if (value.HasValue)
            {
                settingsFlags |= SettingFlags.HasInterpolationMode;
                Interpolation = (sbyte)value.Value;
                return;
            }
            settingsFlags &= ~SettingFlags.HasInterpolationMode;
        }
    }
    [JsonPropertyName("")]
    public CompositingQuality? CompositingQuality
    {
        get
        {
            if (!settingsFlags.HasFlag(SettingFlags.HasCompositingQuality))
            {
                return default;
            }

            return (CompositingQuality)Composition;
        }
        set
        {
            if (value.HasValue)
            {
                settingsFlags |= SettingFlags.HasCompositingQuality;
                Composition = (sbyte)value.Value;
                return;
            }
            settingsFlags &= ~SettingFlags.HasCompositingQuality;
        }
    }
    [JsonPropertyName("")]
    public SmoothingMode? SmoothingMode
    {
        get
        {
            if (!settingsFlags.HasFlag(SettingFlags.HasSmoothingMode))
            {
                return default;
            }

            return (SmoothingMode)Smooth;
        }
        set
        {
            if (value.HasValue)
            {
                settingsFlags |= SettingFlags.HasSmoothingMode;
                Smooth = (sbyte)value.Value;
                return;
            }
            settingsFlags &= ~SettingFlags.HasSmoothingMode;
        }
    }
    [JsonPropertyName("")]
    public PixelOffsetMode? PixelOffsetMode
    {
        get
        {
            if (!settingsFlags.HasFlag(SettingFlags.HasPixelOffsetMode))
            {
                return default;
            }

            return (PixelOffsetMode)Offset;
        }
        set
        {
            if (value.HasValue)
            {
                settingsFlags |= SettingFlags.HasPixelOffsetMode;
                Offset = (sbyte)value.Value;
                return;
            }
            settingsFlags &= ~SettingFlags.HasPixelOffsetMode;
        }
    }
    [JsonPropertyName("")]
    public TextRenderingHint? TextRenderingHint
    {
        get
        {
            if (!settingsFlags.HasFlag(SettingFlags.HasTextRenderingHint))
            {
                return default;
            }

            return (TextRenderingHint)TextHint;
        }
        set
        {
            if (value.HasValue)
            {
                settingsFlags |= SettingFlags.HasTextRenderingHint;
                TextHint = (sbyte)value.Value;
                return;
            }
            settingsFlags &= ~SettingFlags.HasTextRenderingHint;
        }
    }

    /// <summary>
    /// Clear runs first and fills the whole surface with the background color. The remaining steps
    /// change only those modes that were set.
    /// </summary>
    public void ApplyTo(DrawingNamespace.Graphics graphics)
    {
        if (BackgroundColor.HasValue)
        {
            graphics.Clear(BackgroundColor.Value);
        }
        if (InterpolationMode.HasValue)
        {
            graphics.InterpolationMode = InterpolationMode.Value;
        }
        if (CompositingQuality.HasValue)
        {
            graphics.CompositingQuality = CompositingQuality.Value;
        }
        if (SmoothingMode.HasValue)
        {
            graphics.SmoothingMode = SmoothingMode.Value;
        }
        if (PixelOffsetMode.HasValue)
        {
            graphics.PixelOffsetMode = PixelOffsetMode.Value;
        }
        if (TextRenderingHint.HasValue)
        {
            graphics.TextRenderingHint = TextRenderingHint.Value;
        }
    }

    /// <summary>
    /// Each factory returns settings with exactly one value set. Further properties can be set on
    /// the returned copy to combine them.
    /// </summary>
    public static GraphicsSettings WithInterpolationMode(InterpolationMode mode)
    {
        return new GraphicsSettings()
        {
            InterpolationMode = mode,
        };
    }
    public static GraphicsSettings WithCompositingQuality(CompositingQuality mode)
    {
        return new GraphicsSettings()
        {
            CompositingQuality = mode,
        };
    }
    public static GraphicsSettings WithSmoothingMode(SmoothingMode mode)
    {
        return new GraphicsSettings()
        {
            SmoothingMode = mode,
        };
    }
    public static GraphicsSettings WithPixelOffsetMode(PixelOffsetMode mode)
    {
        return new GraphicsSettings()
        {
            PixelOffsetMode = mode,
        };
    }
    public static GraphicsSettings WithTextRenderingHint(TextRenderingHint mode)
    {
        return new GraphicsSettings()
        {
            TextRenderingHint = mode,
        };
    }
    public static GraphicsSettings WithBackgroundColor(DrawingNamespace.Color color)
    {
        return new GraphicsSettings()
        {
            BackgroundColor = color,
        };
    }

    /// <summary>
    /// Passes this struct by reference so the scope reads its current values. The caller receives
    /// the Graphics and must end the returned scope with FlushAndDispose.
    /// </summary>
    public GraphicsScope CreateGraphics(Bitmap bitmapRenderTarget, out DrawingNamespace.Graphics context)
    {
        var graphics = new GraphicsScope(bitmapRenderTarget, ref this);
        context = graphics.Graphics;
        return graphics;
    }

    /// <summary>
    /// One bit for each setting, with bits 5 and 6 free; HasBackgroundColor uses the top bit.
    /// </summary>
    private enum SettingFlags : byte
    {
        None = 0,
        HasInterpolationMode = 1 << 1,
        HasCompositingQuality = 1 << 0,
        HasSmoothingMode = 1 << 2,
        HasPixelOffsetMode = 1 << 3,
        HasTextRenderingHint = 1 << 4,

        HasBackgroundColor = 1 << 7,
    }
}



/// <summary>
/// The weights sum to 1, so a weighted sum of R, G and B in 0..255 stays in 0..255; white
/// (255,255,255) gives 255.
/// </summary>
public class Rec601Luma
{
    /// <summary>
    /// Luma weights of ITU-R BT.601.
    /// </summary>
    public static readonly SIMD Weights = new(0.2989f, 0.5866f, 0.1145f);
}

/// <summary>
/// Both weight sets sum to 1, so white maps to full luma with either.
/// </summary>
public class Rec709Luma
{
    /// <summary>
    /// Luma weights of ITU-R BT.709.
    /// </summary>
    public static readonly SIMD Rec709Weights = new(0.2126f, 0.7152f, 0.0722f);

    /// <summary>
    /// Slightly differently rounded variant of the BT.709 luma weights.
    /// </summary>
    public static readonly SIMD Rec709AltWeights = new(0.2125f, 0.7154f, 0.0721f);
}

/// <summary>
/// The weights sum to 1, so a weighted sum of R, G and B keeps the input range.
/// </summary>
public class Rec2020Luma
{
    /// <summary>
    /// Luma weights of ITU-R BT.2020.
    /// </summary>
    public static readonly SIMD Weights = new(0.2627f, 0.678f, 0.0593f);
}
