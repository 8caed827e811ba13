using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Numerics;
using System.Text.Json.Serialization;
using System.Windows.Forms;

/// <summary>
/// The colour plane of <see cref="DirectionEditor"/>: two components of the colour model run across (X) and up (Y)
/// the plane, the third one is fixed at <see cref="ZValue"/> (it is on the slider beside it). A press or a drag picks
/// the point; the arrow keys move it by <see cref="PickerBase.Step"/>.
/// </summary>
public sealed class PlanePicker : PickerBase
{
    private const int MarkerRadius = 5;

    private Vector2 position = new(.5f, .5f);
    private Mode2 firstAxis = Mode2.Saturation;
    private Mode2 secondAxis = Mode2.Brightness;
    private float zValue;
    private Point marker;

    private Bitmap? cachedBitmap;
    private (Mode2, Mode2, float, Stage2) cachedKey;

    /// <summary>The picked point: X along <see cref="FirstAxis"/>, Y along <see cref="SecondAxis"/>, each 0…1.</summary>
    [JsonPropertyName("")]
    public Vector2 Position
    {
        get => position;
        set
        {
            position = Vector2.Clamp(value, Vector2.Zero, Vector2.One);
            RequestRefresh(true);
        }
    }

    /// <summary>The component that runs across the plane.</summary>
    public Mode2 FirstAxis => firstAxis;

    /// <summary>The component that runs up the plane.</summary>
    public Mode2 SecondAxis => secondAxis;

    /// <summary>The component that is fixed on the plane.</summary>
    public Mode2 ThirdAxis => (Mode2)(3 - (int)firstAxis - (int)secondAxis);

    /// <summary>The value of <see cref="ThirdAxis"/>, 0…1.</summary>
    [DefaultValue(0f)]
    [JsonPropertyName("")]
    public float ZValue
    {
        get => zValue;
        set
        {
            zValue = value;
            RequestRefresh(false);
        }
    }

    /// <summary>Sets the components that run across and up the plane; a null one stays.</summary>
    public void SetAxes(Mode2? first, Mode2? second, bool raiseValueChanged)
    {
        firstAxis = first ?? firstAxis;
        secondAxis = second ?? secondAxis;
        RequestRefresh(true);
        if (raiseValueChanged) RaiseValueChanged(null);
    }

    /// <summary>The components of the picked colour in the colour model (X, Y, Z).</summary>
    public Vector3 Components
    {
        get
        {
            var components = default(Vector3);
            components[(int)firstAxis] = position.X;
            components[(int)secondAxis] = position.Y;
            components[(int)ThirdAxis] = zValue;
            return components;
        }
    }

    public override Vector3 ColorVector => Components;

    /// <summary>The picked colour; setting it moves the point and <see cref="ZValue"/> to the colour's components.</summary>
    [JsonPropertyName("")]
    public RgbColor PickedColor
    {
        get => ColorConversions.ToColorValue(colorSpace, Components);
        set
        {
            Vector3 components = default;
            ColorConversions.SplitComponents(value, colorSpace, out components.X, out components.Y, out components.Z);
            position = new(components[(int)firstAxis], components[(int)secondAxis]);
            zValue = components[(int)ThirdAxis];
            RequestRefresh(true);
        }
    }

    public override RgbColor Color
    {
        get => PickedColor;
        set => PickedColor = value;
    }

    /// <returns>the cached plane bitmap, redrawn when the axes, the fixed component or the model changed</returns>
    private Bitmap GetPlaneBitmap()
    {
        var key = (firstAxis, secondAxis, zValue, colorSpace);
        if (cachedBitmap is not null && key == cachedKey) return cachedBitmap;
        cachedBitmap ??= new(256, 256, PixelFormat.Format24bppRgb);
        cachedKey = key;
        using (var locked = ImageEffects.LockBitmap<Rgb24, byte>(cachedBitmap, null, ImageLockMode.ReadWrite, false))
            ColorConversions.BlendColors<Rgb24, byte>(colorSpace, locked.Source, firstAxis, secondAxis, zValue);
        return cachedBitmap;
    }

    protected override void PaintTrack(Graphics graphics, Rectangle? oldRenderAreaToBoundsClip = null)
    {
        graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
        graphics.PixelOffsetMode = PixelOffsetMode.Half;
        graphics.DrawImage(GetPlaneBitmap(), new Rectangle(0, 0, InnerWidth, InnerHeight));
    }

    protected override void PaintThumb(Graphics graphics, bool trianglesOnly, int? triangle1AtLeft = null, int? holderBorderCustomOffset = null)
    {
        var info = CurrentInfo;
        var pen = info.Value < 0.5f ? Pens.White : Pens.Black;
        graphics.SmoothingMode = SmoothingMode.AntiAlias;
        graphics.DrawEllipse(pen, marker.X - MarkerRadius, marker.Y - MarkerRadius, 2 * MarkerRadius, 2 * MarkerRadius);
        graphics.SmoothingMode = SmoothingMode.Default;
    }

    protected override void PaintBorder(Graphics graphics) => graphics.DrawRectangle(Pens.Black, 0, 0, InnerWidth - 1, InnerHeight - 1);

    protected override void PaintFocusCue(Graphics graphics) => ControlPaint.DrawFocusRectangle(graphics, new Rectangle(1, 1, InnerWidth - 2, InnerHeight - 2));

    protected override bool UpdateThumbFromMouse(MouseEventArgs e)
    {
        var point = new Point(Math.Clamp(e.X, 0, Math.Max(InnerWidth - 1, 0)), Math.Clamp(e.Y, 0, Math.Max(InnerHeight - 1, 0)));
        if (point == marker) return false;
        marker = point;
        return true;
    }

    protected override void UpdateValueFromThumb()
    {
        position = new(
            InnerWidth > 1 ? marker.X / (InnerWidth - 1f) : 0f,
            InnerHeight > 1 ? 1f - marker.Y / (InnerHeight - 1f) : 0f);
    }

    protected override void UpdateThumbFromValue()
    {
        marker = new((int)Math.Round((InnerWidth - 1) * position.X), (int)Math.Round((InnerHeight - 1) * (1f - position.Y)));
    }

    protected override bool ProcessDialogKey(Keys keyData)
    {
        if (Enabled)
        {
            var move = keyData switch
            {
                Keys.Left => new Vector2(-Step, 0f),
                Keys.Right => new Vector2(Step, 0f),
                Keys.Up => new Vector2(0f, Step),
                Keys.Down => new Vector2(0f, -Step),
                _ => Vector2.Zero
            };
            if (move != Vector2.Zero)
            {
                var moved = Vector2.Clamp(position + move, Vector2.Zero, Vector2.One);
                if (moved != position)
                {
                    Position = moved;
                    RaiseValueChanged(null);
                }

                return true;
            }
        }

        return base.ProcessDialogKey(keyData);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing) cachedBitmap?.Dispose();
        base.Dispose(disposing);
    }
}
