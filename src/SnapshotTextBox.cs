/*
 * A TextBox that renders itself into a bitmap and draws it back onto its own surface, shifted one
 * pixel up and left. It does this after each native paint and after input events that can change
 * what it shows. PaintSnapshot does the work and runs only on Windows Vista or later. Each
 * override calls it after the base handler, so the snapshot copies what the base has just drawn.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

#pragma warning disable

/// <summary>
/// Скин, Stylish, v.13, textBox
/// </summary>
public sealed class SnapshotTextBox
    : TextBox
{
    /// <summary>
    /// The position of the last drag step; it is updated only while a mouse button is held.
    /// </summary>
    int lastMouseX;
    int lastMouseY;

    public
    SnapshotTextBox()
        : base()
    {
        // Double buffering is turned on for the control's own painting.
        SetStyle(
            ControlStyles.OptimizedDoubleBuffer,
            true);
    }

    /// <summary>
    /// Указанный метод необходим, так как в случает скинового выпадающего списка, 
    /// в котором имеется TextBox при прокручивании первой видимой записи и ее почти полном исчезновении, 
    /// артефакт тексита всё равно остаётся.
    /// </summary>
    public void PaintSnapshot()
    {
        if (PlatformInfo.WindowsVistaOrLater)
        {
            using Bitmap bitmap = new(Width,
                Height);
            // The bitmap has the control's full size and is filled from ClientRectangle; the
            // bitmap and the graphics are both disposed when the block ends.
            DrawToBitmap(bitmap,
                ClientRectangle);

            using var graphics = CreateGraphics();

            graphics.DrawImageUnscaled(bitmap,
                new Point(-1, -1));
        }
    }

    /// <summary>
    /// Переопределённый метод
    /// </summary>
    protected override void WndProc(
        ref Message m)
    {
        // 0x000F is the paint message: the base handler paints first and the snapshot is drawn
        // over the result.
        if (
                m.Msg ==
                    0x000F)
        {
            base.WndProc(
                ref m);
            PaintSnapshot();
        }
        else
        {
            base.WndProc(
                ref m);
        }
    }

    // Переопределённые методы

    protected override void OnMouseDown(
        MouseEventArgs e)
    {
        base.OnMouseDown(e);
        PaintSnapshot();
    }

    protected override void OnMouseMove(
        MouseEventArgs e)
    {
        base.OnMouseMove(
            e);

        // Redraws only during a drag and only when the position has changed, so plain hover moves
        // cause no extra snapshot.
        if (lastMouseX !=
                e.X ||
            lastMouseY !=
                e.Y)
        {
            if (MouseButtons !=
                MouseButtons.None)
            {
                lastMouseX =
                    e.X;
                lastMouseY =
                    e.Y;

                PaintSnapshot();
            }
        }
    }

    protected override void OnKeyPress(
        KeyPressEventArgs e)
    {
        base.OnKeyPress(
            e);

        PaintSnapshot();
    }

    protected override void OnTextChanged(
        EventArgs e)
    {
        base.OnTextChanged(
            e);
        PaintSnapshot();
    }

    protected override void OnMouseEnter(
        EventArgs e)
    {
        base.OnMouseEnter(
            e);
        PaintSnapshot();
    }

    protected override void OnMouseLeave(
        EventArgs e)
    {
        base.OnMouseLeave(
            e);
        PaintSnapshot();
    }
}
