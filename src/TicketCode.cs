using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json.Serialization;

public class ProductRecord
{
    public const string Prefix = "pai";

    private Uint128Value primary;

    public Uint128Value Primary
    {
        get => primary;
        protected set => primary = value;
    }

    private TicketCode secondary;

    [JsonPropertyName("")]
    public TicketCode Secondary
    {
        get => secondary;
        set => secondary = value;
    }

}
public sealed class TicketCode
{
    public const int GroupSize = 6;

    public const int ShortGroupSize = 5;

    public const int CodeLength = 30;

    public const string Separator = "-";

    public const char SeparatorChar = '-';

    public const string Alphabet = "123456ABCDEF789GHIZXYTERQWSL09";

    public static readonly DateTime Epoch = new(2012, 1, 1);

    private readonly string decoded;

    private readonly string normalized;

    #region Value

    public ResultCode3 Category => category;

    private readonly ResultCode3 category;

    public Stage4 Variant => variant;

    private readonly Stage4 variant;

    public int Width => width;

    private readonly int width;

    public int Height => height;

    private readonly int height;

    #endregion
    #region Filter

    public ComponentAddress Identity => new(Category, Variant);

    public MajorMinor Dimensions => new(Width, Height);

    public Reference Descriptor => new(Identity, Dimensions);

    #endregion

    public Stamp Schedule => schedule;

    private readonly Stamp schedule;
    public Priority5 ScheduleKind => Schedule.Category;
    public long ScheduleTicks => Schedule.Ticks;

    public ScopeInfo Extension => extension;

    private readonly ScopeInfo extension;
    public Modifiers ExtensionKind => Extension.Scope;
    public byte? ExtensionValue => Extension.Tag;

    public SignedToken Summary => new(Variant, ScheduleKind, ScheduleTicks, ExtensionKind, ExtensionValue);

    public Visibility Features => features;

    private readonly Visibility features;

    public Toggle Tier => tier;

    private readonly Toggle tier;

    public static Reference Describe(string code, ResultCode3 category = ResultCode3.None)
    {
        Reference reference = default;
        ComponentAddress address = new(category, Stage4.None);
        try
        {
            TicketCode ticket = new(code, UShortConverter.ToInt(category));

            address.Category = ticket.Category;
            address.Slot = ticket.Variant;
            reference.Revision = new MajorMinor(ticket.Width, ticket.Height);
        }
        catch
        {
        }

        reference.Origin = address;
        return reference;
    }

    public TicketCode(string decodedCode, string normalizedCode, ResultCode3 category, Stage4 variant, int width, int height,
        Priority5 scheduleKind = default, long scheduleTicks = 0L, Modifiers extensionKind = default,
        Visibility features = default, Toggle tier = default, byte extensionValue = 0)
    {
        decoded = decodedCode;
        normalized = normalizedCode;
        this.category = category;
        this.variant = variant;
        this.width = width;
        this.height = height;
        this.features = features;
        this.tier = tier;

        schedule = new(scheduleKind, scheduleTicks);
        var kind = extensionKind;
        byte? tag = !EnumHelpers.HasFlag(features, Visibility.Tagged) ? null : extensionValue;
        extension = new(kind, tag);
    }

