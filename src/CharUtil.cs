/*
 * Static character tables and small inlined helpers for classifying, lowercasing and splitting
 * characters and for wrapping strings as StringSegment values. The tables are built once during
 * type initialization, most of them by passing a literal through Decoder2.Decode. The helpers use
 * bit tricks on ASCII codes and fall back to library calls for non-ASCII input. The FileSignature
 * and LineBreakChar helpers read a 32-bit value as two 16-bit halves, and CodePointSet stores its
 * entries in that packed form.
 */
using System;
using System.Runtime.CompilerServices;

public static class CharUtil {
  /// <summary>
  /// Each field built with Decoder2.Decode holds whatever that call returns for its literal,
  /// converted to a char array; the array reference is fixed but its elements can still be written.
  /// </summary>
  public static readonly char[] PunctuationSetA = Decoder2.Decode("Â· $€Ł₩₤₨฿₽").ToCharArray();

  public static readonly char[] PunctuationSetB = Decoder2.Decode("0123456789.,").ToCharArray();

  public static readonly char[] PunctuationSetC = Decoder2.Decode("([{¿¡«‘‚“„‹⟨⟪").ToCharArray();

  public static readonly char[] PunctuationSetD = Decoder2.Decode(")]}?!»’”›⟩⟫").ToCharArray();

  public static readonly char[] PunctuationSetE = Decoder2.Decode("$₩").ToCharArray();

  public static readonly char[] PunctuationSetF = Decoder2.Decode("_").ToCharArray();

  public static readonly char[] PunctuationSetG = Decoder2.Decode("-").ToCharArray();

  public static readonly char[] PunctuationSetH = Decoder2.Decode("+").ToCharArray();

  public static readonly char[] BinaryDigits = "01".ToCharArray();

  public static readonly char[] PunctuationSetI = Decoder2.Decode("#").ToCharArray();

  public static readonly char[] PunctuationSetJ = Decoder2.Decode("0x").ToCharArray();

  public static readonly char[] PunctuationSetK = Decoder2.Decode("0123456789ABCDEF").ToCharArray();

  public static readonly char[] PunctuationSetL = Decoder2.Decode("0123456789abcdef").ToCharArray();

  public static readonly char[] PunctuationSetM = Decoder2.Decode("0123456789").ToCharArray();

  public static readonly char[] PunctuationSetN = Decoder2.Decode("ABCDEF").ToCharArray();

  public static readonly char[] PunctuationSetO = Decoder2.Decode("abcdef").ToCharArray();

  public static readonly char[] PunctuationSetP = Decoder2.Decode("eE").ToCharArray();

  public static readonly char[] PunctuationSetQ = Decoder2.Decode("{}[],:").ToCharArray();

  public static readonly char[] PunctuationSetR = Decoder2.Decode("<>").ToCharArray();

  public static readonly char[] PunctuationSetS = Decoder2.Decode("-+eE").ToCharArray();

  public static readonly char[] PunctuationSetT = Decoder2.Decode(".eE").ToCharArray();

  public static readonly char[] PunctuationSetU = Decoder2.Decode("StyIlc").ToCharArray();

  /// <summary>
  /// These fields are built directly, without Decoder2, so their contents are exactly the listed
  /// characters.
  /// </summary>
  public static readonly char[] BlankChars = new char[2]
  {
    ' ',
    '\t'
  };

  public static readonly char[] QuoteChars = "\"'".ToCharArray();

  public static readonly char[] PunctuationSetV = Decoder2.Decode("-.+0123456789defgindtxy").ToCharArray();

  public static readonly char[] PunctuationSetW = Decoder2.Decode("0123456789abcdef").ToCharArray();

  public static readonly char[] PunctuationSetX = Decoder2.Decode("StyIlc").ToCharArray();

  /// <summary>
  /// The 26 entries are fixed by this table rather than by char.IsWhiteSpace. U+200B is included
  /// here, though char.IsWhiteSpace returns false for it.
  /// </summary>
  public static readonly char[] UnicodeWhitespaceChars = new char[26]
  {
    '\t',
    '\n',
    '\v',
    '\f',
    '\r',
    ' ',
    '\x0085',
    '\x00A0',
    '\x1680',
    '\x2000',
    '\x2001',
    '\x2002',
    '\x2003',
    '\x2004',
    '\x2005',
    '\x2006',
    '\x2007',
    '\x2008',
    '\x2009',
    '\x200A',
    '\x200B',
    '\x2028',
    '\x2029',
    '\x202F',
    '\x205F',
    '\x3000'
  };

