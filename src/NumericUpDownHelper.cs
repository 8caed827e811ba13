/*
 * Binds NumericUpDown ranges to generic number pairs and converts between a control's value and
 * its position within the range as a 0-to-1 ratio. It also rewrites a TextBox's text in one case
 * while keeping the caret in place.
 */
using System;
using System.Windows.Forms;

/// <see cref="NumericUpDown"/>
public static class NumericUpDownHelper {
    /// <see cref="NumericUpDown.Minimum"/>
    /// <see cref="NumericUpDown.Maximum"/>
    public static void SetFloatRange<T>(this NumericUpDown numericUpDown, FloatPair<T> range)
        where T:struct,System.Numerics.IFloatingPoint<T>,System.Numerics.IMinMaxValue<T> {
        if (numericUpDown is null) return;
        // CreateChecked throws OverflowException for values decimal cannot hold, NaN included.
        // Minimum is set first, and the control raises Maximum if the new minimum exceeds it.
        numericUpDown.Minimum = decimal.CreateChecked(range.First);
        numericUpDown.Maximum = decimal.CreateChecked(range.Second);
    }
    public static void SetIntegerRange<T>(this NumericUpDown numericUpDown, NumberPair<T> range)
     where T:struct,
        System.Numerics.IBinaryInteger<T>,
        System.Numerics.IMinMaxValue<T> {
        if (numericUpDown is null) return;
        // Same order and overflow rule as the floating-point overload, for integer bounds.
        numericUpDown.Minimum = decimal.CreateChecked(range.First);
        numericUpDown.Maximum = decimal.CreateChecked(range.Second);
    }
    [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static decimal GetRange(this NumericUpDown numericUpDown) => numericUpDown.Maximum - numericUpDown.Minimum;
    [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static decimal GetRatio(this NumericUpDown numericUpDown)
    => (numericUpDown.Value - numericUpDown.Minimum) / (numericUpDown.Maximum - numericUpDown.Minimum);
    /// <summary>
    /// The ratio is saturated into decimal range, scaled by the range and offset by Minimum, e.g.
    /// 0.25 with bounds 0..200 gives 50. The value passed to MathHelper.lis with both bounds is
    /// what is assigned and returned.
    /// </summary>
    public static decimal SetValueFromRatio<T>(this NumericUpDown numericUpDown, T ratio)
    where T:struct,System.Numerics.IFloatingPoint<T>
    =>numericUpDown.Value = MathHelper.lis(decimal.CreateSaturating(ratio) * numericUpDown.GetRange() + numericUpDown.Minimum,
            numericUpDown.Minimum, numericUpDown.Maximum);
    /// <see cref="TextBoxBase.CharacterCasing"/>
    public static void ChangeTextCase(this TextBox textBox,bool upper=true){
        using var scope=textBox.CreateControlRedrawScope();
        var text=textBox.Text;
        var selectionStart = textBox.SelectionStart;
        // Characters from CharUtil.PunctuationSetJ go through StringHelpers.ReplaceAnyOf before
        // the casing change, so the text length may differ from the original.
        text=StringHelpers.ReplaceAnyOf(text, CharUtil.PunctuationSetJ);
        text=upper?text.ToUpperInvariant():text.ToLowerInvariant();
        textBox.Text = text;
        // Assigning Text resets the caret, so the old position is restored, clamped to the new
        // length.
        textBox.SelectionStart=Math.Min(selectionStart, text.Length);
    }
}
