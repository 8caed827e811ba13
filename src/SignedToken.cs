/*
 * Defines a packed, fixed-layout token whose raw memory is both its wire format and the data an
 * RSA signature covers, plus small value types for its timing and scope parts. A token is built
 * from a kind, a category, a timestamp, a scope and an optional tag. It can be read back from
 * bytes or from a hex string of exactly twice its size, and VerifySignature checks it against a
 * public key assembled from static strings. Stamp and ScopeInfo split the token into its timing
 * and scope halves, and DateOffset pairs a date with an offset for day- or hour-based stamps.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text.Json.Serialization;

/// <summary>
/// Sequential layout with Pack = 1 keeps the fields in declaration order without padding, so Bytes,
/// TryRead and the hex form all agree on one byte sequence; reordering or adding fields changes
/// that format and invalidates any signature made over the old bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public record struct SignedToken : IDefaultProvider<SignedToken>, IParsable<SignedToken>, IAddressable
{
    readonly byte _Kind;
    readonly Modifiers _Scope;
    readonly byte _Tag;
    /// <summary>
    /// The top bit flags whether a tag was given and the low seven bits hold the category; for tag
    /// 5 and category 3 it is 0b1000_0011, while a null tag leaves 3 and Tag reads null. Category
    /// values must fit in seven bits.
    /// </summary>
    readonly byte _CategoryBits;
    readonly long _Timestamp;

    public static SignedToken CreateDefault() => default;
    static SignedToken IDefaultProvider<SignedToken>.Default => CreateDefault();
    public SignedToken(Stage4 kind, Stamp stamp, ScopeInfo header)
    : this(kind, stamp.Category, stamp.Ticks, header.Scope, header.Tag) { }
    public SignedToken(Stage4 kind, Priority5 category, long timestamp = 0, Modifiers scope = default, byte? tag = default)
    {
        _Kind = (byte)kind;
        Timestamp = timestamp;
        Scope = scope;
        // A null tag stores 0 here; only the flag bit in _CategoryBits tells a real 0 from no tag.
        _Tag = tag.GetValueOrDefault();
        _CategoryBits = (byte)((tag.HasValue ? 0b1000_0000 : 0) | (byte)category);
    }
    public static bool TryRead(ReadOnlySpan<byte> data, out SignedToken result)
    {
        ReadOnlySpan<byte> ptr_data = data;
        result = default;
        // Shorter input fails; longer input is accepted and only its leading bytes are read.
        if (ptr_data.Length < Unsafe.SizeOf<SignedToken>()) return false;
        result = MemoryMarshal.Read<SignedToken>(ptr_data);
        return true;
    }

    [JsonPropertyName("")]
    public Stage4 Kind { get => (Stage4)_Kind; init => _Kind = (byte)value; }
    [JsonPropertyName("")]
    public Modifiers Scope { get => _Scope; init => _Scope = value; }
    public byte? Tag => HasTag ? _Tag : null;
    public ScopeInfo Header => new ScopeInfo(Scope, Tag);
    bool HasTag => (_CategoryBits & 0b1000_0000) == 0b1000_0000;
    public Priority5 Category => (Priority5)(byte)(_CategoryBits & 0b0111_1111);
    [JsonPropertyName("")]
    public long Timestamp { get => _Timestamp; init => _Timestamp = value; }
    public Stamp Stamp => new Stamp(Category, Timestamp);

    public static bool TryParse(string s, IFormatProvider provider, out SignedToken result)
    {
        result = default;
        // The length is checked before decoding, so only a string of exactly two hex digits per
        // struct byte can succeed; provider is ignored.
        if (StringHelpers.IsNullOrEmptyText(s) || s.Length != Unsafe.SizeOf<SignedToken>() * 2) return false;
        byte[] data;
        try
        {
            data = Convert.FromHexString(s);
        }
        catch (FormatException)
        {
            // Non-hex characters make FromHexString throw, which becomes a false result here.
            return false;
        }
        return TryRead(data, out result);
    }
    public static SignedToken Parse(string s, IFormatProvider provider = null)
    {
        if (TryParse(s, provider, out SignedToken result)) return result;
        throw new FormatException();
    }

    public bool IsValid => Enum.IsDefined(Kind) && Enum.IsDefined(Scope) && Enum.IsDefined(Category);
    /// <summary>
    /// Reinterprets the first four bytes of the struct, starting at _Kind, as one uint in the
    /// machine's byte order.
    /// </summary>
    public unsafe uint RawValue => *(uint*)Unsafe.AsPointer(ref Unsafe.AsRef(in _Kind));
    /// <summary>
    /// Span over the struct's memory from _Kind through the last field; these are the bytes a
    /// signature is checked against.
    /// </summary>
    public ReadOnlySpan<byte> Bytes => MemoryMarshal.CreateReadOnlySpan(ref Unsafe.AsRef(in _Kind), Unsafe.SizeOf<SignedToken>());

    public static RSASignaturePadding SignaturePadding => RSASignaturePadding.Pkcs1;

    public bool VerifySignature(ReadOnlySpan<byte> receiptSignature)
    {
        // An empty signature returns false without loading the key.
        if (receiptSignature.IsEmpty) return default;
        try
        {
            using RSACryptoServiceProvider crypt = new();
            // The key is rebuilt from KeyXml inside an RSAKeyValue element on every call.
            crypt.FromXmlString("<RSAKeyValue>"
                 + KeyXml
                 + "</RSAKeyValue>");
            return crypt.VerifyData(Bytes, receiptSignature, HashAlgorithm, SignaturePadding);
        }
        catch
        {
            // Any exception, including malformed key XML, yields false instead of propagating.
            return default;
        }
    }

    public static readonly string KeySuffix = StringHelpers.WrapWithTag("SafeguardsKey", "PublicKey", true, true);
    public static readonly string KeyXml = string.Concat(StringHelpers.WrapWithTag("pubkey", "guardform", true, true), KeySuffix);
    public static readonly HashAlgorithmName HashAlgorithm = HashAlgorithmName.SHA256;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public record struct Stamp : IDefaultProvider<Stamp>
{
    readonly long _Ticks;
    readonly Priority5 _Category;

    public static Stamp CreateDefault() => default;
    static Stamp IDefaultProvider<Stamp>.Default => CreateDefault();
    public Stamp(Priority5 category = default, long ticks = 0)
    {
        Category = category;
        Ticks = ticks;
    }

    [JsonPropertyName("")]
    public long Ticks { get => _Ticks; init => _Ticks = value; }
    [JsonPropertyName("")]
    public Priority5 Category { get => _Category; init => _Category = value; }
    /// <summary>
    /// A zero category counts as no stamp.
    /// </summary>
    public bool HasValue => (byte)Category != 0;
    public bool HasDate
    {
        get
        {
            // True only for a Date-category stamp whose date is earlier than the current UTC time;
            // Date is read once and captured in d.
            return CoreHelpers.AssignOut(Date, out UnixTimestamp? d).HasValue
                   && UnixTimestamp.GreaterThan(UnixTimestamp.UtcNow, d.Value);
        }
    }
    public bool IsSpecial => Category is Priority5.Days or Priority5.Date
                                      or Priority5.Months;
    public UnixTimestamp? Date
    {
        get
        {
            // Ticks are treated as a UTC time only for the Date category; every other category
            // yields null.
            return Category is Priority5.Date
                ? UnixTimestamp.FromTicks(Ticks, DateTimeKind.Utc)
                : default;
        }
    }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public record struct ScopeInfo : IDefaultProvider<ScopeInfo>
{
    readonly Modifiers _Scope;
    readonly byte? _Tag;

    public static ScopeInfo CreateDefault() => default;
    static ScopeInfo IDefaultProvider<ScopeInfo>.Default => CreateDefault();
    public ScopeInfo(Modifiers scope = default, byte? tag = default)
    {
        Scope = scope;
        Tag = tag;
    }

    [JsonPropertyName("")]
    public Modifiers Scope { get => _Scope; init => _Scope = value; }
    [JsonPropertyName("")]
    public byte? Tag { get => _Tag; init => _Tag = value; }
}

public record struct DateOffset
{
    readonly UnixTimestamp _Date;
    readonly int _Offset;

    public DateOffset(UnixTimestamp date, int offset)
    {
        _Date = date;
        _Offset = offset;
    }

    public UnixTimestamp Date => _Date;
    public int Offset => _Offset;

    public static DateOffset ForStamp(Stamp stamp, UnixTimestamp date = default, int offset = 0)
    {
        // Only Days and Hours stamps produce a value; any other category returns default, and the
        // stamp's ticks are not used either way.
        if (stamp.Category is not (Priority5.Days or Priority5.Hours)) return default;
        return new DateOffset(date, offset);
    }
}
