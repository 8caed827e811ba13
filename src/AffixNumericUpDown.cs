/*
 * Extends NumericUpDown so the shown text can carry a unit suffix with simple English plural
 * endings, or be replaced by fixed words when the value is zero, the minimum or the maximum.
 * UpdateEditText builds that text from ClampedValue, and ValidateEditText reverses it: it reads
 * the leading numeric part, or matches the typed text against the words, then writes back through
 * ClampedValue or restores the text. In both directions the suffix has priority, then the zero,
 * minimum and maximum words in that order. WheelBehavior can filter wheel messages, and
 * mouse-leave is held back until a shared 200 ms polling timer sees the cursor outside.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Text.Json.Serialization;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

#pragma warning disable

/// <summary>
/// Скин, Stylish, v.13, numericUpDown
/// </summary>
public sealed class AffixNumericUpDown
    : NumericUpDown
{
    /// <summary>
    /// Re-entrancy guard: assigning ClampedValue or calling UpdateEditText during validation can
    /// lead back into ValidateEditText, and the flag makes those nested calls return at once.
    /// </summary>
    bool isValidating;
    string zeroText;
    string minimumText;
    string maximumText;
    string unitSuffix;
    WheelMode wheelBehavior;
    /// <summary>
    /// One timer is shared by every instance; each instance adds its own Tick handler on mouse
    /// enter and removes it once its cursor check finds the cursor outside.
    /// </summary>
    static readonly Timer leaveTimer;

    /// <summary>
    /// Переопределяет базовый метод WndProc. Почему-то элемент управения для этого класса был в первую очередь спроектирован таким образом,
    /// что при наведении на него мыши в случае вращения колёсика, контрол срабатывал, что является не вполне приемлемым.
    /// Этот же метод оказывается самым компактиным.
    /// </summary>
    protected override void WndProc(
        ref Message m)
    {
        // 0x020A is the mouse-wheel message; with WheelMode.Unused or any other message,
        // everything goes to the base handler and the wheel changes the value as usual.
        if (m.Msg ==
                0x020A &&
            WheelBehavior != WheelMode.Unused)
        {
            switch (WheelBehavior)
            {
                case WheelMode.Default:

                    // Default drops the wheel message while the cursor is outside the display
                    // rectangle in screen coordinates, and handles it normally while the cursor is
                    // over the control.
                    if (!RectangleToScreen(
                            DisplayRectangle).Contains(
                                MousePosition))
                    {
                        return;
                    }

                    break;
                // Always swallows every wheel message, so the wheel never changes the value.
                case WheelMode.Always:
                    return;
            }
        }

        base.WndProc(
            ref m);
    }

    /// <summary>
    /// Свойство с двойной ссылкой Value, но требуемое моим скином как DataBarungindingProperty.
    /// </summary>
    [JsonPropertyName("")]
    public decimal ClampedValue
    {
        get => base.Value;
        // Clamps into [Minimum, Maximum] before assigning, so the base setter never receives an
        // out-of-range value; with Minimum 0 and Maximum 100, 150 becomes 100 and -5 becomes 0.
        set => base.Value = Math.Max(
            Math.Min(
                value,
                Maximum),
            Minimum);
    }

    /// <summary>
    /// Метод срабатывает во время окончания вводимого текста, а также при закрытии контрола с последующей передачей фокуса
    /// </summary>
    protected override void ValidateEditText()
    {
        if (isValidating)
            return;

        isValidating =
            true;

        // Suffix mode: Text is scanned from the left and characters are kept until the first one
        // that is not accepted, so trailing suffix text is never parsed; an empty Text yields an
        // empty prefix, which fails to parse and restores the text.
        if (!string.IsNullOrEmpty(unitSuffix))
        {
            StringBuilder stringBuilder = new();
            string text =
                Text;
            // Records that a decimal separator has already been kept, so a second one ends the
            // scan.
            bool flag =
                false;
            decimal num;

            for (int i = 0,
                    j = text.Length - 1;
                i <= j;
                i++)
            {
                // A '-' is accepted with no further checks, but only at index 0.
                if (i !=
                        0 ||
                    text[i] !=
                        '-')
                {
                    // In hexadecimal mode a character listed in CharUtil.PunctuationSetJ is kept;
                    // otherwise a character listed in CharUtil.PunctuationSetA is kept.
                    if (!Hexadecimal ||
                        0 >
                            ArrayHelpers.IndexOfRange(
                                CharUtil.PunctuationSetJ,
                                text[i],
                                default(IntegerRange<int>)))
                    {
                        if (Hexadecimal ||
                            0 >
                                ArrayHelpers.IndexOfRange(
                                    CharUtil.PunctuationSetA,
                                    text[i],
                                    default(IntegerRange<int>)))
                        {
                            // Reached only for characters outside the active set; the scan stops
                            // unless the character is the first decimal separator with
                            // DecimalPlaces above 0, or a group separator with ThousandsSeparator
                            // set. Only the first character of each culture separator string is
                            // compared.
                            if ((flag ||
                                DecimalPlaces <=
                                    0 ||
                                    !(
                                        CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0] ==
                                            text[i])) &&
                                (!ThousandsSeparator ||
                                    !(
                                        CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator[0] ==
                                            text[i])))
                            {
                                break;
                            }
                        }
                    }
                }
                // Set only after the character has passed the checks above, so the next decimal
                // separator is rejected.
                if (
                    CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0] ==
                        text[i])
                {
                    flag =
                        true;
                }
                stringBuilder.Append(
                    text[i]);
            }
            // The style is HexNumber in hexadecimal mode, Float when DecimalPlaces is above 0 and
            // Number otherwise. Values outside [Minimum, Maximum] are rejected, not clamped: with
            // Maximum 10, a prefix of "15" leaves the value unchanged and the text is rewritten.
            if (decimal.TryParse(
                    stringBuilder.ToString(),
                    Hexadecimal ?
                        NumberStyles.HexNumber
                        :
                        DecimalPlaces >
                            0 ?
                            NumberStyles.Float
                            :
                            NumberStyles.Number,
                    CultureInfo.CurrentCulture.NumberFormat,
                    out num) &&
                num >=
                    Minimum &&
                num <=
                    Maximum)
            {
                ClampedValue =
                    num;
            }
            else
            {
                // Rewrites the text from the unchanged value, discarding what was typed.
                UpdateEditText();
            }
            isValidating =
                false;
        }
        else if (!string.IsNullOrEmpty(zeroText) &&
            !string.IsNullOrEmpty(Text))
        {
            // The zero word is compared trimmed and case-insensitively, and is accepted only when
            // zero lies inside [Minimum, Maximum]; otherwise the text is restored.
            if (
                    string.Equals(
                        Text.Trim(),
                        zeroText,
                        StringComparison.OrdinalIgnoreCase) &&
                Minimum <=
                    decimal.Zero &&
                Maximum >=
                    decimal.Zero)
            {
                ClampedValue =
                    decimal.Zero;
            }
            else
            {
                UpdateEditText();
            }
            isValidating =
                false;
        }
        else if (!string.IsNullOrEmpty(minimumText) &&
            !string.IsNullOrEmpty(Text))
        {
            // The minimum word needs no range check, because Minimum is assigned directly.
            if (string.Equals(
                    Text.Trim(),
                    minimumText,
                    StringComparison.OrdinalIgnoreCase))
            {
                ClampedValue =
                    Minimum;
            }
            else
            {
                UpdateEditText();
            }
            isValidating =
                false;
        }
        else if (!string.IsNullOrEmpty(maximumText) &&
            !string.IsNullOrEmpty(Text))
        {
            if (string.Equals(
                    Text.Trim(),
                    maximumText,
                    StringComparison.OrdinalIgnoreCase))
            {
                ClampedValue =
                    Maximum;
            }
            else
            {
                UpdateEditText();
            }
            isValidating =
                false;
        }
        else
        {
            // No suffix or word is set, or Text is empty, so the base class parses the text
            // itself.
            base.ValidateEditText();
            isValidating =
                false;
        }
    }

    /// <summary>
    /// Метод формирует окончательную строку с замещением значений на подставки и суффиксы
    /// </summary>
    protected override void UpdateEditText()
    {
        // The branch order sets the priority: when zero is also the Minimum, the zero word is
        // shown rather than the minimum word.
        if (
                !string.IsNullOrEmpty(zeroText) &&
            ClampedValue ==
                decimal.Zero)
        {
            // ChangingText marks the assignment as internal to UpDownBase, so the base class does
            // not treat it as a user edit.
            ChangingText =
                true;

            Text =
                zeroText;

            ChangingText =
                false;
        }
        else if (!string.IsNullOrEmpty(minimumText) &&
            ClampedValue ==
                Minimum)
        {
            Text =
                minimumText;
        }
        else if (!string.IsNullOrEmpty(maximumText) &&
                ClampedValue ==
                    Maximum)
        {
            Text =
                maximumText;
        }
        else if (!string.IsNullOrEmpty(unitSuffix))
        {
            ChangingText =
                true;

            // Text is the decimal's default string, then a space unless the suffix is "%" or
            // starts with a space, then the suffix. When the value is not 1 and the suffix is not
            // "%", an ending is added: "es" after "ch", otherwise "s". A suffix ending in "y" but
            // not "ay" drops its "y" and takes the Decoder2.Decode result instead. Value 3 with
            // "inch" gives "3 inches", value 1 gives "1 inch", "day" gives "3 days" and "%" gives
            // "3%".
            Text =
                $"{
                    ClampedValue}{
                        (
                            unitSuffix !=
                                "%" &&
                            !unitSuffix.StartsWith(
                                ' ') ?
                                " " :
                                ""
                        )}{
                        (
                            ClampedValue ==
                                decimal.One ||
                            !unitSuffix.EndsWith(
                                'y') ||
                                unitSuffix.EndsWith(
                                    "ay",
                                    StringComparison.Ordinal) ?
                                unitSuffix :
                                unitSuffix.Remove(
                                    unitSuffix.Length -
                                        1)
                        )}{
                        (
                            unitSuffix !=
                                "%" &&
                                    ClampedValue !=
                                        decimal.One ?
                                    unitSuffix.EndsWith(
                                        'y') &&
                                        !unitSuffix.EndsWith(
                                            "ay",
                                            StringComparison.Ordinal) ?
                                        Decoder2.Decode("")
                                        :
                                        unitSuffix.EndsWith(
                                            "ch",
                                            StringComparison.Ordinal) ?
                                            "es"
                                            :
                                            "s"
                                    :
                                    ""
                        )}";
        }
        else
        {
            // With no suffix or word in effect, the base formatting applies, which honours
            // DecimalPlaces, ThousandsSeparator and Hexadecimal.
            base.UpdateEditText();
        }
    }

    /// <summary>
    /// Свойство строки ноля, как ряд аналогичного типа
    /// </summary>
    [DefaultValue(typeof(string),
        "")]
    [Category("")]
    [Description("")]
    [JsonPropertyName("")]
    public string ZeroText
    {
        get => zeroText;
        set
        {
            zeroText =
                value;
            // Redraws at once; setting an empty string lets the next branch of UpdateEditText take
            // over.
            UpdateEditText();
        }
    }

    /// <summary>
    /// Свойство строки минимума, как ряд аналогичного типа
    /// </summary>
    [DefaultValue(typeof(string),
        "")]
    [Category("")]
    [Description("")]
    [JsonPropertyName("")]
    public string MinimumText
    {
        get => minimumText;
        set
        {
            minimumText =
                value;
            // Redraws at once so the word appears immediately if the value already equals Minimum.
            UpdateEditText();
        }
    }

    /// <summary>
    /// Свойство строки максимума, как ряд аналогичного типа
    /// </summary>
    [DefaultValue(typeof(string),
        "")]
    [Category("")]
    [Description("")]
    [JsonPropertyName("")]
    public string MaximumText
    {
        get => maximumText;
        set
        {
            maximumText =
                value;
            // Redraws at once so the word appears immediately if the value already equals Maximum.
            UpdateEditText();
        }
    }

    /// <summary>
    /// Свойство строки добавления, как ряд аналогичного типа. Задаётся во вне и в программе составной строки
    /// </summary>
    [DefaultValue(typeof(string),
        "")]
    [Category("")]
    [Description("")]
    [JsonPropertyName("")]
    public string UnitSuffix
    {
        get => unitSuffix;
        set
        {
            unitSuffix =
                value;
            // Redraws at once; because of the priority order, a non-empty suffix also stops
            // ValidateEditText from matching the zero, minimum and maximum words.
            UpdateEditText();
        }
    }

    /// <summary>
    /// Свойство заранее заданного вариантного выбора
    /// </summary>
    [Category("")]
    [Description("")]
    [JsonPropertyName("")]
    public WheelMode WheelBehavior
    {
        get => wheelBehavior;
        // Read only in WndProc, so a change takes effect on the next wheel message.
        set => wheelBehavior = value;
    }

    /// <summary>
    /// Обработчик события срабатывания таймера
    /// </summary>
    void OnLeaveTimerTick(
        object sender,
        EventArgs e)
    {
        // Each tick checks the cursor against the display rectangle; while the cursor stays
        // inside, nothing changes and polling continues.
        if (
            !RectangleToScreen(
                DisplayRectangle).Contains(
                    Cursor.Position))
        {
            // The handler is removed and the timer stopped before the base leave logic runs, so
            // MouseLeave is raised from here and only once per exit.
            leaveTimer.Tick -=
                OnLeaveTimerTick;

            leaveTimer.Enabled =
                false;
            base.OnMouseLeave(
                EventArgs.Empty);
        }
    }

    /// <summary>
    /// Переопределение базового метода мыши, специально пустая для того, чтобы не сработало событие
    /// увеличения размера курсора с деформацией элемента
    /// </summary>
    protected override void OnMouseLeave(
        EventArgs e)
    {
    }

    /// <summary>
    /// Pairs with the empty OnMouseLeave: the leave is reported only when a timer tick finds the
    /// cursor outside, up to one 200 ms interval late.
    /// </summary>
    protected override void OnMouseEnter(
        EventArgs e)
    {
        base.OnMouseEnter(
            e);
        leaveTimer.Tick +=
            OnLeaveTimerTick;

        leaveTimer.Enabled =
            true;
    }

    /// <summary>
    /// Empty strings make every IsNullOrEmpty check fail, so a new control formats and parses like
    /// a plain NumericUpDown; WheelMode.Unused leaves the wheel untouched.
    /// </summary>
    public AffixNumericUpDown()
        : base()
    {
        zeroText =
            minimumText =
            maximumText =
            unitSuffix =
                string.Empty;
        wheelBehavior =
            WheelMode.Unused;
    }

    static
    AffixNumericUpDown()
    {
        // The timer starts disabled and is first enabled on mouse enter; its 200 ms interval is
        // the polling period for leave detection.
        leaveTimer =
            new()
            {
                Enabled =
                    false,
                Interval =
                    200
            };
    }
}
