using System.Drawing.Drawing2D;
using System.Drawing;
using System.Windows.Forms;

/// <summary>A double-buffered panel that can show the texture tile under its contents.</summary>
public class TexturePanel : Panel
{
    private bool texturedBackground = true;

    public TexturePanel() => SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);

    /// <summary>Whether the background is the tiled <see cref="GraphicsHelpers2.TextureBitmap"/>.</summary>
    public bool TexturedBackground
    {
        get => texturedBackground;
        set
        {
            texturedBackground = value;
            Invalidate();
        }
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
        if (!texturedBackground)
        {
            base.OnPaintBackground(e);
            return;
        }

        using var brush = new TextureBrush(GraphicsHelpers2.TextureBitmap, WrapMode.Tile);
        e.Graphics.FillRectangle(brush, ClientRectangle);
    }
}