    public TicketCode(string code, int keyIndex = 0)
    {
        normalized = NormalizeInput(code);
        decoded = Encode(normalized, keyIndex);
        var categoryValue = (int)NumericConversions.ParseBase(decoded[12..16], 16);


        category = UShortConverter.FromInt32(categoryValue);
        var scheduleKind = decoded[21] switch
        {
            '7' => Priority5.Count,
            'B' => Priority5.Date,
            'E' => Priority5.Quota,
            _ => Priority5.None
        };
        long scheduleTicks = 0;
        if (scheduleKind is not Priority5.None)
            scheduleTicks = scheduleKind switch
            {
                Priority5.Count => NumericConversions.ParseBase(decoded[10..12] + decoded[20] + decoded[22], 16),
                Priority5.Date => Epoch.AddDays(NumericConversions.ParseBase(decoded[10..12] + decoded[20] + decoded[22], 16)).Ticks,
                Priority5.Quota => NumericConversions.ParseBase(decoded[10..12] + decoded[20] + decoded[22], 16),
                _ => 0
            };
        else
            scheduleTicks = 0;

        schedule = new(scheduleKind, scheduleTicks);

        var sizeDigits = System.Convert.ToString(NumericConversions.ParseBase(decoded[18..20], 16));
        if (sizeDigits.Length > 2)
        {
            width = MathHelper.ParseInt32(sizeDigits[..2], 0, 0xA, false);
            height = MathHelper.DigitValue(sizeDigits[2]);
        }
        else
        {
            width = MathHelper.DigitValue(sizeDigits[0]);
            height = MathHelper.DigitValue(sizeDigits[1]);
        }

        var position = MathHelper.ReduceDigits(categoryValue + Width + Height, 9u, 10);

        variant = (Stage4)NumericConversions.ParseBase(decoded.Substring(1 + position - 1, 1), 16);

        var extensionHex = "";
        if (position is 9) extensionHex = decoded[8..9];
        else extensionHex = decoded.Substring(position + 1, 1);
        extensionHex += decoded[16..17];
        var extensionKind = (Modifiers)NumericConversions.ParseBase(extensionHex, 16);

        byte? extensionValue = default;
        var tierChar = position is 5 or 4 ? decoded[7] : decoded[5];
        tier = (Toggle)(tierChar - 0x46);
        if (Tier >= Toggle.On)
        {
            var featuresHex = "";
            if (position < 7) featuresHex = decoded[8..10];
            else featuresHex = decoded[1..3];

            features = (Visibility)NumericConversions.ParseBase(featuresHex, 16);


            if (EnumHelpers.HasFlag(Features, Visibility.Tagged))
            {
                int high = 0, low = 0;
                if (position < 3)
                {
                    high = decoded[4];
                    low = decoded[6];
                }
                else if (position is 3)
                {
                    high = decoded[1];
                    low = decoded[2];
                }
                else if (position is 4)
                {
                    high = decoded[3];
                    low = decoded[6];
                }
                else if (position >= 5)
                {
                    high = decoded[3];
                    low = decoded[4];
                }

                extensionValue = (byte?)(high * 16 + low);
            }
        }

        extension = new(extensionKind, extensionValue);
    }

    public static string Encode(string value, int keyIndex = 0)
    {
        var expanded = NumericConversions.ToBaseString(value.Replace(Separator, "").ToUpper(), 36, 16, true, 1, '0')
            .PadLeft(38, '0');
        StringBuilder head = new(), tail = new();
        head.Append(expanded, 0, 2);
        tail.Append(expanded, 2, 3);
        head.Append(expanded, 5, 4);
        tail.Append(expanded, 9, 8);
        head.Append(expanded, 17, 9);
        tail.Append(expanded, 26, 2);
        head.Append(expanded, 28, 1);
        tail.Append(expanded, 29, 9);


        var headText = head.ToString();
        var decrypted = CryptoHelper.DecryptBase64ToString(StringEncodingHelper.DecodeAsciiString(tail.ToString()) + "=",
            CryptoHelper.CreateSymmetricAlgorithm(Phase.Final, false), Encoding.UTF8.GetBytes(DeriveKey(keyIndex)),
            BrandConstants.DataBytes.ToArray(), default);
        StringBuilder result = new();
        result.Append(headText, 0, 5);
        result.Append(decrypted, 0, 3);
        result.Append(headText, 5, 7);
        result.Append(decrypted, 3, 4);
        result.Append(headText, 12, 4);
        return result.ToString();
    }

    public override string ToString() => normalized;

    public string Format(ProcessingStage stage)
        => stage switch
        {
            ProcessingStage.Raw => decoded,
            ProcessingStage.RawGrouped => Group(decoded, 5),
            ProcessingStage.Grouped => Group(normalized, ShortGroupSize),
            ProcessingStage.WideGrouped => Group(normalized, ShortGroupSize + 1),
            _ => normalized,
        };

    #region ForMethod

