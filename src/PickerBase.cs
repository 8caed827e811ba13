using System.ComponentModel;
using System.Drawing;
using System.Numerics;
using System.Text.Json.Serialization;
using System.Windows.Forms;

/// <summary>
/// The base of the colour pickers (the sliders of src/ColorSliders.cs and <see cref="PlanePicker"/>):
/// the colour model, the step of the keys and the wheel, the mouse plumbing (a press or a drag with the left button
/// moves the thumb), the painting order and the <see cref="ValueChanged"/> event.
/// </summary>
public abstract class PickerBase : ControlBase
{
    protected Stage2 colorSpace = Stage2.Hsv;
    private bool autoUpdate = true;
    private float step = 0.01f;

    protected PickerBase()
    {
        SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw |
                 ControlStyles.UserPaint | ControlStyles.Selectable, true);
        TabStop = true;
    }

    /// <summary>The components of the picked colour in <see cref="ColorSpace"/>, each 0…1.</summary>
    public abstract Vector3 ColorVector { get; }

    /// <summary>The picked colour.</summary>
    public abstract RgbColor Color { get; set; }

    /// <summary>The colour model the picker shows.</summary>
    [JsonPropertyName("")]
    public Stage2 ColorSpace
    {
        get => colorSpace;
        set
        {
            colorSpace = value;
            RequestRefresh(false);
        }
    }

    /// <summary>Whether a change repaints at once; while false, changes wait until it is set again.</summary>
    [DefaultValue(true)]
    [JsonPropertyName("")]
    public bool AutoUpdate
    {
        get => autoUpdate;
        set
        {
            autoUpdate = value;
            if (value) Invalidate();
        }
    }

    /// <summary>How far a key press or a wheel notch moves the value (of 0…1).</summary>
    [DefaultValue(0.01f)]
    [JsonPropertyName("")]
    public float Step
    {
        get => step;
        set => step = value;
    }

    /// <summary>The width of the area the picker draws in.</summary>
    protected int InnerWidth => ClientSize.Width;

    /// <summary>The height of the area the picker draws in.</summary>
    protected int InnerHeight => ClientSize.Height;

    /// <summary>The picked colour as hue, saturation and value (to choose a thumb colour that stands out).</summary>
    protected HsvColor CurrentInfo => HsvColor.FromVector(Color);

    /// <summary>Raised when the user changes the value with the mouse or the keys.</summary>
    public event EventHandler<EventArgs> ValueChanged;

    protected void RaiseValueChanged(EventArgs? e) => ControlStateHelper.RaiseUnlessSuppressed(this, ValueChanged, e ?? EventArgs.Empty);

    /// <summary>Repaints, after placing the thumb anew when the value changed.</summary>
    protected void RequestRefresh(bool valueChanged)
    {
        if (valueChanged) UpdateThumbFromValue();
        if (autoUpdate) Invalidate();
    }

    protected abstract void PaintTrack(Graphics graphics, Rectangle? oldRenderAreaToBoundsClip = null);

    protected abstract void PaintThumb(Graphics graphics, bool trianglesOnly, int? triangle1AtLeft = null, int? holderBorderCustomOffset = null);

    protected abstract void PaintBorder(Graphics graphics);

    protected abstract void PaintFocusCue(Graphics graphics);

    /// <summary>Moves the thumb to the mouse; true when it moved.</summary>
    protected abstract bool UpdateThumbFromMouse(MouseEventArgs e);

    protected abstract void UpdateValueFromThumb();

    protected abstract void UpdateThumbFromValue();

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        if (InnerWidth < 1 || InnerHeight < 1) return;
        PaintTrack(e.Graphics);
        PaintBorder(e.Graphics);
        PaintThumb(e.Graphics, true);
        if (Focused && ShowFocusCues) PaintFocusCue(e.Graphics);
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        UpdateThumbFromValue();
        Invalidate();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        if (e.Button != MouseButtons.Left || !Enabled) return;
        if (CanFocus) Focus();
        Capture = true;
        TrackMouse(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        if (e.Button == MouseButtons.Left && Enabled && Capture) TrackMouse(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        if (e.Button == MouseButtons.Left) Capture = false;
    }

    private void TrackMouse(MouseEventArgs e)
    {
        if (!UpdateThumbFromMouse(e)) return;
        UpdateValueFromThumb();
        Invalidate();
        RaiseValueChanged(null);
    }

    protected override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);
        Invalidate();
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        Invalidate();
    }
}
