/*
 * A rotation editor control that keeps a two-axis pad, a single-axis slider, three numeric boxes
 * and a rotation-order combo box showing the same Euler rotation, plus an optional scalar slider
 * and box. Each user-input handler returns early while ReentrancyGuard reports the control busy,
 * opens an UpdateScope with BeginUpdate, copies the edited value into the other inputs, and then
 * calls NotifyChanged, which repaints lbblack and raises RotationChanged. Changing the order reads
 * the current direction under the previous order (lastOrder), then rebuilds the labels, tooltips,
 * the pad and slider axis assignment, and the box ranges. StoredColor is a second value shown on
 * lbpreview: clicking lbblack stores the current rotation and clicking lbpreview restores it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Numerics;
using System.Text.Json.Serialization;
using System.Windows.Forms;


public class RotationEditor : UserControlBase, IValueEditor<RotationColor>, IValueHolder<RotationColor>, IValueSource<RotationColor> {

   /// <summary>
   /// True when the pad's horizontal axis compares greater than its vertical axis; while set, the
   /// pad position is swapped before it reaches the slider gradient.
   /// </summary>
   private bool flipAxes;
   /// <summary>
   /// The order that Direction was last laid out under; UpdateLayoutForOrder converts from it and
   /// only then replaces it with the new order.
   /// </summary>
   private RotationOrder lastOrder;
   /// <summary>
   /// The axis triple that AxisOrderHelper.GetAxes gives for the current order; it decides which
   /// axes go to the pad and which to the slider.
   /// </summary>
   private (RotationAxis, RotationAxis, RotationAxis) axes;
   /// <summary>
   /// Indexed by casting an Axis to int, so the Axis values used as indices must be 0, 1 or 2, or
   /// the lookup throws.
   /// </summary>
   private NumericUpDown[] axisBoxes;
   private RadioButton[] axisButtons;
   private bool hasScalar;
   private bool created;
   private bool flipVisible;
   /// <summary>
   /// Backing value for StoredColor; only change it through the property so that lbpreview is
   /// repainted.
   /// </summary>
   private RotationColor storedColor;
   private IContainer? components = null;

   private RotationOrderComboBox orderComboBox;
   private AxisPad axisPad;
   private AxisSlider axisSlider;
   private NumericUpDown colorUpDown1;
   private NumericUpDown colorUpDown2;
   private NumericUpDown colorUpDown3;
   private ScalarSlider scalarSlider;
   private NumericUpDown colorUpDown4;
   private Panel mainPanel;
   private CheckBox flipCheckBox;
   private Label lblScalar;
   private Panel previewPanel;
   private Label lbpreview;
   private Label lbblack;
   private RadioButton rdbZ;
   private RadioButton rdbY;
   private RadioButton rdbX;


   public RotationEditor() {

      created = true;

      InitializeComponent();

      // In the designer the constructor stops here, so axisBoxes and axisButtons stay null and no
      // handlers are attached.
      if (DesignTime.IsActive)
      {
         return;
      }

      // The two arrays share index order, so axisBoxes[i] and axisButtons[i] belong to the same
      // component.
      axisBoxes = new[] { colorUpDown1, colorUpDown2, colorUpDown3 };
      axisButtons = new[] { rdbX, rdbY, rdbZ };

      orderComboBox.IncludeAll = true;
      previewPanel.BackgroundImage = ImageResources.Checkerboard;
      previewPanel.BackgroundImageLayout = ImageLayout.Tile;

      // Seeding with the combo's own order makes the first layout pass convert the direction from
      // and to the same order.
      lastOrder = orderComboBox.Order;

      // This runs before any handler is attached, so the radio and check box changes it makes here
      // trigger none of the editor's handlers.
      UpdateLayoutForOrder();

      orderComboBox.OrderChanged += delegate(object? c, EventArgs e) {
         // Each handler in this control follows the same pattern: skip while busy, then do its
         // work inside a scope that is ended in finally even if the work throws.
         if (ReentrancyGuard.IsBusy(this))
         {
            return;
         }
         UpdateScope o = BeginUpdate(null, UpdateKind.UserInput);
         try
         {
            UpdateLayoutForOrder();
         }
         finally
         {
            o.End();
         }
      };
      rdbX.CheckedChanged += OnRadioButtonCheckedChanged;
      rdbY.CheckedChanged += OnRadioButtonCheckedChanged;
      rdbZ.CheckedChanged += OnRadioButtonCheckedChanged;
      axisPad.ValueChanged += delegate(object? c, EventArgs e) {
         if (ReentrancyGuard.IsBusy(this))
         {
            return;
         }
         UpdateScope o = BeginUpdate(null, UpdateKind.UserInput);
         try
         {
            // The pad reports its own position, so the boxes for its horizontal and vertical axes
            // are updated from X and Y; the slider's box is left as it was.
            axisSlider.UpdateGradient(flipAxes ? VectorOps.Swap(axisPad.Position) : axisPad.Position);
            NumericBoxBinder.SetValue(axisBoxes[(int)axisPad.HorizontalAxis], axisPad.Position.X);
            NumericBoxBinder.SetValue(axisBoxes[(int)axisPad.VerticalAxis], axisPad.Position.Y);
            NotifyChanged();
         }
         finally
         {
            o.End();
         }
      };

      axisSlider.ValueChanged += delegate(object? sender, EventArgs e) {
         if (ReentrancyGuard.IsBusy(this))
         {
            return;
         }
         UpdateScope c = BeginUpdate(null, UpdateKind.UserInput);
         try
         {
            // The pad receives the slider value as well, presumably so that its drawing matches
            // the third component.
            axisPad.SliderValue = axisSlider.Value;
            NumericBoxBinder.SetValue(axisBoxes[(int)axisSlider.Axis], axisSlider.Value);
            NotifyChanged();
         }
         finally
         {
            c.End();
         }
      };
      scalarSlider.ValueChanged += delegate(object? c, EventArgs e) {
         // While HasScalar is false, scalar edits are ignored and CurrentColor uses 1.
         if (ReentrancyGuard.IsBusy(this) || !HasScalar)
         {
            return;
         }
         UpdateScope o = BeginUpdate(null, UpdateKind.UserInput);
         try
         {
            NumericBoxBinder.SetValue(colorUpDown4, scalarSlider.Value);
            NotifyChanged();
         }
         finally
         {
            o.End();
         }
      };

      colorUpDown1.ValueChanged += ColorUpDown_ValueChanged;
      colorUpDown2.ValueChanged += ColorUpDown_ValueChanged;
      colorUpDown3.ValueChanged += ColorUpDown_ValueChanged;

      colorUpDown4.ValueChanged += delegate(object? c, EventArgs e) {
         if (ReentrancyGuard.IsBusy(this) || !HasScalar)
         {
            return;
         }
         UpdateScope o = BeginUpdate(null, UpdateKind.UserInput);
         try
         {
            scalarSlider.Value = (float)NumericBoxBinder.GetValue(colorUpDown4);
            NotifyChanged();
         }
         finally
         {
            o.End();
         }
      };

      flipCheckBox.CheckedChanged += delegate(object? c, EventArgs e) {
         if (ReentrancyGuard.IsBusy(this))
         {
            return;
         }
         UpdateScope o = BeginUpdate(null, UpdateKind.UserInput);
         try
         {
            // Swaps the pad axes and the point together, so the same components stay selected. For
            // example, a pad with horizontal X and vertical Y at (0.2, 0.7) becomes horizontal Y
            // and vertical X at (0.7, 0.2).
            flipAxes = flipCheckBox.Checked;
            axisPad.SetAxes(axisPad.VerticalAxis, axisPad.HorizontalAxis, false);
            axisPad.Position = VectorOps.Swap(axisPad.Position);
         }
         finally
         {
            o.End();
         }
      };


      lbblack.Font = new Font(Localizer.Get(""), 11f, FontStyle.Underline, GraphicsUnit.Point);
      lbblack.Cursor = Cursors.Hand;

      // Stores the current rotation with a scalar of 1 whatever the scalar slider shows; the
      // StoredColor setter repaints lbpreview.
      lbblack.Click += (p, c) => {
         StoredColor = new RotationColor(Rotation, 1f);
      };

      //bubble info
      ControlTextBinder.SetToolTip(lbblack, Localizer.Get(""), null);

      lbpreview.Font = new Font(Localizer.Get(""), 11f, FontStyle.Underline, GraphicsUnit.Point);
      lbpreview.Cursor = Cursors.Hand;
      // Restores only the stored rotation, not its scalar, and calls NotifyChanged itself because
      // the Rotation setter does not raise RotationChanged.
      lbpreview.Click += (P_1, P_2) => {
         Rotation = StoredColor.Rotation;
         NotifyChanged();
      };

      //bubble info
      ControlTextBinder.SetToolTip(lbpreview, Localizer.Get(""), null);

   }

   /// <summary>
   /// Does the same as the lbblack click lambda in the constructor.
   /// </summary>
   private void CircleColorRangeLabel_Click(object? p, EventArgs? c)
   {
      StoredColor = new RotationColor(Rotation, 1f);
   }

   /// <summary>
   /// Does the same as the lbpreview click lambda in the constructor.
   /// </summary>
   private void CircleColorRangeLabel_Click1(object? P_1, EventArgs? P_2)
   {
      Rotation = StoredColor.Rotation;
      NotifyChanged();
   }

   [DefaultValue(RotationOrder.XYZ)]
   [JsonPropertyName("")]
   public RotationOrder Order { get => orderComboBox.Order; set => orderComboBox.Order = value; }


   [DefaultValue(false)]
   [JsonPropertyName("")]
   public bool HasScalar
   {
      get => hasScalar;
      // Makes room for scalarSlider by narrowing mainPanel by 54 pixels: with the designer width
      // of 563 that gives 509. With the scalar shown, the flip check box sits at y 176; without
      // it, the check box moves up to the row that colorUpDown4 leaves empty.
      set
      {
         hasScalar = value;
         colorUpDown4.Visible = lblScalar.Visible = scalarSlider.Visible = value;
         mainPanel.Width = Width - (value ? 54 : 0);
         flipCheckBox.Location = value ? new(flipCheckBox.Location.X, 176) : new(flipCheckBox.Location.X, colorUpDown4.Location.Y);
      }
   }

   [DefaultValue(true)]
   public bool FlipVisible
   {
      // Write-only; the value is copied to both the field and the check box's Visible property.
      set
      {
         flipVisible = flipCheckBox.Visible = value;
      }
   }

   [JsonPropertyName("")]
   public bool FlipAxes { get => flipAxes; set => flipAxes = flipCheckBox.Checked = value; }

   [JsonPropertyName("")]
   public RotationColor StoredColor
   {
      get => storedColor;
      set
      {
         storedColor = value;
         // lbpreview shows the stored value, not the value being edited.
         lbpreview.BackColor = RotationColor.ToColor(value);
      }
   }


   /// <summary>
   /// The pad's vector; UpdateLayoutForOrder reads it as the direction to keep across an order
   /// change.
   /// </summary>
   public Vector3 Direction => axisPad.Vector;


   [JsonPropertyName("")]
   public EulerAngles Rotation
   {
      get => axisPad.Rotation;
      // Pushes the rotation into the pad and slider, repaints lbblack and rewrites all three
      // boxes, but never raises RotationChanged.
      set
      {
         UpdateScope c = BeginUpdate(null, UpdateKind.UserInput);
         try
         {
            ApplyRotation(value);
            lbblack.BackColor = RotationColor.ToColor(new RotationColor(value, HasScalar ? scalarSlider.Value : 1f));
            SyncBoxes();
         }
         finally
         {
            c.End();
         }
      }
   }

   /// <summary>
   /// The scalar falls back to 1 while HasScalar is false.
   /// </summary>
   public RotationColor CurrentColor => new(Rotation, HasScalar ? scalarSlider.Value : 1f);




   /// <summary>
   /// The pad derives its position and slider value from the rotation. Only the slider is muted
   /// while its value is copied, so its ValueChanged handler does not write back; the pad is not
   /// muted here.
   /// </summary>
   private void ApplyRotation(EulerAngles c)
   {
      axisPad.Rotation = c;
      axisSlider.NotifyChanges = false;
      axisSlider.Value = axisPad.SliderValue;
      axisSlider.UpdateGradient(flipAxes ? VectorOps.Swap(axisPad.Position) : axisPad.Position);
      axisSlider.NotifyChanges = true;
   }

   /// <summary>
   /// Takes components in box order (X, Y, Z). It picks the slider's component by the slider axis
   /// and the pad point by the pad's axis pair. For example, with the slider on Z and the pad on
   /// (Y, X), the input (0.1, 0.2, 0.3) gives a slider value of 0.3 and a pad point of (0.2, 0.1).
   /// Both controls are muted throughout; an unexpected axis is reported, and the value stays zero.
   /// </summary>
   private void ApplyComponents(Vector3 values)
   {
      float value = default;
      Vector2 position = default;
      axisSlider.NotifyChanges = false;
      axisPad.NotifyChanges = false;
      Axis axis = axisSlider.Axis;
      switch (axis)
      {
         case Axis.X:
            value = values.X;
            break;
         case Axis.Y:
            value = values.Y;
            break;
         case Axis.Z:
            value = values.Z;
            break;
         default:
            FailureHelper.ReportUnexpected(axis);
            break;
      }
      axisSlider.Value = value;

      // Reads the value back from the slider, so the pad gets whatever value the slider actually
      // stored.
      axisPad.SliderValue = axisSlider.Value;


      Axis horizontal = axisPad.HorizontalAxis;
      Axis vertical = axisPad.VerticalAxis;

      switch ((horizontal, vertical))
      {
         case (Axis.X, Axis.Y):
            position = new Vector2(values.X, values.Y);
            break;
         case (Axis.X, Axis.Z):
            position = new Vector2(values.X, values.Z);
            break;
         case (Axis.Y, Axis.X):
            position = new Vector2(values.Y, values.X);
            break;
         case (Axis.Y, Axis.Z):
            position = new Vector2(values.Y, values.Z);
            break;
         case (Axis.Z, Axis.X):
            position = new Vector2(values.Z, values.X);
            break;
         case (Axis.Z, Axis.Y):
            position = new Vector2(values.Z, values.Y);
            break;
         default:
            FailureHelper.ReportUnexpected((horizontal, vertical));
            break;
      }

      axisPad.Position = position;

      axisSlider.UpdateGradient(flipAxes ? VectorOps.Swap(axisPad.Position) : axisPad.Position);
      axisSlider.NotifyChanges = true;
      axisPad.NotifyChanges = true;
   }



   public event EventHandler<EventArgs>? RotationChanged;


   private void UpdateLayoutForOrder()
   {
      RotationOrder order = orderComboBox.Order;
      RotationFormatter formatter = RotationConverter.GetFormatter(order);
      axes = AxisOrderHelper.GetAxes(order);
      // Computed before the pad's order changes, because Direction is only meaningful under
      // lastOrder.
      EulerAngles rotation = RotationConverter.FromVector(lastOrder, Direction);

      UpdateScope scope = BeginUpdate(null, UpdateKind.UserInput);
      try
      {
         axisPad.Order = axisSlider.Order = orderComboBox.Order;

         rdbX.Text = string.Concat(formatter.First.Label, ":");
         rdbY.Text = string.Concat(formatter.Second.Label, ":");
         rdbZ.Text = string.Concat(formatter.Third.Label, ":");


         // Tooltip text is the title, a line break, the description, a localized separator and the
         // measure.
         string em = $"{formatter.First.Descriptor.Title}\r\n{formatter.First.Descriptor.Description}{Localizer.Get("")}{formatter.First.Measure}";
         ControlTextBinder.SetToolTip(rdbX, em, null);
         string ept = $"{formatter.Second.Descriptor.Title}\r\n{formatter.Second.Descriptor.Description}{Localizer.Get("")}{formatter.Second.Measure}";
         ControlTextBinder.SetToolTip(rdbY, ept, null);
         string evr = $"{formatter.Third.Descriptor.Title}\r\n{formatter.Third.Descriptor.Description}{Localizer.Get("")}{formatter.Third.Measure}";
         ControlTextBinder.SetToolTip(rdbZ, evr, null);

         RotationAxis first, second, third;
         // The slider takes axes.Item1 when that axis is Primary, or when the order is ZYX and
         // Item1 is Horizontal; the pad then takes Item2 and Item3. Otherwise, whichever of Item2
         // or Item3 is Primary goes to the slider. If neither is Primary, third becomes None.
         if (AxisOrderHelper.GetRole(axes.Item1) != AxisRole.Primary
             && (order != RotationOrder.ZYX || AxisOrderHelper.GetRole(axes.Item1) != AxisRole.Horizontal))
         {
            (first, second, third) = AxisOrderHelper.GetRole(axes.Item2) == AxisRole.Primary
               ? (axes.Item1, axes.Item3, axes.Item2)
               : AxisOrderHelper.GetRole(axes.Item3) == AxisRole.Primary
                  ? (axes.Item1, axes.Item2, axes.Item3)
                  : (axes.Item1, axes.Item2, RotationAxis.None);
         }
         else
         {
            (first, second, third) = (axes.Item2, axes.Item3, axes.Item1);
         }

         RotationAxis horizontal, vertical, sliderAxis;
         // With no primary axis, the axes are used in declared order: the first two go to the pad
         // and the last to the slider.
         if (third == RotationAxis.None)
         {
            horizontal = axes.Item1;
            vertical = axes.Item2;
            sliderAxis = axes.Item3;
         }
         else
         {
            // The pad's horizontal axis is first when first has the Horizontal role; otherwise it
            // is second.
            bool firstIsHorizontal = AxisOrderHelper.GetRole(first) == AxisRole.Horizontal;
            horizontal = firstIsHorizontal ? first : second;
            vertical = firstIsHorizontal ? second : first;
            sliderAxis = third;
         }

         Axis padX = AxisOrderHelper.ToAxis(horizontal, order);
         Axis padY = AxisOrderHelper.ToAxis(vertical, order);
         Axis slider = AxisOrderHelper.ToAxis(sliderAxis, order);

         // Checking one radio button in mainPanel clears the others, so the checked button always
         // names the slider axis.
         axisButtons[(int)slider].Checked = true;
         axisSlider.NotifyChanges = false;
         axisPad.SetAxes(padX, padY, false);

         // The flip state follows the axis pair itself, for example a horizontal Z over a vertical
         // X sets it.
         flipCheckBox.Checked = flipAxes = axisPad.HorizontalAxis > axisPad.VerticalAxis;

         axisSlider.Axis = slider;

         // Reapplies the direction saved earlier under the new axis assignment, so the orientation
         // survives the order change.
         ApplyRotation(rotation);

         Vector3 components = default;
         RotationConverter.ToComponents(rotation, order, out components.X, out components.Y, out components.Z);
         ConfigureBoxes(components);
         // Updated last, so the next order change converts from this order.
         lastOrder = order;
      }
      finally
      {
         scope.End();
      }
   }

   /// <summary>
   /// Sets each box's range from its measure, then sets its value. The saturating conversion keeps
   /// oversized floats from throwing, and the clamp is needed because NumericUpDown throws when
   /// Value falls outside Minimum and Maximum.
   /// </summary>
   private void ConfigureBoxes(Vector3 c)
   {
      RotationFormatter formatter = RotationConverter.GetFormatter(Order);
      (AxisReading First, AxisReading Second, AxisReading Third) readings = (formatter.First, formatter.Second, formatter.Third);

      NumericUpDown u0 = axisBoxes[0],
                  u1 = axisBoxes[1],
                  u2 = axisBoxes[2];

      NumericBoxBinder.ApplyRange(u0, readings.First.Measure);
      NumericBoxBinder.ApplyRange(u1, readings.Second.Measure);
      NumericBoxBinder.ApplyRange(u2, readings.Third.Measure);

      u0.Hexadecimal = u1.Hexadecimal = u2.Hexadecimal = false;

      ApplyDecimalPlaces(readings);

      u0.Value = RangeClamp.Clamp(decimal.CreateSaturating(ValueMath.Scale(c.X, readings.First.Measure)), u0.Minimum, u0.Maximum);
      u1.Value = RangeClamp.Clamp(decimal.CreateSaturating(ValueMath.Scale(c.Y, readings.Second.Measure)), u1.Minimum, u1.Maximum);
      u2.Value = RangeClamp.Clamp(decimal.CreateSaturating(ValueMath.Scale(c.Z, readings.Third.Measure)), u2.Minimum, u2.Maximum);
   }

   /// <summary>
   /// Matches each box's step to its precision: 0 decimals give a step of 1, 1 decimal gives 0.1,
   /// and 2 or more give 0.01.
   /// </summary>
   private void ApplyDecimalPlaces((AxisReading First, AxisReading Second, AxisReading Third) c)
   {
      NumericUpDown u0 = axisBoxes[0],
                  u1 = axisBoxes[1],
                  u2 = axisBoxes[2];

      int y = u0.DecimalPlaces = c.First.DecimalPlaces;
      int k = u1.DecimalPlaces = c.Second.DecimalPlaces;
      int l = u2.DecimalPlaces = c.Third.DecimalPlaces;

      u0.Increment = y switch
      {
         0 => decimal.One,
         1 => 0.1m,
         _ => 0.01m
      };
      u1.Increment = k switch
      {
         0 => decimal.One,
         1 => 0.1m,
         _ => 0.01m
      };
      u2.Increment = l switch
      {
         0 => decimal.One,
         1 => 0.1m,
         _ => 0.01m
      };
   }



   /// <summary>
   /// Does the same as the orderComboBox.OrderChanged lambda.
   /// </summary>
   private void Cb_SelectedIndexChanged(object? c, EventArgs e)
   {
      if (ReentrancyGuard.IsBusy(this))
      {
         return;
      }
      UpdateScope o = BeginUpdate(null, UpdateKind.UserInput);
      try
      {
         UpdateLayoutForOrder();
      }
      finally
      {
         o.End();
      }
   }

   /// <summary>
   /// Maps the sending button to its axis; any other sender leaves the axes unchanged.
   /// </summary>
   private void OnRadioButtonCheckedChanged(object? c, EventArgs e)
   {
      if (ReentrancyGuard.IsBusy(this))
      {
         return;
      }
      UpdateScope o = BeginUpdate(null, UpdateKind.UserInput);
      try
      {
         Axis? ay = null;
         if (c == rdbX)
         {
            ay = Axis.X;
         }
         else if (c == rdbY)
         {
            ay = Axis.Y;
         }
         else if (c == rdbZ)
         {
            ay = Axis.Z;
         }
         if (ay != null)
         {
            SwapSliderAxis(ay.Value);
         }
      }
      finally
      {
         o.End();
      }
   }


   /// <summary>
   /// Does the same as the flipCheckBox.CheckedChanged lambda.
   /// </summary>
   private void Cb_GrayCheckBox_CheckedChanged(object? c, EventArgs e)
   {
      if (ReentrancyGuard.IsBusy(this))
      {
         return;
      }
      UpdateScope o = BeginUpdate(null, UpdateKind.UserInput);
      try
      {
         flipAxes = flipCheckBox.Checked;
         axisPad.SetAxes(axisPad.VerticalAxis, axisPad.HorizontalAxis, false);
         axisPad.Position = VectorOps.Swap(axisPad.Position);
      }
      finally
      {
         o.End();
      }
   }

   /// <summary>
   /// The chosen axis leaves the pad and moves to the slider, taking its pad coordinate with it;
   /// the old slider axis takes the freed pad slot with the old slider value. For example, with the
   /// slider on Z at 0.3 and the pad on (X, Y) at (0.1, 0.2), choosing Y gives a slider on Y at 0.2
   /// and a pad on (X, Z) at (0.1, 0.3). An axis that is not the pad's horizontal one is treated as
   /// its vertical one.
   /// </summary>
   private void SwapSliderAxis(Axis p)
   {
      if (axisSlider.Axis == p)
      {
         return;
      }
      Axis previous = axisSlider.Axis;
      float num = axisSlider.Value;
      bool flag = axisPad.HorizontalAxis == p;


      float t = flag
      ? axisPad.Position.X
      : axisPad.Position.Y;

      axisSlider.NotifyChanges = false;
      axisPad.NotifyChanges = false;

      axisSlider.Axis = p;
      axisSlider.Value = t;

      if (flag)
      {
         axisPad.SetAxes(previous, null, false);
         axisPad.Position = new Vector2(num, axisPad.Position.Y);
      }
      else
      {
         axisPad.SetAxes(null, previous, false);
         axisPad.Position = new Vector2(axisPad.Position.X, num);
      }

      axisPad.SliderValue = t;

      // Recomputed because the swap can change which pad axis compares greater.
      flipCheckBox.Checked = flipAxes = (axisPad.HorizontalAxis > axisPad.VerticalAxis);
      axisSlider.UpdateGradient(flipAxes ? VectorOps.Swap(axisPad.Position) : axisPad.Position);
      axisSlider.NotifyChanges = true;
      axisPad.NotifyChanges = true;
   }

   private void ColorUpDown_ValueChanged(object? sender, EventArgs e)
   {
      if (ReentrancyGuard.IsBusy(this))
      {
         return;
      }
      UpdateScope c = BeginUpdate(null, UpdateKind.UserInput);
      try
      {
         // Any one box change rebuilds the whole state from all three boxes.
         ApplyComponents(new Vector3((float)NumericBoxBinder.GetValue(axisBoxes[0]), (float)NumericBoxBinder.GetValue(axisBoxes[1]), (float)NumericBoxBinder.GetValue(axisBoxes[2])));
         NotifyChanged();
      }
      finally
      {
         c.End();
      }
   }

   /// <summary>
   /// Does the same as the colorUpDown4.ValueChanged lambda.
   /// </summary>
   private void colorUpDown4_ValueChanged(object? c, EventArgs e)
   {
      if (ReentrancyGuard.IsBusy(this) || !HasScalar)
      {
         return;
      }
      UpdateScope o = BeginUpdate(null, UpdateKind.UserInput);
      try
      {
         scalarSlider.Value = (float)NumericBoxBinder.GetValue(colorUpDown4);
         NotifyChanged();
      }
      finally
      {
         o.End();
      }
   }


   /// <summary>
   /// Does the same as the axisSlider.ValueChanged lambda.
   /// </summary>
   private void OnColor(object? sender, EventArgs e)
   {
      if (ReentrancyGuard.IsBusy(this))
      {
         return;
      }
      UpdateScope c = BeginUpdate(null, UpdateKind.UserInput);
      try
      {
         axisPad.SliderValue = axisSlider.Value;
         NumericBoxBinder.SetValue(axisBoxes[(int)axisSlider.Axis], axisSlider.Value);
         NotifyChanged();
      }
      finally
      {
         c.End();
      }
   }

   /// <summary>
   /// Does the same as the axisPad.ValueChanged lambda.
   /// </summary>
   private void OnColorChanged(object? c, EventArgs e)
   {
      if (ReentrancyGuard.IsBusy(this))
      {
         return;
      }
      UpdateScope o = BeginUpdate(null, UpdateKind.UserInput);
      try
      {
         axisSlider.UpdateGradient(flipAxes ? VectorOps.Swap(axisPad.Position) : axisPad.Position);
         NumericBoxBinder.SetValue(axisBoxes[(int)axisPad.HorizontalAxis], axisPad.Position.X);
         NumericBoxBinder.SetValue(axisBoxes[(int)axisPad.VerticalAxis], axisPad.Position.Y);
         NotifyChanged();
      }
      finally
      {
         o.End();
      }
   }

   /// <summary>
   /// Does the same as the scalarSlider.ValueChanged lambda.
   /// </summary>
   private void ScalarSlider_ValueChanged(object? c, EventArgs e)
   {
      if (ReentrancyGuard.IsBusy(this) || !HasScalar)
      {
         return;
      }
      UpdateScope o = BeginUpdate(null, UpdateKind.UserInput);
      try
      {
         NumericBoxBinder.SetValue(colorUpDown4, scalarSlider.Value);
         NotifyChanged();
      }
      finally
      {
         o.End();
      }
   }

   /// <summary>
   /// The slider axis and the two pad axes are distinct after layout, so these three writes cover
   /// every box.
   /// </summary>
   private void SyncBoxes()
   {
      NumericBoxBinder.SetValue(axisBoxes[(int)axisSlider.Axis], axisSlider.Value);
      NumericBoxBinder.SetValue(axisBoxes[(int)axisPad.HorizontalAxis], axisPad.Position.X);
      NumericBoxBinder.SetValue(axisBoxes[(int)axisPad.VerticalAxis], axisPad.Position.Y);
   }

   private void NotifyChanged()
   {
      // Repaints lbblack before raising the event, so handlers see the preview already updated.
      lbblack.BackColor = RotationColor.ToColor(CurrentColor);
      RotationChanged?.Invoke(this, EventArgs.Empty);
   }

   protected override void Dispose(bool disposing)
   {
      if (disposing && components != null)
      {
         components.Dispose();
      }

      base.Dispose(disposing);
   }




   #region Windows Form Designer generated code
   /// <summary>
   /// Designer layout. The constructor depends on every field here being created before it builds
   /// the arrays and attaches handlers, and lbblack stays red until the first NotifyChanged or
   /// Rotation assignment.
   /// </summary>
   private void InitializeComponent()
   {
      this.orderComboBox = new RotationOrderComboBox();
      this.axisPad = new AxisPad();
      this.axisSlider = new AxisSlider();
      this.colorUpDown2 = new NumericUpDown();
      this.colorUpDown1 = new NumericUpDown();
      this.colorUpDown3 = new NumericUpDown();
      this.scalarSlider = new ScalarSlider();
      this.colorUpDown4 = new NumericUpDown();
      this.mainPanel = new Panel();
      this.flipCheckBox = new CheckBox();
      this.lblScalar = new Label();
      this.previewPanel = new Panel();
      this.lbpreview = new Label();
      this.lbblack = new Label();
      this.rdbZ = new RadioButton();
      this.rdbY = new RadioButton();
      this.rdbX = new RadioButton();
      this.colorUpDown2.BeginInit();
      this.colorUpDown1.BeginInit();
      this.colorUpDown3.BeginInit();
      this.colorUpDown4.BeginInit();
      this.mainPanel.SuspendLayout();
      this.previewPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // orderComboBox
      // 
      this.orderComboBox.AllowFiltering = false;
      this.orderComboBox.AutoSelect = false;
      this.orderComboBox.ShowClearButton = false;
      this.orderComboBox.UseCustomDraw = true;
      this.orderComboBox.ShowToolTips = true;
      this.orderComboBox.Placeholder = Localizer.Get("");
      this.orderComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.orderComboBox.ReadOnlyMode = false;
      this.orderComboBox.DropDownHeight = 150;
      this.orderComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.orderComboBox.Watermark = Localizer.Get("");
      this.orderComboBox.ItemPadding = 0;
      this.orderComboBox.IntegralHeight = false;
      this.orderComboBox.HighlightSelection = false;
      this.orderComboBox.ShowIcons = false;
      this.orderComboBox.ItemHeight = 18;
      this.orderComboBox.ShowDescriptions = false;
      this.orderComboBox.TextMode = ItemTextMode.DisplayName;
      this.orderComboBox.TextAlignment = System.Drawing.StringAlignment.Near;
      this.orderComboBox.LineAlignment = System.Drawing.StringAlignment.Center;
      this.orderComboBox.ItemIndent = 0;
      this.orderComboBox.Location = new System.Drawing.Point(7, 9);
      this.orderComboBox.ShowGroups = false;
      this.orderComboBox.Name = Localizer.Get("orderComboBox");
      this.orderComboBox.ToolTipText = Localizer.Get("");
      this.orderComboBox.ShowToolTipOnHover = false;
      this.orderComboBox.WrapText = false;
      this.orderComboBox.AllowNone = false;
      this.orderComboBox.SortItems = false;
      this.orderComboBox.Size = new System.Drawing.Size(131, 24);
      this.orderComboBox.AllowedOrders = ComboSelectionMask.All;
      this.orderComboBox.TabIndex = 0;
      this.orderComboBox.ShowSeparators = false;
      this.orderComboBox.DropDownAutoWidth = true;
      this.orderComboBox.DataSourceProvider = null;
      this.orderComboBox.Order = RotationOrder.XYZ;
      this.orderComboBox.FilterText = "";
      // 
      // axisPad
      // 
      this.axisPad.NotifyChanges = true;
      this.axisPad.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
      this.axisPad.Step = 0.01f;
      this.axisPad.Location = new System.Drawing.Point(204, 10);
      this.axisPad.MinimumSize = new System.Drawing.Size(48, 48);
      this.axisPad.Name = Localizer.Get("axisPad");
      this.axisPad.ControlSize = new System.Drawing.Size(300, 300);
      this.axisPad.TabIndex = 10;
      this.axisPad.Text = Localizer.Get("");
      // 
      // axisSlider
      // 
      this.axisSlider.NotifyChanges = true;
      this.axisSlider.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
      this.axisSlider.Step = 0.01f;
      this.axisSlider.Location = new System.Drawing.Point(148, 7);
      this.axisSlider.Name = Localizer.Get("axisSlider");
      this.axisSlider.Orientation = SliderOrientation.Vertical;
      this.axisSlider.ControlSize = new System.Drawing.Size(46, 307);
      this.axisSlider.TabIndex = 9;
      this.axisSlider.Text = Localizer.Get("");
      this.axisSlider.Value = 0.5f;
      // 
      // colorUpDown2
      // 
      this.colorUpDown2.Location = new System.Drawing.Point(53, 80);
      this.colorUpDown2.Name = Localizer.Get("colorUpDown2");
      this.colorUpDown2.Size = new System.Drawing.Size(85, 23);
      this.colorUpDown2.TabIndex = 4;
      // 
      // colorUpDown1
      // 
      this.colorUpDown1.Location = new System.Drawing.Point(53, 47);
      this.colorUpDown1.Name = Localizer.Get("colorUpDown1");
      this.colorUpDown1.Size = new System.Drawing.Size(85, 23);
      this.colorUpDown1.TabIndex = 2;
      this.colorUpDown1.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
      // 
      // colorUpDown3
      // 
      this.colorUpDown3.Location = new System.Drawing.Point(53, 113);
      this.colorUpDown3.Name = Localizer.Get("colorUpDown3");
      this.colorUpDown3.Size = new System.Drawing.Size(85, 23);
      this.colorUpDown3.TabIndex = 6;
      // 
      // scalarSlider
      // 
      this.scalarSlider.NotifyChanges = true;
      this.scalarSlider.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
      this.scalarSlider.Step = 0.01f;
      this.scalarSlider.Location = new System.Drawing.Point(510, 7);
      this.scalarSlider.Name = Localizer.Get("scalarSlider");
      this.scalarSlider.Orientation = SliderOrientation.Vertical;
      this.scalarSlider.ControlSize = new System.Drawing.Size(46, 307);
      this.scalarSlider.TabIndex = 11;
      this.scalarSlider.Text = Localizer.Get("");
      this.scalarSlider.Value = 1f;
      // 
      // colorUpDown4
      // 
      this.colorUpDown4.DecimalPlaces = 1;
      this.colorUpDown4.Location = new System.Drawing.Point(53, 146);
      this.colorUpDown4.Name = Localizer.Get("colorUpDown4");
      this.colorUpDown4.Size = new System.Drawing.Size(85, 23);
      this.colorUpDown4.TabIndex = 7;
      // 
      // mainPanel
      // 
      this.mainPanel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
      this.mainPanel.Controls.Add(this.flipCheckBox);
      this.mainPanel.Controls.Add(this.lblScalar);
      this.mainPanel.Controls.Add(this.previewPanel);
      this.mainPanel.Controls.Add(this.colorUpDown3);
      this.mainPanel.Controls.Add(this.rdbZ);
      this.mainPanel.Controls.Add(this.colorUpDown4);
      this.mainPanel.Controls.Add(this.colorUpDown2);
      this.mainPanel.Controls.Add(this.rdbY);
      this.mainPanel.Controls.Add(this.colorUpDown1);
      this.mainPanel.Controls.Add(this.rdbX);
      this.mainPanel.Controls.Add(this.axisPad);
      this.mainPanel.Controls.Add(this.orderComboBox);
      this.mainPanel.Controls.Add(this.axisSlider);
      this.mainPanel.Location = new System.Drawing.Point(0, 0);
      this.mainPanel.Name = Localizer.Get("mainPanel");
      this.mainPanel.Size = new System.Drawing.Size(509, 319);
      this.mainPanel.TabIndex = 12;
      // 
      // flipCheckBox
      // 
      this.flipCheckBox.AutoSize = true;
      this.flipCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.flipCheckBox.Location = new System.Drawing.Point(49, 176);
      this.flipCheckBox.Name = Localizer.Get("flipCheckBox");
      this.flipCheckBox.Size = new System.Drawing.Size(90, 19);
      this.flipCheckBox.TabIndex = 8;
      this.flipCheckBox.Text = Localizer.Get("gray space");
      this.flipCheckBox.UseVisualStyleBackColor = true;
      this.flipCheckBox.Visible = false;
      // 
      // lblScalar
      // 
      this.lblScalar.Location = new System.Drawing.Point(12, 145);
      this.lblScalar.Name = "la";
      this.lblScalar.Size = new System.Drawing.Size(40, 24);
      this.lblScalar.TabIndex = 14;
      this.lblScalar.Text = "A:";
      this.lblScalar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // previewPanel
      // 
      this.previewPanel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
      this.previewPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.previewPanel.Controls.Add(this.lbpreview);
      this.previewPanel.Controls.Add(this.lbblack);
      this.previewPanel.Location = new System.Drawing.Point(12, 203);
      this.previewPanel.Name = Localizer.Get("previewPanel");
      this.previewPanel.Size = new System.Drawing.Size(126, 106);
      this.previewPanel.TabIndex = 13;
      // 
      // lbpreview
      // 
      this.lbpreview.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
      this.lbpreview.Location = new System.Drawing.Point(0, 53);
      this.lbpreview.Name = Localizer.Get("lbpreview");
      this.lbpreview.Size = new System.Drawing.Size(126, 53);
      this.lbpreview.TabIndex = 1;
      this.lbpreview.Text = Localizer.Get("apply");
      this.lbpreview.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lbblack
      // 
      this.lbblack.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
      this.lbblack.BackColor = System.Drawing.Color.Red;
      this.lbblack.Location = new System.Drawing.Point(0, -1);
      this.lbblack.Name = Localizer.Get("lbblack");
      this.lbblack.Size = new System.Drawing.Size(126, 54);
      this.lbblack.TabIndex = 0;
      this.lbblack.Text = Localizer.Get("view");
      this.lbblack.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // rdbZ
      // 
      this.rdbZ.AutoSize = true;
      this.rdbZ.Location = new System.Drawing.Point(8, 111);
      this.rdbZ.Name = Localizer.Get("rdbZ");
      this.rdbZ.TabIndex = 5;
      this.rdbZ.TabStop = true;
      this.rdbZ.Text = "Z:";
      this.rdbZ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.rdbZ.UseVisualStyleBackColor = true;
      // 
      // rdbY
      // 
      this.rdbY.AutoSize = true;
      this.rdbY.Location = new System.Drawing.Point(8, 78);
      this.rdbY.Name = Localizer.Get("rdbY");
      this.rdbY.TabIndex = 3;
      this.rdbY.TabStop = true;
      this.rdbY.Text = "Y:";
      this.rdbY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.rdbY.UseVisualStyleBackColor = true;
      // 
      // rdbX
      // 
      this.rdbX.AutoSize = true;
      this.rdbX.Location = new System.Drawing.Point(8, 45);
      this.rdbX.Name = Localizer.Get("rdbX");
      this.rdbX.TabIndex = 1;
      this.rdbX.TabStop = true;
      this.rdbX.Text = "X:";
      this.rdbX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.rdbX.UseVisualStyleBackColor = true;
      // 
      // ColorPickerV2
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.mainPanel);
      this.Controls.Add(this.scalarSlider);
      this.Name = Localizer.Get("ColorPickerV2");
      this.FullSize = new System.Drawing.Size(563, 320);
      this.colorUpDown2.EndInit();
      this.colorUpDown1.EndInit();
      this.colorUpDown3.EndInit();
      this.colorUpDown4.EndInit();
      this.mainPanel.ResumeLayout(false);
      this.mainPanel.PerformLayout();
      this.previewPanel.ResumeLayout(false);
      this.ResumeLayout(false);

   }
   #endregion
}
