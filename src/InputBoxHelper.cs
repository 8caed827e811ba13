/*
 * Describes prompt fields as immutable objects and shows them in a modal Windows Forms input
 * dialog. PromptField carries a label, ValuePrompt<T> adds a value and TextPrompt adds password,
 * maximum length and placeholder options. Each level extends equality, hashing, ToString and
 * copying by chaining to its base. InputDialog.ShowInput wraps one TextPrompt and builds a private
 * InputForm that lays out a message, a label and a text box for each prompt, and three buttons. It
 * shows the form modally and returns the first text box's text with the outcome that the clicked
 * button recorded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json.Serialization;
using System.Windows.Forms;

#region JsonDto

/// <summary>
/// Base of the prompt hierarchy. Equality compares DeclaredType first, so two fields are equal only
/// when their most derived declared types match and every level's fields match.
/// </summary>
public abstract class PromptField
{
	private readonly string _label;

	/// <summary>
	/// Each subclass overrides this with its own type. Equals and GetHashCode mix it in, so
	/// instances of different subclasses never compare equal even when their labels are identical.
	/// </summary>
	protected virtual Type DeclaredType
	{
		get
		{
			return typeof(PromptField);
		}
	}

	protected PromptField(string label)
	{
		Label = label;
	}

	[JsonPropertyName("")]
	public string Label
	{
		get
		{
			return _label;
		}
		// The init accessor allows assignment only during construction or in an object
		// initializer, so Label cannot change afterwards.
		init
		{
			_label = value;
		}
	}

	/// <summary>
	/// Subclasses return a copy built by their protected copy constructor; TextPrompt narrows the
	/// return type to TextPrompt.
	/// </summary>
	public abstract PromptField Clone();

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append("");
		stringBuilder.Append("");
		// AppendContents returns true when it wrote members, and only then is a space added before
		// the closing brace.
		if (AppendContents(stringBuilder))
		{
			stringBuilder.Append(' ');
		}
		stringBuilder.Append('}');
		return stringBuilder.ToString();
	}

	protected virtual bool AppendContents(StringBuilder builder)
	{
		// Throws InsufficientExecutionStackException when the stack is nearly exhausted, so deep
		// recursion through members' ToString calls fails with a catchable exception.
		RuntimeHelpers.EnsureSufficientExecutionStack();
		builder.Append("");
		builder.Append((object)Label);
		return true;
	}

	public static bool NotEqual(PromptField left, PromptField right)
	{
		return !Equal(left, right);
	}

	/// <summary>
	/// Reference-equal operands, including two nulls, are equal. A null left with a non-null right
	/// is unequal. Otherwise the virtual Equals decides, so the most derived comparison runs.
	/// </summary>
	public static bool Equal(PromptField left, PromptField right)
	{
		if ((object)left == right)
		{
			return true;
		}
		if (left != null)
		{
			return left.Equals(right);
		}
		return false;
	}

	public override int GetHashCode()
	{
		// Multiply-and-add hash: each subclass feeds this result into the same step for every
		// field it adds. For example, ValuePrompt computes (typeHash * -1521134295 + labelHash) *
		// -1521134295 + valueHash.
		return EqualityComparer<Type>.Default.GetHashCode(DeclaredType) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_label);
	}

	public override bool Equals(object obj)
	{
		return Equals(obj as PromptField);
	}

	public virtual bool Equals(PromptField other)
	{
		if ((object)this != other)
		{
			// A null other or a different DeclaredType fails before the labels are compared.
			if (other != null && DeclaredType == other.DeclaredType)
			{
				return EqualityComparer<string>.Default.Equals(_label, other._label);
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Copy constructor that Clone reaches through the subclass chain; each level copies only its
	/// own fields.
	/// </summary>
	protected PromptField(PromptField original)
	{
		_label = original._label;
	}
}

/// <summary>
/// Adds a typed Value to the label. Equality and hashing extend the base result with
/// EqualityComparer&lt;T&gt;.Default.
/// </summary>
public abstract class ValuePrompt<T> : PromptField
{
	private readonly T _value;

	protected override Type DeclaredType
	{
		get
		{
			return typeof(ValuePrompt<T>);
		}
	}

	[JsonPropertyName("")]
	public T Value
	{
		get
		{
			return _value;
		}
		init
		{
			_value = value;
		}
	}

	protected ValuePrompt(string label, T value = default(T))
		: base(label)
	{
		Value = value;
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append("");
		stringBuilder.Append("");
		if (AppendContents(stringBuilder))
		{
			stringBuilder.Append(' ');
		}
		stringBuilder.Append('}');
		return stringBuilder.ToString();
	}

	protected override bool AppendContents(StringBuilder builder)
	{
		if (base.AppendContents(builder))
		{
			builder.Append(", ");
		}
		builder.Append("");
		// A null Value appends nothing.
		builder.Append((object)Value);
		return true;
	}

	public static bool NotEqual(ValuePrompt<T> left, ValuePrompt<T> right)
	{
		return !Equal(left, right);
	}

	public static bool Equal(ValuePrompt<T> left, ValuePrompt<T> right)
	{
		if ((object)left == right)
		{
			return true;
		}
		if (left != null)
		{
			return left.Equals(right);
		}
		return false;
	}

	public override int GetHashCode()
	{
		return base.GetHashCode() * -1521134295 + EqualityComparer<T>.Default.GetHashCode(_value);
	}

	public override bool Equals(object obj)
	{
		return Equals(obj as ValuePrompt<T>);
	}

	/// <summary>
	/// Sealed so that any PromptField comparison goes through Equals(object), which the most
	/// derived class overrides to cast to its own type. A TextPrompt compared through a PromptField
	/// reference therefore still checks its password, length and placeholder.
	/// </summary>
	public sealed override bool Equals(PromptField other)
	{
		return Equals((object)other);
	}

	public virtual bool Equals(ValuePrompt<T> other)
	{
		if ((object)this != other)
		{
			// The base call checks the reference, null, DeclaredType and label before the values
			// are compared, so a null other never reaches other._value.
			if (base.Equals((PromptField)other))
			{
				return EqualityComparer<T>.Default.Equals(_value, other._value);
			}
			return false;
		}
		return true;
	}

	protected ValuePrompt(ValuePrompt<T> original)
		: base((PromptField)original)
	{
		_value = original._value;
	}
}

/// <summary>
/// Text entry prompt whose Value is the initial text. MaxLength and Placeholder have no constructor
/// parameters and are set with an object initializer.
/// </summary>
public class TextPrompt : ValuePrompt<string>
{
	private readonly bool _isPassword;

	private readonly int _maxLength;

	private readonly string _placeholder;

	protected override Type DeclaredType
	{
		get
		{
			return typeof(TextPrompt);
		}
	}

	public TextPrompt(string label, string value = null, bool isPassword = false)
		: base(label, value)
	{
		IsPassword = isPassword;
	}

	[JsonPropertyName("")]
	public bool IsPassword
	{
		get
		{
			return _isPassword;
		}
		init
		{
			_isPassword = value;
		}
	}

	[JsonPropertyName("")]
	public int MaxLength
	{
		get
		{
			return _maxLength;
		}
		init
		{
			_maxLength = value;
		}
	}

	[JsonPropertyName("")]
	public string Placeholder
	{
		get
		{
			return _placeholder;
		}
		init
		{
			_placeholder = value;
		}
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append("");
		stringBuilder.Append("");
		if (AppendContents(stringBuilder))
		{
			stringBuilder.Append(' ');
		}
		stringBuilder.Append('}');
		return stringBuilder.ToString();
	}

	protected override bool AppendContents(StringBuilder builder)
	{
		if (base.AppendContents(builder))
		{
			builder.Append(", ");
		}
		builder.Append("");
		builder.Append(IsPassword.ToString());
		builder.Append("");
		builder.Append(MaxLength.ToString());
		builder.Append("");
		builder.Append((object)Placeholder);
		return true;
	}

	public static bool NotEqual(TextPrompt left, TextPrompt right)
	{
		return !Equal(left, right);
	}

	public static bool Equal(TextPrompt left, TextPrompt right)
	{
		if ((object)left == right)
		{
			return true;
		}
		if (left != null)
		{
			return left.Equals(right);
		}
		return false;
	}

	public override int GetHashCode()
	{
		return ((base.GetHashCode() * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(_isPassword)) * -1521134295 + EqualityComparer<int>.Default.GetHashCode(_maxLength)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_placeholder);
	}

	public override bool Equals(object obj)
	{
		return Equals(obj as TextPrompt);
	}

	public sealed override bool Equals(ValuePrompt<string> other)
	{
		return Equals((object)other);
	}

	public virtual bool Equals(TextPrompt other)
	{
		if ((object)this != other)
		{
			if (base.Equals((ValuePrompt<string>)other) && _isPassword == other._isPassword && _maxLength == other._maxLength)
			{
				// String == compares by ordinal value, and two null placeholders are equal.
				return _placeholder == other._placeholder;
			}
			return false;
		}
		return true;
	}

	public override TextPrompt Clone()
	{
		return new TextPrompt(this);
	}

	protected TextPrompt(TextPrompt original)
		: base((ValuePrompt<string>)original)
	{
		_isPassword = original._isPassword;
		_maxLength = original._maxLength;
		_placeholder = original._placeholder;
	}
}

#endregion

public static class InputDialog
{
	/// <summary>
	/// Modal form built entirely in its constructor. Result holds the outcome of the last button
	/// clicked.
	/// </summary>
	private class InputForm : Form
	{
		/// <summary>
		/// Starts as Cancel, so closing the window without a button reports Cancel.
		/// </summary>
		private DialogOutcome _result;

		private readonly List<Label> _labels;

		/// <summary>
		/// Public so that ShowInput can read the entered text after the form closes. It holds one
		/// entry per TextPrompt, in prompt order.
		/// </summary>
		public readonly List<TextBox> TextBoxes;

		private readonly Label _messageLabel;

		private readonly Button _rightButton;

		private readonly Button _middleButton;

		private readonly Button _leftButton;

		public DialogOutcome Result
		{
			get
			{
				return _result;
			}
			private set
			{
				_result = value;
			}
		}

		public InputForm(string message, string caption, PromptField[] prompts, DialogIcon buttons)
		{
			_result = DialogOutcome.Cancel;
			// Minimum content width, widened to the widest label.
			int width = 312;
			int messageHeight = 0;
			_labels = new List<Label>();
			TextBoxes = new List<TextBox>();
			int promptsHeight = 0;
			for (int i = 0; i < prompts.Length; i++)
			{
				PromptField field = prompts[i];
				// No label is created, and no vertical space is reserved, when
				// StringHelpers.IsNullOrEmptyText accepts the label.
				if (!StringHelpers.IsNullOrEmptyText(field.Label))
				{
					Label label = new Label();
					label.AutoSize = true;
					// messageHeight is still 0 here. Every label and text box is moved down by the
					// measured message height once the message has been measured.
					label.Location = new Point(8, 7 + messageHeight + promptsHeight);
					label.Name = "" + i.ToString() + "]";
					label.Text = field.Label;
					if (label.Width > width)
					{
						width = label.Width;
					}
					// promptsHeight accumulates each control's height plus a 3-pixel gap and later
					// sizes the form and places the buttons.
					promptsHeight += label.Height + 3;
					_labels.Add(label);
				}
				TextPrompt textPrompt = prompts[i] as TextPrompt;
				if (textPrompt != null)
				{
					TextBox textBox = new TextBox();
					textBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					textBox.Location = new Point(8, 7 + messageHeight + promptsHeight - 6);
					textBox.Name = "" + i.ToString() + "]";
					textBox.Size = new Size(width - 16, 20);
					// Text boxes take TabIndex i, and the buttons take prompts.Length through
					// prompts.Length + 2, so tabbing visits the inputs before the left, middle and
					// right buttons.
					textBox.TabIndex = i;
					textBox.Text = textPrompt.Value;
					if (StringHelpers.HasText(textPrompt.Placeholder))
					{
						textBox.PlaceholderText = textPrompt.Placeholder;
					}
					if (textPrompt.IsPassword)
					{
						textBox.UseSystemPasswordChar = true;
					}
					// Zero or a negative value leaves the TextBox default limit in place.
					if (textPrompt.MaxLength > 0)
					{
						textBox.MaxLength = textPrompt.MaxLength;
					}
					promptsHeight += textBox.Height + 3;
					TextBoxes.Add(textBox);
				}
			}
			_messageLabel = new Label();
			_messageLabel.Text = message;
			_messageLabel.AutoSize = true;
			// The Graphics object measures the message and is disposed when this block, which
			// spans the rest of the constructor, ends.
			using (Graphics graphics = _messageLabel.CreateGraphics())
			{
				// Wraps the message to the content width minus 16 pixels of margin, then sizes the
				// label to the measured height and width.
				SizeF messageSize = graphics.MeasureString(message, _messageLabel.Font, width - 16);
				_messageLabel.Height = (int)messageSize.Height;
				_messageLabel.Width = (int)messageSize.Width;
				_messageLabel.Location = new Point(8, 5);
				messageHeight = _messageLabel.Height + 3;
				foreach (Label item in _labels)
				{
					item.Top = item.Top + messageHeight;
				}
				foreach (TextBox item2 in TextBoxes)
				{
					item2.Top = item2.Top + messageHeight;
				}
				_rightButton = new Button();
				_middleButton = new Button();
				_leftButton = new Button();
				SuspendLayout();
				// With width 312: 312 / 3 = 104, 104 - 12 - 72 = 20, times 3 gives 60. That puts
				// the left, middle and right buttons at x = 70, 152 and 230, spaced 82 pixels
				// apart and each 72 wide.
				int buttonOffset = (width / 3 - 12 - 72) * 3;
				_rightButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
				// Button top is 24 + messageHeight + promptsHeight. A height of 23 puts the bottom
				// at 47 + messageHeight + promptsHeight, which leaves 9 pixels above the client
				// area's lower edge.
				_rightButton.Location = new Point(170 + buttonOffset, 15 + messageHeight + promptsHeight + 9);
				_rightButton.Size = new Size(72, 23);
				_rightButton.TabIndex = prompts.Length + 2;
				_rightButton.UseVisualStyleBackColor = true;
				_middleButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
				_middleButton.Location = new Point(92 + buttonOffset, 15 + messageHeight + promptsHeight + 9);
				_middleButton.Size = new Size(72, 23);
				_middleButton.TabIndex = prompts.Length + 1;
				_middleButton.UseVisualStyleBackColor = true;
				_leftButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
				_leftButton.Location = new Point(10 + buttonOffset, 15 + messageHeight + promptsHeight + 9);
				_leftButton.Size = new Size(72, 23);
				_leftButton.TabIndex = prompts.Length;
				_leftButton.UseVisualStyleBackColor = true;
				// The rightmost visible button always carries the dismissive choice and is
				// CancelButton for Escape. AcceptButton makes Enter trigger the affirmative one.
				switch (buttons)
				{
				case DialogIcon.Ok:
					_rightButton.Text = "Ok";
					_rightButton.Click += OnOkClick;
					_middleButton.Visible = false;
					_leftButton.Visible = false;
					AcceptButton = _rightButton;
					break;
				case DialogIcon.OkCancel:
					_rightButton.Text = "Cancel";
					_rightButton.Click += OnCancelClick;
					_middleButton.Text = "Ok";
					_middleButton.Click += OnOkClick;
					_leftButton.Visible = false;
					CancelButton = _rightButton;
					AcceptButton = _middleButton;
					break;
				case DialogIcon.YesNo:
					_rightButton.Text = "No";
					_rightButton.Click += OnNoClick;
					_middleButton.Text = "Yes";
					_middleButton.Click += OnYesClick;
					_leftButton.Visible = false;
					CancelButton = _rightButton;
					AcceptButton = _middleButton;
					break;
				case DialogIcon.YesNoCancel:
					_rightButton.Text = "Cancel";
					_rightButton.Click += OnCancelClick;
					_middleButton.Text = "No";
					_middleButton.Click += OnNoClick;
					_leftButton.Text = "Yes";
					_leftButton.Click += OnYesClick;
					CancelButton = _rightButton;
					AcceptButton = _leftButton;
					break;
				// Any other DialogIcon value is rejected.
				default:
					throw new ArgumentException();
				}
				AutoScaleDimensions = new SizeF(6f, 13f);
				AutoScaleMode = AutoScaleMode.Font;
				ClientSize = new Size(312, 47 + messageHeight + promptsHeight + 9);
				Controls.Add(_messageLabel);
				for (int i = 0; i < _labels.Count; i++)
				{
					Controls.Add(_labels[i]);
				}
				for (int j = 0; j < TextBoxes.Count; j++)
				{
					Controls.Add(TextBoxes[j]);
				}
				Controls.Add(_rightButton);
				Controls.Add(_middleButton);
				Controls.Add(_leftButton);
				MaximizeBox = false;
				MinimizeBox = false;
				// MaximumSize and MinimumSize use the same height, so the form can be resized only
				// horizontally; a maximum width of 99999 leaves the width effectively unbounded.
				MaximumSize = new Size(99999, 85 + messageHeight + promptsHeight + 9);
				Name = "";
				ShowIcon = false;
				ShowInTaskbar = false;
				Text = caption;
				ResumeLayout(false);
				PerformLayout();
				// Widens the content width again to the widest label after layout has run.
				foreach (Label item3 in _labels)
				{
					if (item3.Width > width)
					{
						width = item3.Width;
					}
				}
				// Final size adds 24 pixels of client margin to the content width. The minimum
				// width of width + 40 stops the right-anchored buttons from being pushed past the
				// left edge.
				ClientSize = new Size(width + 24, 47 + messageHeight + promptsHeight + 9);
				MinimumSize = new Size(width + 40, 85 + messageHeight + promptsHeight + 9);
			}
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// Gives the first text box keyboard focus; this does nothing when no TextPrompt
			// produced a text box.
			TextBoxes.FirstOrDefault()?.Focus();
		}

		/// <summary>
		/// Each button handler records its outcome and then calls Close, which ends the ShowDialog
		/// call in ShowInput.
		/// </summary>
		private void OnOkClick(object sender, EventArgs e)
		{
			Result = DialogOutcome.Ok;
			Close();
		}

		private void OnCancelClick(object sender, EventArgs e)
		{
			Result = DialogOutcome.Cancel;
			Close();
		}

		private void OnYesClick(object sender, EventArgs e)
		{
			Result = DialogOutcome.Yes;
			Close();
		}

		private void OnNoClick(object sender, EventArgs e)
		{
			Result = DialogOutcome.No;
			Close();
		}
	}

	/// <summary>
	/// Shows a single text prompt and returns its final text with the chosen outcome. The buttons
	/// argument selects the button set, and owner controls both centering and modality.
	/// </summary>
	public static TaggedValue2<string> ShowInput(string message, TextPrompt prompt, DialogIcon buttons = DialogIcon.OkCancel, string caption = null, IWin32Window owner = null)
	{
		string text = message;
		string text2 = caption;
		if (caption == null)
		{
			// When no caption is passed, the title falls back to AppLogger.Current.ExecutablePath.
			text2 = AppLogger.Current.ExecutablePath;
		}
		PromptField[] prompts = ArrayHelpers.Single<TextPrompt>(prompt);
		InputForm form = new InputForm(text, text2, prompts, buttons);
		try
		{
			// Without an owner the dialog centers on the screen; with one it centers on the owner
			// and is modal to that window.
			if (owner == null)
			{
				form.StartPosition = FormStartPosition.CenterScreen;
				form.ShowDialog();
			}
			else
			{
				form.StartPosition = FormStartPosition.CenterParent;
				form.ShowDialog(owner);
			}
			// Read after ShowDialog returns. A form closed from ShowDialog is hidden but not
			// disposed, so its text boxes can still be read here.
			return new TaggedValue2<string>(form.TextBoxes[0].Text, form.Result);
		}
		finally
		{
			// Disposes the form and its controls in finally, so they are released even when
			// showing or reading throws.
			form?.Dispose();
		}
	}
}
