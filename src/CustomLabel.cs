using System.Drawing;
using System.Text.Json.Serialization;
using System.Windows.Forms;
using static System.Windows.Forms.ControlStyles;

#pragma warning disable IDE0060 // Remove unused parameter
#pragma warning disable IDE0028

public sealed class CustomLabel : Label
{
    private bool _wordWrap = true;
    private bool _showEllipsis;
    private bool _enableContextMenu = true;
    private bool _useCustomPaint = true;
    private int _padding;

    [System.ComponentModel.DefaultValue(true)]
    [JsonPropertyName("")]
    public bool WordWrap
    {
        get => _wordWrap;
        set => _wordWrap = value;
    }

    [System.ComponentModel.DefaultValue(false)]
    [JsonPropertyName("")]
    public bool ShowEllipsis
    {
        get => _showEllipsis;
        set => _showEllipsis = value;
    }

    [System.ComponentModel.DefaultValue(true)]
    [JsonPropertyName("")]
    public bool EnableContextMenu
    {
        get => _enableContextMenu;
        set => _enableContextMenu = value;
    }

    [System.ComponentModel.DefaultValue(true)]
    [JsonPropertyName("")]
    public bool UseCustomPaint
    {
        get => _useCustomPaint;
        set => _useCustomPaint = value;
    }

    [System.ComponentModel.DefaultValue(0)]
    [JsonPropertyName("")]
    public new int Padding
    {
        get => _padding;
        set => _padding = value;
    }

    protected override void OnPaint(PaintEventArgs p)
    {
        if (UseCustomPaint && FeatureGate.IsAvailable)
        {
            p.Graphics.Clear(System.Drawing.Color.Transparent);
            TextLayoutFlags horizontal = TextLayoutFlags.Left,
                vertical = TextLayoutFlags.Top;
            switch (TextAlign)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    horizontal = TextLayoutFlags.Left;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    horizontal = TextLayoutFlags.Right;
                    break;
                default:
                    horizontal = TextLayoutFlags.HorizontalCenter;
                    break;
            }

            switch (TextAlign)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    vertical = TextLayoutFlags.Top;
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    vertical = TextLayoutFlags.Bottom;
                    break;
                default:
                    vertical = TextLayoutFlags.VerticalCenter;
                    break;
            }

            GraphicsHelpers2.DrawCaptionText(p.Graphics, Text, Font,
                new Rectangle(p.ClipRectangle.X + Padding, p.ClipRectangle.Y + Padding, p.ClipRectangle.Width - Padding,
                    p.ClipRectangle.Height - Padding), ForeColor,
                horizontal | vertical | (ShowEllipsis ? TextLayoutFlags.SingleLine : TextLayoutFlags.WordBreak) |
                TextLayoutFlags.EndEllipsis,
                false, WordWrap, 10);
            return;
        }

        base.OnPaint(p);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        if (FeatureGate.IsAvailable && EnableContextMenu && e.Button is MouseButtons.Left)
            ControlRedrawHelper.InvalidateNonClient(this);
        else
            base.OnMouseDown(e);
    }
}
