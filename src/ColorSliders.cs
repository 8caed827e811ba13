/*
 * Implements slider controls that pick one normalized value in 0..1 along a horizontal or vertical
 * track. SliderBase holds the shared behaviour: it maps mouse positions, keys and wheel steps to a
 * thumb pixel position and a value, paints two inward-pointing markers and a line at the thumb,
 * and outlines the track. AlphaSlider paints a tiled texture under a gradient of its base color,
 * and its slider value serves as alpha. ColorSpaceSlider treats its value as one component of a
 * three-component color space and ValueX and ValueY as the other two. It paints the track from a
 * cached bitmap that is refilled only when its inputs change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using System.Windows.Forms;

public sealed partial class AlphaSlider : SliderBase
{
    public AlphaSlider() : base()
    {
    }

    /// <summary>
    /// Returns the stored color's vector as is; the alpha lives separately in sliderValue and is
    /// not part of it.
    /// </summary>
    public override Vector3 ColorVector => color.VectorRef;

    [JsonPropertyName("")]
    public override RgbColor Color
    {
        get => color;
        set
        {
            color = value;
            RequestRefresh(false);
        }
    }

    [JsonPropertyName("")]
    public RgbaColor ColorAndAlpha
    {
        // Pairs the RGB part with the slider value as alpha, so setting ColorAndAlpha updates both
        // the gradient and the thumb with one refresh.
        get => new(color, sliderValue);
        set
        {
            color = value.Rgb;
            sliderValue = value.AValue;
            RequestRefresh(false);
        }
    }

    protected override void PaintTrack(Graphics graphics, Rectangle? oldRenderAreaToBoundsClip = null)
    {
        var area = TrackBounds;
        // Skips painting when the track rectangle has no area. For example, an inner width of 10
        // leaves a horizontal track 10-1-9 = 0 wide.
        if (DrawingConversions.GetArea(area) < 1) return;
        graphics.CompositingMode = CompositingMode.SourceOver;
        {
            // The texture is painted first, so the gradient drawn over it lets it show through
            // wherever the gradient is translucent.
            using var brush = new TextureBrush(GraphicsHelpers2.TextureBitmap, WrapMode.Tile);
            graphics.FillRectangle(brush, area);
        }
        graphics.CompositingQuality = CompositingQuality.Default;

        var colorFrom = RgbColor.ToDrawingColor(color);
        var colorTo = ColorConversion.ToColor(color, 0f);

        // Horizontal tracks swap the ends, putting the full color at the right where
        // UpdateValueFromThumb gives 1. Vertical tracks keep it at the top, which is also where
        // the value is 1.
        if (Orientation == Axis.Horizontal) (colorFrom, colorTo) = (colorTo, colorFrom);
        using var brushLerp = new LinearGradientBrush(area, colorFrom, colorTo, Orientation == Axis.Horizontal ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical);
        {
            graphics.FillRectangle(brushLerp, area);
        }
    }
}

public abstract partial class SliderBase : PickerBase, IBindable<float>, IBounded<float>, IValueHolder<float>
{
    /// <summary>
    /// Length along the slider axis. The thumb code subtracts 10 from it: the 9-pixel marker width
    /// plus one.
    /// </summary>
    protected int TrackLength => Orientation != Axis.Horizontal ? InnerHeight : InnerWidth;

    [JsonPropertyName("")]
    public float Value
    {
        get => sliderValue;
        set
        {
            // Stores the value without clamping. The key, wheel and mouse paths clamp to 0..1
            // themselves, but a caller setting Value directly passes its number straight into the
            // thumb mapping.
            sliderValue = value;
            RequestRefresh(true);
        }
    }

    [DefaultValue(Axis.Horizontal)]
    [JsonPropertyName("")]
    public Axis Orientation
    {
        get => orientation;
        set
        {
            orientation = value;
            // Horizontal sliders get the vertical-split cursor, which suggests left-right
            // dragging; vertical sliders get the horizontal-split one.
            base.Cursor = Orientation == Axis.Horizontal ? Cursors.VSplit : Cursors.HSplit;
            RequestRefresh(false);
        }
    }

    /// <summary>
    /// Insets the track 4 px along the axis and 10 px across it, leaving room for the markers on
    /// both sides. For example, a 100x30 horizontal slider gets a track at (4,10) sized 90x10.
    /// </summary>
    protected Rectangle TrackBounds => Orientation != Axis.Horizontal ? new(10, 4, InnerWidth - 2 - 18, InnerHeight - 1 - 9) : new(4, 10, InnerWidth - 1 - 9, InnerHeight - 2 - 18);

    protected override void PaintThumb(Graphics graphics, bool trianglesOnly, int? triangle1AtLeft = null, int? holderBorderCustomOffset = null)
    {
        // Clamps the marker's left edge to 1..TrackLength-10 so the 9-pixel marker stays inside.
        // For example, TrackLength 100 gives the range 1..90.
        var left = MathHelper.Clamp(triangle1AtLeft ?? thumbPosition, 1, TrackLength - 9 - 1);
        if (thumbPosition == left && !trianglesOnly) return;
        // Repaints a 9-pixel band of track at the old position to erase the previous markers
        // before thumbPosition moves.
        if (!trianglesOnly) PaintTrack(graphics, Orientation == Axis.Horizontal ? new Rectangle(MathHelper.Max(thumbPosition - 5, 0), 0, 9, InnerHeight) : new Rectangle(0, MathHelper.Max(thumbPosition - 5, 0), InnerWidth, 9));
        thumbPosition = left;

        var client = TrackBounds;
        var info = CurrentInfo;
        Pen tmpp;
        Brush bb;
        // Chooses the thumb line's color for contrast with the current color. A low value always
        // gets white; selected hue ranges get white or black by saturation; the rest get black.
        // The marker fill is white in every branch.
        if (info.Value < 0.78431374f)
        {
            tmpp = Pens.White;
            bb = Brushes.White;
        }
        else if (info.Hue < 0.072222225f || info.Hue > 0.5555556f)
        {
            tmpp = info.Saturation > 0.27450982f ? Pens.White : Pens.Black;
            bb = Brushes.White;
        }
        else
        {
            tmpp = Pens.Black;
            bb = Brushes.White;
        }

        Point[] triangle1, triangle2;
        if (Orientation == Axis.Horizontal)
        {
            // Each marker is a seven-point outline 9 px wide pointing inward, one at the near edge
            // and a mirrored copy at the far edge.
            triangle1 = new[] { new Point(left, 2), new Point(left, 4), new Point(left + 4, 8), new Point(left + 8, 4), new Point(left + 8, 2), new Point(left + 7, 1), new Point(left + 1, 1) };
            triangle2 = new[] { new Point(left, InnerHeight - 2), new Point(left, InnerHeight - 4), new Point(left + 4, InnerHeight - 8), new Point(left + 8, InnerHeight - 4), new Point(left + 8, InnerHeight - 2), new Point(left + 7, InnerHeight - 1), new Point(left + 1, InnerHeight - 1) };
        }
        else
        {
            triangle1 = new[] { new Point(2, left), new Point(4, left), new Point(8, left + 4), new Point(4, left + 8), new Point(2, left + 8), new Point(1, left + 7), new Point(1, left + 1) };
            triangle2 = new[] { new Point(InnerWidth - 2, left), new Point(InnerWidth - 4, left), new Point(InnerWidth - 8, left + 4), new Point(InnerWidth - 4, left + 8), new Point(InnerWidth - 2, left + 8), new Point(InnerWidth - 1, left + 7), new Point(InnerWidth - 1, left + 1) };
        }

        graphics.FillPolygon(bb, triangle1);
        graphics.DrawPolygon(Pens.Black, triangle1);
        graphics.FillPolygon(bb, triangle2);
        graphics.DrawPolygon(Pens.Black, triangle2);

        if (!trianglesOnly) PaintBorder(graphics);
        if (Orientation == Axis.Horizontal)
        {
            // Draws the line through the marker centre (left+4), capped at the track's last column
            // and reaching one pixel past both track edges.
            graphics.DrawLine(tmpp, new Point(MathHelper.Min(thumbPosition + 4, client.Right - 1), client.Y - 1), new Point(MathHelper.Min(thumbPosition + 4, client.Right - 1), client.Bottom + 1));
        }
        else
        {
            graphics.DrawLine(tmpp, new Point(client.X - 1, MathHelper.Min(thumbPosition + 4, client.Bottom - 1)), new Point(client.Right + 1, MathHelper.Min(thumbPosition + 4, client.Bottom - 1)));
        }
    }

    protected override void PaintBorder(Graphics graphics) => graphics.DrawRectangle(Pens.Black, TrackBounds);

    protected override bool ProcessDialogKey(Keys keyData)
    {
        if (Enabled)
        {
            // Left, Down and minus keys lower the value by Step; Up, Right and plus keys raise it;
            // both clamp to 0..1. Any other key yields (0, false) and falls through to the base
            // handler.
            var (newValue, changed) = keyData switch
            {
                Keys.Left or Keys.Down or Keys.Subtract or Keys.OemMinus => (MathHelper.Max(sliderValue - Step, 0f), true),
                Keys.Up or Keys.Right or Keys.Add or Keys.Oemplus => (MathHelper.Min(sliderValue + Step, 1f), true),
                _ => default((float, bool))
            };
            // Consumes the key only when the value really changes. For example, at 1.0 pressing
            // Right goes to the base handler instead.
            if (changed && sliderValue != newValue)
            {
                Value = newValue;
                RaiseValueChanged(null);
                return true;
            }
        }

        return base.ProcessDialogKey(keyData);
    }

    protected override bool UpdateThumbFromMouse(MouseEventArgs e)
    {
        // Uses the same clamp as PaintThumb. Returns true only when the position moved, so callers
        // can skip redundant work.
        var left = MathHelper.Clamp(Orientation == Axis.Horizontal ? e.X : e.Y, 1, TrackLength - 9 - 1);
        if (left != thumbPosition)
        {
            thumbPosition = left;
            return true;
        }

        return false;
    }

    protected override void UpdateValueFromThumb()
    {
        // Maps the thumb over TrackLength-10 pixels to 0..1, inverted on vertical sliders so the
        // top is 1. For example, a width of 110 with the thumb at 50 gives 50/100 = 0.5.
        sliderValue = MathHelper.Clamp(Orientation == Axis.Horizontal ? thumbPosition / (InnerWidth - 9 - 1f) : 1f - thumbPosition / (InnerHeight - 9 - 1f), 0f, 1f);
    }

    protected override void UpdateThumbFromValue()
    {
        // Inverse of UpdateValueFromThumb, rounded to the nearest pixel. For example, 0.25 on a
        // vertical slider of height 110 gives round(100*0.75) = 75.
        thumbPosition = Orientation == Axis.Horizontal ? (int)Math.Round((InnerWidth - 9 - 1f) * sliderValue) : (int)Math.Round((InnerHeight - 9 - 1f) * (1f - sliderValue));
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
        base.OnMouseWheel(e);

        if (Enabled)
        {
            var swap = Step;
            // Moves one Step per wheel event whatever the size of the delta. ValueChanged is
            // raised even when the clamp leaves the value unchanged.
            var shutte = e.Delta < 0 ? -1 : +1;
            Value = MathHelper.Clamp(sliderValue + swap * shutte, 0f, 1f);
            RaiseValueChanged(null);
        }
    }

    protected override void PaintFocusCue(Graphics graphics) => ControlPaint.DrawFocusRectangle(graphics, new Rectangle(0, 0, InnerWidth, InnerHeight));
}

public sealed partial class ColorSpaceSlider : SliderBase
{
    /// <summary>
    /// Starts both fixed components in the middle of their range.
    /// </summary>
    public ColorSpaceSlider() : base() => (valueX, valueY) = (.5f, .5f);

    /// <summary> Bar mode </summary>
    [DefaultValue(Mode2.Hue)]
    [JsonPropertyName("")]
    public Mode2 Channel
    {
        get => channel;
        set
        {
            channel = value;
            RequestRefresh(false);
        }
    }

    [DefaultValue(.5f)]
    [JsonPropertyName("")]
    public float ValueX
    {
        get => valueX;
        set
        {
            valueX = value;
            RequestRefresh(false);
        }
    }

    [DefaultValue(.5f)]
    [JsonPropertyName("")]
    public float ValueY
    {
        get => valueY;
        set
        {
            valueY = value;
            RequestRefresh(false);
        }
    }

    public void SetValues(Vector2 src)
    {
        valueX = src.X;
        valueY = src.Y;
        RequestRefresh(false);
    }

    public override Vector3 ColorVector
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // Puts sliderValue in the slot of the selected channel and fills the other slots with
            // ValueX then ValueY. For example, Saturation gives (ValueX, slider, ValueY).
            Vector3 vector = default;
            switch (channel)
            {
                case Mode2.Hue:
                    vector = new Vector3(sliderValue, valueX, valueY);
                    break;
                case Mode2.Saturation:
                    vector = new Vector3(valueX, sliderValue, valueY);
                    break;
                case Mode2.Brightness:
                    vector = new Vector3(valueX, valueY, sliderValue);
                    break;
                default:
                    SwitchHelper.ThrowUnmatched(channel);
                    break;
            }

            return vector;
        }
    }

    [JsonPropertyName("")]
    public override RgbColor Color
    {
        get => ColorConversions.ToColorValue(ColorSpace, ColorVector);
        set
        {
            // Reverses ColorVector's mapping: the channel's component goes to sliderValue and the
            // remaining two go to ValueX and ValueY in order. For example, Brightness takes l as
            // the slider value, j as X and k as Y.
            ColorConversions.SplitComponents(value, ColorSpace, out var j, out var k, out var l);
            (float, float, float) co = default;
            switch (channel)
            {
                case Mode2.Hue:
                    co = (j, k, l);
                    break;
                case Mode2.Saturation:
                    co = (k, j, l);
                    break;
                case Mode2.Brightness:
                    co = (l, j, k);
                    break;
                default:
                    SwitchHelper.ThrowUnmatched(channel);
                    break;
            }

            (sliderValue, valueX, valueY) = co;
            RequestRefresh(true);
        }
    }

    /// <returns>the cached track bitmap, redrawn when size or inputs changed</returns>
    private Bitmap GetTrackBitmap(int width, int height)
    {
        // Returns the cache untouched when the size, channel, fixed components and color space all
        // match the last fill.
        if (cachedBitmap is not null && width == cachedWidth && height == cachedHeight && channel == cachedChannel && valueX == cachedValueX && valueY == cachedValueY && colorSpace == cachedColorSpace)
            return cachedBitmap;
        // Allocates a new bitmap only when the size changes; other changes refill the existing
        // pixels.
        if (cachedBitmap is null || width != cachedWidth || height != cachedHeight)
        {
            cachedBitmap?.Dispose();
            cachedBitmap = new(width, height, PixelFormat.Format24bppRgb);
        }

        (cachedWidth, cachedHeight) = (width, height);
        (cachedChannel, cachedValueX, cachedValueY, cachedColorSpace) = (channel, valueX, valueY, colorSpace);

        // Fills the pixels through a locked view, passing the channel, the fixed components and
        // the orientation so the gradient runs along the track.
        using (var locked = ImageEffects.LockBitmap<Rgb24, byte>(cachedBitmap, null, ImageLockMode.ReadWrite, false))
            ColorConversions.ApplyAdjustment<Rgb24, byte>(colorSpace, locked.Source, channel, valueX, valueY, orientation, BorderStyle.All);
        return cachedBitmap;
    }

    protected override void PaintTrack(Graphics graphics, Rectangle? oldRenderAreaToBoundsClip = null)
    {
        // Renders at a fixed 256x60 (60x256 vertically) and lets DrawImage stretch it, so the
        // cache never depends on the control's size.
        var o_bmp = GetTrackBitmap(Orientation == Axis.Horizontal ? 256 : 60, Orientation == Axis.Horizontal ? 60 : 256);
        var area = TrackBounds;
        graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
        graphics.PixelOffsetMode = PixelOffsetMode.None;

        // With no clip, the whole bitmap is stretched over the track.
        if (oldRenderAreaToBoundsClip is null)
        {
            graphics.DrawImage(o_bmp, area);
            return;
        }

        // With a clip, only the part of the track inside it is redrawn, and the clip is scaled
        // into bitmap pixels. For example, a 256-px bitmap over a 128-px track gives a scale of 2,
        // so a clip 10 px into the track reads from source x 20.
        graphics.PixelOffsetMode = PixelOffsetMode.Half;
        var clip = DrawingConversions.IntersectRectangles(oldRenderAreaToBoundsClip.Value, area);
        var wm = o_bmp.Width / (float)area.Width;
        var k = o_bmp.Height / (float)area.Height;
        var source = new RectangleF(wm * (clip.X - area.X), k * (clip.Y - area.Y), wm * clip.Width, k * clip.Height);
        var target = new RectangleF(clip.X, clip.Y, clip.Width, clip.Height);

        graphics.DrawImage(o_bmp, target, source, GraphicsUnit.Pixel);
    }
}