  /// <summary>
  /// Each of the 13 entries packs two 16-bit values into one 32-bit number, which SplitIntoChars
  /// separates; for example, 0x00280029 yields high 0x0028 and low 0x0029.
  /// </summary>
  public static readonly FileSignature[] CodePointSet = new FileSignature[13]
  {
    (FileSignature)0x00220022,
    (FileSignature)0x00270027,
    (FileSignature)0x00280029,
    (FileSignature)0x003C003E,
    (FileSignature)0x005B005D,
    (FileSignature)0x007B007D,
    (FileSignature)0x00AB00BB,
    (FileSignature)0x20182019,
    (FileSignature)0x201C201D,
    (FileSignature)0x2039203A,
    (FileSignature)0x2E262E27,
    (FileSignature)0x23082309,
    (FileSignature)0x230A230B
  };

  /// <summary>
  /// ASCII uppercase is lowered by setting bit 0x20, so 'A' (0x41) becomes 0x61 'a'. Non-ASCII
  /// input goes to char.ToLower, which uses the current culture. Other ASCII is returned unchanged.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static char ToLowerChar(char c)
  {
    if (c >= 'A' && c <= 'Z') return (char)((uint)c | 0x20u);
    if (c > 127) return char.ToLower(c);
    return c;
  }

  /// <summary>
  /// Uses the same ASCII bit trick as ToLowerChar, but non-ASCII input goes through
  /// StringHelpers.InvariantText.ToLower instead of char.ToLower.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static char ToLowerUsingCulture(char value)
  {
    if (value >= 'A' && value <= 'Z') return (char)((uint)value | 0x20u);
    if (value > 127) return StringHelpers.InvariantText.ToLower(value);
    return value;
  }

  /// <summary>
  /// char.IsDigit accepts any Unicode decimal digit, not only '0' to '9'.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static bool IsDecimalDigit(char value)
  {
    return char.IsDigit(value);
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static bool IsUpperCaseChar(char value)
  {
    return char.IsUpper(value);
  }

  /// <summary>
  /// Setting bit 0x20 folds 'A'-'Z' onto 'a'-'z', so one range check covers both cases. For
  /// example, '[' (0x5B) becomes 0x7B, which is above 'z', and '@' (0x40) becomes 0x60, which is
  /// below 'a'.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static bool IsAsciiLetter(char c)
  {
    if ((c |= ' ') <= 'z') return c >= 'a';
    return false;
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static bool IsHexDigit(char c)
  {
    if (c < '0') return false;
    // Digits already have bit 0x20 set, so they stay as they are, while 'A'-'F' fold onto 'a'-'f'.
    // ':' (0x3A) fails both tests, and 'G' (0x47) becomes 0x67, which is above 'f'.
    if ((c |= ' ') <= 'f') return c >= 'a' || c <= '9';
    return false;
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static void SplitIntoChars(FileSignature c, out char high, out char low)
  {
    // The shift is done on int, so the mask is needed to drop sign bits. low keeps only the bottom
    // 16 bits.
    high = (char)((uint)((int)c >> 16) & 0xFFFFu);
    low = (char)c;
  }

  /// <summary>
  /// A value above 0xFFFF does not fit in one char. ToChar and the single-char path of ToText keep
  /// only its lower 16 bits.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static bool IsSupplementary(LineBreakChar c)
  {
    return (uint)c > 65535u;
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static char ToChar(LineBreakChar c)
  {
    return (char)c;
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static unsafe string ToText(LineBreakChar c)
  {
    if (IsSupplementary(c))
    {
      // Swap high and low 16-bit parts in one operation
      uint s = (((uint)c << 16) & 0xFFFF0000u) | (((uint)c >> 16) & 0xFFFFu);
      // After the swap, with little-endian memory layout, the first char of the two-char string is
      // the value's upper 16 bits and the second is its lower 16 bits.
      return new string((char*)&s, 0, 2); 
    }
    return new string((char)c, 1);
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static bool TryGetRange(in IntegerRange<int> range, StringSegment segment, out int first, out int second, out int third)
  {
    // An empty segment sets all three outputs to zero and returns false without calling range.
    // Otherwise the range is decomposed against the segment's length.
    if (segment.IsEmpty)
    {
      first = (second = (third = 0));
      return false;
    }
    return range.TryDecompose(segment.Length, out first, out second, out third);
  }

  /// <summary>
  /// This and the following wrappers map a null string to StringSegment.Empty. Otherwise they pass
  /// start, length or mask unchanged to the matching StringSegment constructor.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static StringSegment WrapString(string? text)
  {
    if (text != null) return new StringSegment(text);
    return StringSegment.Empty;
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static StringSegment WrapStringFrom(string? text, int start)
  {
    if (text != null) return new StringSegment(text, start);
    return StringSegment.Empty;
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static StringSegment WrapStringRange(string? text, int start, int length)
  {
    if (text != null) return new StringSegment(text, start, length);
    return StringSegment.Empty;
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static StringSegment WrapStringWithMask(string? text, int start, uint mask)
  {
    if (text != null) return new StringSegment(text, start, mask);
    return StringSegment.Empty;
  }
}