    public static bool TryParse(string text, out Category2 result, out TicketCode ticket, ResultCode3? category = null, MajorMinor? dimensions = null)
    {
        ticket = null;
        result = Category2.Empty;
        if (StringHelpers.IsNullOrEmptyText(text)) return false;
        if (text.Length < CodeLength)
        {
            result = Category2.TooShort;
            return false;
        }

        try
        {
            if (CountValidChars(text) is not 30)
            {
                result = Category2.Malformed;
                return false;
            }

            #region ReadCode

            try
            {
                ticket = new(text, (ushort)(category ?? 0));
            }
            catch
            {
                result = Category2.Malformed;
                return false;
            }

            #endregion

            #region ValidateCode

            if (!Validate(ticket, out var reason, category, dimensions))
            {
                result = reason;
                return false;
            }

            #endregion

            #region MatchCode

            if (ticket.Variant is Stage4.None)
                return false;

            if (ticket.Schedule.HasDate)
            {
                result = Category2.Expired;
                return false;
            }

            #endregion
        }
        catch
        {
            return false;
        }

        result = Category2.None;
        return true;
    }


    public static bool Validate(TicketCode ticket, out Category2 result, ResultCode3? category = null, MajorMinor? dimensions = null)
    {
        result = Category2.None;
        if (ticket == null)
        {
            result = Category2.Empty;
            return false;
        }

        if (category.HasValue && category != ticket.Category)
        {
            result = Category2.CategoryMismatch;
            return false;
        }

        if (dimensions.HasValue && dimensions.Value != ticket.Dimensions)
        {
            result = Category2.VersionMismatch;
            return false;
        }

        return true;
    }

    public static string DeriveKey(int keyIndex = 0) => Decoder2.Decode("");

    public static string Group(string value, int size = GroupSize, string separator = "-")
        => StringHelpers.InsertEvery(value, separator, size, ValidationLevel.None);

    public static string GroupUpper(string value) => Group(value.ToUpperInvariant());

    public static string NormalizeInput(string value, string fallback = "") => value?.Replace("-", "")
        .ToUpperInvariant() ?? fallback;

    public static bool TryCreate(string text, out TicketCode code, out Exception error)
    {
        try
        {
            code = new(text);
            error = null;
            return true;
        }
        catch (Exception ensure)
        {
            code = null;
            error = ensure;
            return false;
        }
    }

    #endregion

    internal static int CountValidChars(string text)
        => SpanUtilities.CountWhere(text.AsSpan(), z => ((ReadOnlySpan<char>)CharUtil.PunctuationSetM).Contains(z));
}

public class ClientInfo : SecureJsonModel
{
    public ClientInfo()
    {
        Version = VersionBounds.MinVersion;
    }

    public ClientInfo(ResultCode3 category, Version version, Stage4 variant, Spacer channel, Side capabilities, string displayName,
        string source, Level2? traits = null, string tag = null, uint reserved = 0)
    {
        CodeDescriptor = new Reference(category, variant, MajorMinor.FromSystemVersion(version));
        Channel = channel;
        Version = version;
        Capabilities = capabilities;

        Traits = (traits ?? 0) | ComputeTraits();


        DisplayName = displayName;
        Tag = tag;
        Source = source;
        ReservedFlags = reserved;
    }

    private Level2 ComputeTraits()
    {
        var traits = (Level2)0;
        if (PlatformInfo.Is64Bit)
            traits |= Level2.Is64Bit;
        if (EnumHelpers.HasFlag(Capabilities, Side.Service))
            traits |= Level2.Service;

        if (Environment.UserInteractive)
            traits |= Level2.Interactive;


        return traits;
    }

    private Reference codeDescriptor;

    [JsonPropertyName("")]
    public Reference CodeDescriptor
    {
        get => codeDescriptor;
        set => codeDescriptor = value;
    }

    private Side capabilities;

    [JsonPropertyName("")]
    public Side Capabilities
    {
        get => capabilities;
        set => capabilities = value;
    }

    private uint reservedFlags;

    [JsonPropertyName("")]
    public uint ReservedFlags
    {
        get => reservedFlags;
        set => reservedFlags = value;
    }

    private Spacer channel;

    [JsonPropertyName("")]
    public Spacer Channel
    {
        get => channel;
        set => channel = value;
    }

    private Level2 traits;

    [JsonPropertyName("")]
    public Level2 Traits
    {
        get => traits;
        set => traits = value;
    }

    private Version version;

    [JsonPropertyName("")]
    public Version Version
    {
        get => version;
        set => version = value;
    }

