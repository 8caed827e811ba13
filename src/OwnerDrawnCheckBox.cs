/*
 * Paints a CheckBox itself when OwnerDrawn is set and FeatureGate.IsAvailable is true: it draws
 * the visual-style glyph at the top-left corner, then the caption in the area to its right.
 * TextAlign, WordWrap and UseCompatibleText set how the caption is laid out and drawn; otherwise
 * painting is left to the base class. The mouse handlers keep isPressed in step with the left
 * button and repaint at once, so the glyph shows its pressed look while the button is held.
 */
using System.ComponentModel;
using System.Drawing;
using System.Text.Json.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using ContentAlignment = System.Drawing.ContentAlignment;

#pragma warning disable

/// <summary>
/// Скин, Stylish, v.13, checkbox
/// </summary>
public sealed class OwnerDrawnCheckBox
    : CheckBox
{
    /// <summary>
    /// Read on every paint; when false the control paints as a standard CheckBox.
    /// </summary>
    bool ownerDrawn;
    /// <summary>
    /// Chooses WordBreak when true and SingleLine when false for the caption.
    /// </summary>
    bool wordWrap;
    /// <summary>
    /// Passed unchanged to GraphicsHelpers2.DrawCaptionText.
    /// </summary>
    bool useCompatibleText;
    /// <summary>
    /// Set only by a left-button press and cleared by any button release; it changes the glyph only
    /// while the cursor is over the control.
    /// </summary>
    bool isPressed;

    /// <summary>
    /// The DefaultValue of true matches the constructor, so the designer does not serialize these
    /// properties when left unchanged.
    /// </summary>
    [DefaultValue(true)]
    [JsonPropertyName("")]
    public bool OwnerDrawn
    {
        get => ownerDrawn;
        set => ownerDrawn = value;
    }

    [DefaultValue(true)]
    [JsonPropertyName("")]
    public bool WordWrap
    {
        get => wordWrap;
        set => wordWrap = value;
    }

    [DefaultValue(true)]
    [JsonPropertyName("")]
    public bool UseCompatibleText
    {
        get => useCompatibleText;
        set => useCompatibleText = value;
    }

    /// <summary>
    /// Переопределяет базовый метод OnPaint, необходимый для скина программы
    /// </summary>
    protected override void OnPaint(
        PaintEventArgs e)
    {
        // The glyph state is Disabled when Enabled is false. Otherwise it is Pressed when the
        // cursor is inside and isPressed is set, Hot when the cursor is inside without a press,
        // and Normal outside. Indeterminate maps to the Mixed states, so an enabled, hovered,
        // Indeterminate box draws MixedHot.
        if (OwnerDrawn &&
            FeatureGate.IsAvailable)
        {
            // Стрираем всё, что не относится к кнопке, обычно оно есть, когда выбран режим без обводки
            e.Graphics.Clear(Color.Transparent);

            // Отторисовываем кнопку
            CheckBoxRenderer.DrawCheckBox(
                e.Graphics,
                new Point(),
                Enabled ?
                    RectangleToScreen(ClientRectangle).Contains(Control.MousePosition) ?
                        isPressed ?
                            CheckState == CheckState.Checked ?
                                CheckBoxState.CheckedPressed
                                :
                                CheckState == CheckState.Unchecked ?
                                    CheckBoxState.UncheckedPressed
                                    :
                                    CheckBoxState.MixedPressed
                            :
                            CheckState == CheckState.Checked ?
                                CheckBoxState.CheckedHot
                                :
                                CheckState == CheckState.Unchecked ?
                                    CheckBoxState.UncheckedHot
                                    :
                                    CheckBoxState.MixedHot
                        :
                        CheckState == CheckState.Checked ?
                            CheckBoxState.CheckedNormal
                            :
                            CheckState == CheckState.Unchecked ?
                                CheckBoxState.UncheckedNormal
                                :
                                CheckBoxState.MixedNormal
                    :
                    CheckState == CheckState.Checked ?
                        CheckBoxState.CheckedDisabled
                        :
                        CheckState == CheckState.Unchecked ?
                            CheckBoxState.UncheckedDisabled
                            :
                            CheckBoxState.MixedDisabled);

            // Смещаем текст в область, не относящуюся к кнопке
            int ofs = 14;
            // The text area is the client rectangle with 14 px removed on the left; for a 100×20
            // client area it starts at x 14 and is 86×20.
            Rectangle rect = new(
                new(
                    ClientRectangle.Location.X + ofs, ClientRectangle.Location.Y),
                new(
                    ClientRectangle.Width - ofs,
                    ClientRectangle.Height));

            // Теперь, когда имеется область рисования текста, можно им управлять
            TextLayoutFlags textAlign =
                TextAlign switch
                {
                    ContentAlignment.TopLeft or ContentAlignment.MiddleLeft or ContentAlignment.BottomLeft => TextLayoutFlags.Left,
                    ContentAlignment.TopRight or ContentAlignment.MiddleRight or ContentAlignment.BottomRight => TextLayoutFlags.Right,
                    _ => TextLayoutFlags.Center
                };
            // The two switches are combined, so MiddleRight gives Right|Middle, TopCenter gives
            // Center|Top, and any centre value gives Center|Middle.
            TextLayoutFlags textAlignVertical =
                TextAlign switch
                {
                    ContentAlignment.TopLeft or ContentAlignment.TopCenter or ContentAlignment.TopRight => TextLayoutFlags.Top,
                    ContentAlignment.BottomLeft or ContentAlignment.BottomCenter or ContentAlignment.BottomRight => TextLayoutFlags.Bottom,
                    _ => TextLayoutFlags.Middle
                };
            // The flags always include HidePrefix, plus WordBreak or SingleLine according to
            // WordWrap.
            GraphicsHelpers2.DrawCaptionText(
                e.Graphics,
                Text,
                Font,
                rect,
                ForeColor,
                textAlign | textAlignVertical | (WordWrap ? TextLayoutFlags.WordBreak : TextLayoutFlags.SingleLine) | TextLayoutFlags.HidePrefix,
                false,
                UseCompatibleText,
                10);
        }
        else
        {
            // Used when owner drawing is off or FeatureGate.IsAvailable is false.
            base.OnPaint(e);
        }
    }

    /// <summary>
    /// Переопределённый метод, имеющий отношение к состоянию мыши на кнопокй в отношении самой кнопки
    /// </summary>
    protected override void OnMouseDown(
        MouseEventArgs e)
    {
        // Only the left button sets the pressed look; Refresh repaints synchronously, so the
        // pressed glyph appears before the handler returns.
        base.OnMouseDown(e);
        if (e.Button ==
            MouseButtons.Left)
        {
            isPressed =
                true;
            Refresh();
        }
    }

    /// <summary>
    /// Переопределённый метод, имеющий отношение к состоянию мыши на кнопокй в отношении самой кнопки
    /// </summary>
    protected override void OnMouseUp(
        MouseEventArgs e)
    {
        base.OnMouseUp(e);
        // Cleared on the release of any button, then repainted at once to show the hot or normal
        // glyph.
        isPressed =
            false;
        Refresh();
    }

    public OwnerDrawnCheckBox()
        : base()
    {
        // All three options start enabled, in line with their DefaultValue attributes.
        ownerDrawn = wordWrap = useCompatibleText = true;
    }
}
