using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

#pragma warning disable
using System.Text.Json.Serialization;

/// <summary>
/// Скин, Stylish, v.13, comboBox
/// </summary>
public class PopupComboBox
    : UserControlBase
{
    ToolStripDropDown dropDownHost;
    Control hostedControl;
    bool closedUnderCursor;
    Size savedContainerSize;
    ToolStripControlHost controlHost;
    PopupState dropDownState;
    string text;
    Size dropDownSize;
    LeftRightAlignment dropDownAlignment;
    bool dropDownAutoSize;
    Rectangle textBounds;
    bool isPressed;
    bool isDroppedDown;
    Container components;

    /// <summary>
    /// Конструктор
    /// </summary>
    public PopupComboBox()
        : base()
    {
        dropDownSize = new(121, 21);
        dropDownAutoSize = true;
        DropDownHost =
            new()
            {
                Margin = Padding.Empty,
                Padding = Padding.Empty
            };

        InitializeComponent();

        savedContainerSize = ContainerSize;
        BackColor =
            Color.White;
        Text = Name;
    }

    /// <summary>
    /// Свойство для доступа к выпадающему списку
    /// </summary>
    [JsonPropertyName("")]
    public ToolStripDropDown DropDownHost
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        get => dropDownHost;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            if (dropDownHost is not null)
                dropDownHost.Closed -= OnDropDownClosed;
            dropDownHost = value;
            if (dropDownHost is not null)
                dropDownHost.Closed += OnDropDownClosed;
        }
    }

    /// <summary>
    /// Состояние диалога
    /// </summary>
    protected PopupState DropDownState
    {
        get => dropDownState;
        private set => dropDownState = value;
    }

    public override string Text
    {
        get
        {
            return
                text;
        }
        set
        {
            text = value;
            Invalidate();
        }
    }

    /// <summary>
    /// Метод помещает элемент управления в скин-комбобокс
    /// </summary>
    /// <exception cref="Exception"></exception>
    public void AttachControl(
        Control control)
    {
        if (hostedControl is not null)
            throw new Exception(Decoder2.Decode(""));
        dropDownAutoSize =
            false;
        DropDownState =
            PopupState.None;
        ContainerSize =
            dropDownSize;
        textBounds =
            new(
                2,
                2,
                dropDownSize.Width - 21,
                dropDownSize.Height - 4);

        // Контрол может быть уже добавлен, нужно это учитывать
        if (Controls.Contains(control))
            Controls.Remove(control);

        hostedControl =
            control;

        controlHost =
            new(
                hostedControl)
            {
                Margin =
                    Padding.Empty,
                Padding =
                    Padding.Empty
            };

        DropDownHost.Items.Add(
            controlHost);
    }

    /// <summary>
    /// Свойство получения/установки размеров кнопки
    /// </summary>
    [JsonPropertyName("")]
    public Size DropDownSize
    {
        get => dropDownSize;
        set
        {
            dropDownSize =
                value;
            Invalidate();
        }
    }

    /// <summary>
    /// Свойство получения/установки привязки списка
    /// </summary>
    [JsonPropertyName("")]
    public LeftRightAlignment DropDownAlignment
    {
        get => dropDownAlignment;
        set => dropDownAlignment = value;
    }

    /// <summary>
    /// Режим автоматического размера
    /// </summary>
    [DefaultValue(false)]
    protected bool DropDownAutoSize
    {
        get => dropDownAutoSize;
        set
        {
            if (dropDownAutoSize == value)
                return;

            dropDownAutoSize = value;

            if (dropDownAutoSize)
                ContainerSize = savedContainerSize;
            else
            {
                savedContainerSize = ContainerSize;
                ContainerSize = dropDownSize;
            }
        }
    }

    /// <summary>
    /// Рабочая область обёртки скина
    /// </summary>
    public Rectangle TextBounds => textBounds;

    /// <summary>
    /// Переопределяет базовый метод OnResize, необходимый для скина программы
    /// </summary>
    protected override void OnResize(
        EventArgs e)
    {
        base.OnResize(e);
        if (dropDownAutoSize)
            // В этом случае чтобы избежать потери размеров перед окончательной установкой свойства
            // маловероятно, но множественный вызов этого события может привести к потери установленных размеров,
            // именно поэтому необходимо сохранить размеры, чтобы в последствии их восстановить.
            savedContainerSize = ContainerSize;
        dropDownSize.Width = Width;
        if (!dropDownAutoSize)
        {
            dropDownSize.Height = Height;

            // Модификация прямоугольника, задающего область для составных элементов кнопки
            textBounds =
                new(
                    2,
                    2,
                    dropDownSize.Width - 21,
                    dropDownSize.Height - 4);
        }
    }

    /// <summary>
    /// Переопределяет базовый метод OnMouseDown, необходимый для скина программы
    /// </summary>
    protected override void OnMouseDown(
        MouseEventArgs e)
    {
        base.OnMouseDown(e);
        isPressed =
            true;
        ToggleDropDown();
    }

    /// <summary>
    /// Закрепление/раскрепление диалога
    /// </summary>
    void ToggleDropDown()
    {
        if (!isDroppedDown)
            ShowDropDown();
        else
            HideDropDown();
    }

    /// <summary>
    /// Переопределяет базовый метод OnMouseUp, необходимый для скина программы
    /// </summary>
    protected override void OnMouseUp(
        MouseEventArgs e)
    {
        base.OnMouseUp(e);
        isPressed =
            false;
        Invalidate();
    }

    /// <summary>
    /// Переопределяет базовый метод OnMouseEnter, необходимый для скина программы
    /// </summary>
    protected override void OnMouseEnter(
        EventArgs e)
    {
        base.OnMouseEnter(e);
        Invalidate();
    }

    /// <summary>
    /// Переопределяет базовый метод OnMouseLeave, необходимый для скина программы
    /// </summary>
    protected override void OnMouseLeave(
        EventArgs e)
    {
        base.OnMouseLeave(e);
        Invalidate();
    }

    /// <summary>
    /// Событие, срабатывающее перед показом списка
    /// </summary>
    public event EventHandler<EventArgs> DropDownOpened;

    public void ShowDropDown()
    {
        isDroppedDown =
            true;
        DropDownOpened?.Invoke(
            this,
            EventArgs.Empty);
        DropDownState =
            PopupState.DropDown;
        DropDownHost.Show(
            GetDropDownLocation());
        DropDownState =
            PopupState.DroppedDown;
        Invalidate();
    }

    /// <summary>
    /// Скрытие выпадающего списка
    /// </summary>
    public void HideDropDown()
    {
        DropDownState =
            PopupState.Closing;
        DropDownHost.Close(
            ToolStripDropDownCloseReason.CloseCalled);
        isDroppedDown =
            false;
    }

    /// <summary>
    /// Обработчик системного события, срабатывающего при закрытии выпадающего списка
    /// </summary>
    void OnDropDownClosed(
        object sender,
        ToolStripDropDownClosedEventArgs e)
    {
        closedUnderCursor =
            RectangleToScreen(
                ClientRectangle).Contains(
                    Cursor.Position);
        // A click on this box closes the list before its own mouse-down arrives, which must then close and not reopen it
        isDroppedDown =
            closedUnderCursor && e.CloseReason == ToolStripDropDownCloseReason.AppClicked;
        DropDownState =
            PopupState.None;
        Invalidate();
    }

    protected virtual Point GetDropDownLocation()
    {
        if (DropDownAlignment == LeftRightAlignment.Right)
        {
            return
                Parent?.PointToScreen(
                    new(
                        Bounds.Right - hostedControl.Width,
                        Bounds.Bottom)) ??
                    Point.Empty;
        }
        else
        {
            return
                Parent?.PointToScreen(
                    new(
                        Bounds.X,
                        Bounds.Bottom)) ??
                    Point.Empty;
        }
    }

    /// <summary>
    /// Перерисовка фона, текста и кнопки комбобокса
    /// </summary>
    protected override void OnPaint(
        PaintEventArgs e)
    {
        base.OnPaint(e);

        var state = GetComboBoxState();

        if (ComboBoxRenderer.IsSupported)
        {
            ComboBoxRenderer.DrawTextBox(
                e.Graphics,
                new(
                    new(),
                    dropDownSize),
                Enabled ? state : ComboBoxState.Normal);
            ComboBoxRenderer.DrawDropDownButton(
                e.Graphics,
                new(
                    dropDownSize.Width - 19,
                    0,
                    19,
                    dropDownSize.Height - 4 + 4),
                state);
        }
        else
        {
            ControlPaint.DrawBorder3D(
                e.Graphics,
                new(
                    new(),
                    dropDownSize));

            var buttonState = ButtonState.Normal;

            switch (state)
            {
                case ComboBoxState.Disabled:
                    buttonState = ButtonState.Inactive;
                    break;
                case ComboBoxState.Hot:
                    buttonState = ButtonState.Normal;
                    break;
                case ComboBoxState.Pressed:
                    buttonState = ButtonState.Pushed;
                    break;
            }
            ControlPaint.DrawComboButton(
                e.Graphics,
                new(
                    dropDownSize.Width - 19,
                    0,
                    19,
                    dropDownSize.Height - 4 + 4),
                buttonState);
        }

        using Brush brush = new SolidBrush(BackColor);
        e.Graphics.FillRectangle(
            brush,
            TextBounds);

        TextRenderer.DrawText(
            e.Graphics,
            text,
            Font,
            new Rectangle(
                TextBounds.X,
                TextBounds.Y + 1,
                TextBounds.Width,
                TextBounds.Height - 1),
            Enabled ? ForeColor : SystemColors.GrayText,
            TextFormatFlags.WordEllipsis);
    }

    /// <summary>
    /// Определение вида кнопки
    /// </summary>
    ComboBoxState GetComboBoxState()
    {
        if (Enabled &&
            (Parent is null ||
                Parent.Enabled))
        {
            if (isPressed)
                return ComboBoxState.Pressed;
            if (Parent?.RectangleToScreen(
                        Bounds).Contains(
                            MousePosition) ??
                    false)
                return ComboBoxState.Hot;
            return ComboBoxState.Normal;
        }
        return ComboBoxState.Disabled;
    }

    /// <summary>
    /// Переопределяет базовый метод OnKeyDown, необходимый для скина программы
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        if (e.KeyCode == Keys.Space)
            ToggleDropDown();
    }

    /// <summary>
    /// Переопределяет базовый метод Dispose, необходимый для скина программы
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing &&
            components is not null)
        {
            components.Dispose();
        }
        if (disposing)
            DropDownHost?.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Необходим был из-за перехода на .net 5.0, 6.0, 7.0, 8.0, где требуется сразу установка свойств без особого указания в дизайнере
    /// </summary>
    void InitializeComponent()
    {
        components = new();
        AutoScaleMode = AutoScaleMode.Font;
    }
}