    public ushort BuildNumber => (ushort)CompareHelper.Max(Version?.Build ?? 0, 0);

    public ushort RevisionNumber => (ushort)CompareHelper.Max(Version?.Revision ?? 0, 0);

    private string displayName;

    [JsonPropertyName("")]
    public string DisplayName
    {
        get => displayName;
        set => displayName = value;
    }

    private string tag;

    [JsonPropertyName("")]
    public string Tag
    {
        get => tag;
        set => tag = value;
    }

    private string source;

    [JsonPropertyName("")]
    public string Source
    {
        get => source;
        set => source = value;
    }

    [JsonIgnore]
    public ResultCode3 Category
    {
        get => CodeDescriptor.HostName;
        set => CodeDescriptor = new(value, Variant, Dimensions);
    }

    [JsonIgnore]
    public MajorMinor Dimensions
    {
        get => CodeDescriptor.Revision;
        set => CodeDescriptor = new(Category, Variant, value);
    }

    [JsonIgnore]
    public Stage4 Variant
    {
        get => CodeDescriptor.PortNumber;
        set => CodeDescriptor = new(Category, value, Dimensions);
    }

    [JsonIgnore]
    public bool HasCategory => Category != ResultCode3.None;

    static ClientInfo()
    {
        DefaultInstance = new()
        {
            CodeDescriptor = Reference.Empty
        };
    }

    internal static readonly ClientInfo DefaultInstance;
}
public class RegionContext : SecureJsonModel, IDuplicatable<RegionContext>
{
    public RegionContext()
    {
    }

    public RegionContext(Uint128Value owner, ResourceLimits limits, PlatformInfo2 platform, string cultureName = null, string timeZoneId = null)
    {
        Owner = owner;
        Limits = limits;
        Platform = platform;
        CultureName = cultureName ?? CultureInfo.CurrentUICulture.Name;
        TimeZoneId = timeZoneId ?? TimeZoneInfo.Local.Id;
    }

    public RegionContext Clone() => new(Owner, Limits, Platform, CultureName, TimeZoneId);

    private Uint128Value owner;

    [JsonPropertyName("")]
    public Uint128Value Owner
    {
        get => owner;
        set => owner = value;
    }

    private string timeZoneId;

    [JsonPropertyName("")]
    public string TimeZoneId
    {
        get => timeZoneId;
        set => timeZoneId = value;
    }

    private string cultureName;

    [JsonPropertyName("")]
    public string CultureName
    {
        get => cultureName;
        set => cultureName = value;
    }

    private ResourceLimits limits = ResourceLimits.Default;

    [JsonPropertyName("")]
    public ResourceLimits Limits
    {
        get => limits;
        set => limits = value;
    }

    private PlatformInfo2 platform = PlatformInfo2.Default;

    [JsonPropertyName("")]
    public PlatformInfo2 Platform
    {
        get => platform;
        set => platform = value;
    }
}
public class ResourceLimits : SecureJsonModel
{
    public ResourceLimits()
    {
    }

    public ResourceLimits(DisplayMetrics display, long? memoryBytes = null, int? processorCount = null)
    {
        Display = display;
        MemoryBytes = memoryBytes ?? GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
        ProcessorCount = processorCount ?? Environment.ProcessorCount;
    }

    public static readonly ResourceLimits Default = new();

    private readonly long memoryBytes;

    [JsonPropertyName("")]
    public long MemoryBytes
    {
        get => memoryBytes;
        init => memoryBytes = value;
    }

    private readonly int processorCount;

    [JsonPropertyName("")]
    public int ProcessorCount
    {
        get => processorCount;
        init => processorCount = value;
    }

    private readonly DisplayMetrics display = DisplayMetrics.Empty;

    [JsonPropertyName("")]
    public DisplayMetrics Display
    {
        get => display;
        init => display = value;
    }
}
public class DisplayMetrics : SecureJsonModel
{
    public DisplayMetrics()
    {
    }

    private int width;
    private int height;
    private float scale;
    private int dpi;

    [JsonPropertyName("")]
    public int Width
    {
        get => width;
        init => width = value;
    }

    [JsonPropertyName("")]
    public int Height
    {
        get => height;
        init => height = value;
    }

