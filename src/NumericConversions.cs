using System.Text;

public static class NumericConversions
{
    #region Base conversion

    /// <summary>
    /// Converts a number written in one base into its text in another base.
    /// </summary>
    /// <param name="value">The digits of the number.</param>
    /// <param name="fromBase">The base of the input.</param>
    /// <param name="toBase">The base of the output.</param>
    /// <param name="useFirstAlphabet">Selects which digit alphabet is used for the output.</param>
    /// <param name="minimumLength">The minimum length of the output.</param>
    /// <param name="paddingChar">The character used to pad the output.</param>
    /// <returns>The converted text.</returns>
    public static string ToBaseString(string value, int fromBase, int toBase, bool useFirstAlphabet = true, byte minimumLength = 1, char paddingChar = '0')
    {
        char[] digits = value.ToCharArray();
        int digitCount = digits.Length;
        // The ratio is how many digits of one base match one digit of the other; for base 16 into
        // base 2 it is 4.
        double ratio = toBase >= fromBase
            ? Math.Log(toBase) / Math.Log(fromBase)
            : Math.Log(fromBase) / Math.Log(toBase);
        // For 3 hex digits into binary, capacity is 3 × 4 + 1 = 13, plus 2 spare slots below.
        int capacity = (int)(digitCount * ratio) + 1;
        // powers holds the current power of fromBase written in toBase digits, least significant
        // first, starting at 1.
        int[] powers = new int[capacity + 2];
        int[] output = new int[capacity + 2];
        powers[0] = 1;

        for (int position = 1; position <= digitCount; position++)
        {
            char digitChar = digits[digitCount - position];
            // The offsets map '0'–'9' to 0–9, 'A'–'Z' to 10–35 and 'a'–'z' to 10–35.
            int digit = digitChar - (digitChar <= '9' ? 48 : digitChar < 'a' ? 55 : 87);
            // Only the digits that can be non-zero so far are touched, which bounds the inner loop
            // by position.
            int limit = (int)(position * ratio) + 1;
            int sumCarry = 0;
            int powerCarry = 0;

            for (int index = 0; index <= limit; index++)
            {
                int power = powers[index];
                // Adds digit × current power to the accumulated output and carries into the next
                // toBase digit.
                int sum = output[index] + power * digit + sumCarry;

                if (sum > 0)
                {
                    sumCarry = sum / toBase;
                    output[index] = sum - sumCarry * toBase;
                }

                // Multiplies the stored power by fromBase in place, carrying in toBase, so the
                // next position uses the next power.
                power = power * fromBase + powerCarry;

                if (power != 0)
                {
                    powerCarry = power / toBase;
                    powers[index] = power - powerCarry * toBase;
                }
            }
        }

        StringBuilder builder = new();
        char[] alphabet = useFirstAlphabet ? CharUtil.PunctuationSetM : CharUtil.PunctuationSetN;
        bool started = false;

        // Leading zeros are skipped, so an all-zero number gives an empty string until padding.
        for (int index = output.Length - 1; index >= 0; index--)
        {
            if (!started && output[index] != 0)
            {
                started = true;
            }

            if (started)
            {
                builder.Append(alphabet[output[index]]);
            }
        }

        string result = builder.ToString();

        // With the default minimum length of 1, zero comes out as a single padding character.
        if (minimumLength > result.Length)
        {
            result = result.PadLeft(minimumLength, paddingChar);
        }

        return result;
    }

    /// <summary>
    /// Parses a number written in the given base.
    /// </summary>
    /// <param name="value">The digits of the number.</param>
    /// <param name="fromBase">The base of the input.</param>
    /// <returns>The parsed number.</returns>
    public static long ParseBase(string value, byte fromBase)
    {
        // Bases 2, 8 and 16 use Convert.ToInt64; base 10 uses the project parser.
        switch (fromBase)
        {
            case 2:
            case 8:
            case 16:
                return Convert.ToInt64(value, fromBase);
            case 10:
                return MathHelper.ParseInt64(value, 0L, 10, false);
        }

        long result = 0L;
        long multiplier = 1L;
        char[] digits = value.ToCharArray();

        // Digits are read from the right, with the multiplier growing by fromBase at each step.
        for (int index = digits.Length - 1; index >= 0; index--)
        {
            // A character outside 0-9, A-Z and a-z stays at -1 and subtracts from the result
            // instead of throwing.
            int digit = -1;
            int code = digits[index];

            if (code > 47 && code < 58)
            {
                digit = code - 48;
            }
            else if (code > 64 && code < 91)
            {
                digit = code - 55;
            }
            else if (code > 96 && code < 123)
            {
                digit = code - 87;
            }

            result += digit * multiplier;
            // The multiplier is a long and may overflow silently on long input.
            multiplier *= fromBase;
        }

        return result;
    }

    #endregion
}