    [JsonPropertyName("")]
    public float Scale
    {
        get => scale;
        init => scale = value;
    }

    [JsonPropertyName("")]
    public int Dpi
    {
        get => dpi;
        init => dpi = value;
    }

    public void Update(int? newDpi, float? newScale, int? newWidth, int? newHeight)
    {
        if (newDpi != null) dpi = (int)newDpi;

        if (newScale != null) scale = (float)newScale;

        if (newWidth != null) width = (int)newWidth;

        if (newHeight != null) height = (int)newHeight;
    }

    public static readonly DisplayMetrics Empty = new();
}
public class PlatformInfo2 : SecureJsonModel
{
    public PlatformInfo2()
    {
    }

    public PlatformInfo2(JobStatus status, Architecture? architecture = null, ChunkKind? flags = null, Version osVersion = null,
        string osDescription = null, string runtimeIdentifier = null)
    {
        this.architecture = architecture ?? RuntimeInformation.OSArchitecture;
        OperatingSystem = status;
        platformFlags = flags ?? DetectFlags();
        this.osVersion = osVersion ?? ExceptionHelper.InvokeOrDefault(() => Environment.OSVersion.Version, VersionBounds.MinVersion);
        this.osDescription = osDescription ?? RuntimeInformation.OSDescription;
        this.runtimeIdentifier = runtimeIdentifier ?? RuntimeInformation.RuntimeIdentifier;
    }

    public static readonly PlatformInfo2 Default = new();

    private static ChunkKind DetectFlags()
    {
        var flags = (ChunkKind)0;
        if (Environment.Is64BitOperatingSystem)
            flags |= ChunkKind.Is64BitOs;
        if (PlatformInfo.X86Intrinsics)
            flags |= ChunkKind.X86Intrinsics;

        return flags;
    }

    private readonly Architecture architecture;

    [JsonPropertyName("")]
    public Architecture Architecture
    {
        get => architecture;
        init => architecture = value;
    }

    private readonly JobStatus operatingSystem;

    [JsonPropertyName("")]
    public JobStatus OperatingSystem
    {
        get => operatingSystem;
        init => operatingSystem = value;
    }

    private readonly ChunkKind platformFlags;

    [JsonPropertyName("")]
    public ChunkKind PlatformFlags
    {
        get => platformFlags;
        init => platformFlags = value;
    }

    private readonly Version osVersion = VersionBounds.MinVersion;

    [JsonPropertyName("")]
    public Version OsVersion
    {
        get => osVersion;
        init => osVersion = value;
    }

    private readonly string osDescription;

    [JsonPropertyName("")]
    public string OsDescription
    {
        get => osDescription;
        init => osDescription = value;
    }

    private readonly string runtimeIdentifier;

    [JsonPropertyName("")]
    public string RuntimeIdentifier
    {
        get => runtimeIdentifier;
        init => runtimeIdentifier = value;
    }
}
public class ClientSession2 : SecureJsonModel, IAddressable
{
    public ClientSession2()
    {
    }

    public ClientSession2(ClientInfo client, RegionContext context, string token = null, Revision2 options = default)
    {
        Client = client;
        Context = context;
        Token = token;
        Options = options;
    }

    private static readonly string sessionKey = Decoder2.Decode("");

    public static readonly ClientSession2 Empty = new();

    private RegionContext context = new();

    [JsonPropertyName("")]
    public RegionContext Context
    {
        get => context;
        set => context = value;
    }

    private ClientInfo client = ClientInfo.DefaultInstance;

    [JsonPropertyName("")]
    public ClientInfo Client
    {
        get => client;
        set => client = value;
    }

    private string token;

    [JsonPropertyName("")]
    public string Token
    {
        get => token;
        set => token = value;
    }

    private Revision2 options;

    [JsonPropertyName("")]
    public Revision2 Options
    {
        get => options;
        set => options = value;
    }

    public ResultCode3 Category => Client.Category;

    public bool HasCategory => Category is not ResultCode3.None;

    public static ClientSession2 Parse(string text, bool strict = false) => DecryptFromText<ClientSession2>(text, sessionKey, strict);

    public string ToKey() => ToEncryptedText(sessionKey);
}
