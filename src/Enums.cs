using System;

public enum FileAccessFlags : byte
{
    None = 0,
    Read = 1,
    Write = 2,
    Append = 4,
    Create = 8,
    Shared = 16,
    ReadOnly = 1,
    WriteOnly = 2,
    ReadShared = 4,
    WriteShared = 8,
    Exclusive = 16,
    ReadWrite = 6,
    AppendCreate = 12,
    Archive = 24,
    ReadWriteAppend = 14,
    Standard = 7,
    Full = 15,
    Extended = 30,
    AllAccess = 31,
    Days = 1,
    Hours = 2,
    Minutes = 4,
    Seconds = 8,
    Milliseconds = 16,
}

public enum JobStatus : byte
{
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Unknown = 0,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Pending = 1,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Running = 2,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Paused = 3,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Succeeded = 4,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Failed = 5,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    Cancelled = 6,
    [FormattedText("", "", "", '\u200B', "", "", "", default(CodeKind))]
    TimedOut = 7,
}

public enum PermissionFlags : byte
{
    None = 0,
    Low = 1,
    Medium = 2,
    High = 4,
    Critical = 8,
    IncludePrefix = 16,
    IncludeSuffix = 32,
    EnlosingText = 64,
    Abbreviated = 8,
    Extended = 128,
}

public enum SortOrder2 : byte
{
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Default = 0,
    Both = 3,
    [FormattedText("", "", '&', default(CodeKind), Priority = 1)]
    [StringValue("")]
    Ascending = 1,
    [FormattedText("", "", '^', default(CodeKind), Priority = 3)]
    [StringValue("")]
    Descending = 3,
    [FormattedText("", "", '$', default(CodeKind), Priority = 5)]
    [StringValue("")]
    Natural = 5,
    [FormattedText("", "", '=', default(CodeKind), Priority = 7)]
    [StringValue("")]
    Custom = 15,
    [FormattedText("", "", '&', default(CodeKind), Key = "", Priority = 2)]
    [StringValue("")]
    AscendingFolded = 17,
    [FormattedText("", "", '^', default(CodeKind), Key = "", Priority = 4)]
    [StringValue("")]
    DescendingFolded = 19,
    [FormattedText("", "", '$', default(CodeKind), Key = "", Priority = 6)]
    [StringValue("")]
    NaturalFolded = 21,
    [FormattedText("", "", '=', default(CodeKind), Key = "", Priority = 8)]
    [StringValue("")]
    CustomFolded = 31,
}

public enum Priority4 : int
{
    Zero = 0,
    One = 1,
    Two = 2,
    Three = 3,
}

public enum ViewOptions : short
{
    None = 0,
    Top = 1,
    Bottom = 2,
    Left = 4,
    Right = 8,
    Center = 16,
    Middle = 32,
    Fill = 64,
    Stretch = 128,
    Wrap = 256,
    Clip = 512,
    Scroll = 1024,
    Tile = 2048,
    Snap = 4096,
    Horizontal = 31,
    Vertical = 63,
    Corners = 384,
    Edges = 7680,
    Everything = 8127,
}

public enum DisplayMode : ushort
{
    None = 0,
    BuiltInLinks = None,
    Alpha = 1,
    Beta = 2,
    Gamma = 4,
    Delta = 8,
    Epsilon = 16,
    AlphaBeta = 3,
    AlphaGamma = 7,
    Sigma = 24,
    Theta = 9,
    Omega = 22,
    Mask = 31,
}

public enum ColorModel : int
{
    None = 0,
    [FormattedText("", "", 'C', default(CodeKind), Priority = 1)]
    Cyan = 1,
    [FormattedText("", "", 'M', default(CodeKind), Priority = 2)]
    Magenta = 2,
    [FormattedText("", "", 'A', default(CodeKind), Priority = 3)]
    Alpha = 4,
    [FormattedText("", "", 'U', default(CodeKind), Priority = 4)]
    Uniform = 8,
    [FormattedText("", "", 'B', default(CodeKind), Priority = 5)]
    Black = 16,
    Bits32 = 32,
    Bits64 = 64,
    Bits128 = 128,
    Wide = 128,
    Pair = 3,
    Triple = 7,
    Quad = 31,
    Full = 255,
    All = Full,
}

public enum AccessLevel : int
{
    None = 0,
    Low = 1,
    Normal = 2,
    Elevated = 4,
    High = 8,
    HighPlus = 12,
    Admin = 16,
    Owner = 32,
    Root = 64,
    Superuser = 96,
}

public enum ExportMode : int
{
    None = 0,
    Single = 1,
    Double = 2,
    Triple = 4,
    Enabled = 8,
    Suppressed = 16,
    Cancelable = 32,
    Immediate = 64,
    Restarting = 128,
    Force = 256,
}

public enum StorageLocation : int
{
    None = 0,
    User = 1,
    Roaming = 2,
    Machine = 4,
    WorkDir = 8,
    Environment = 8,
    AppDir = 16,
    Temp = 32,
    ResettableSettings = 7,
    All = 31,
}

public enum BufferState : int
{
    None = 0,
    Low = 1,
    Middle = 2,
    High = 4,
    Max = 8,
    Reserved = 16,
    Extended = 24,
    Overflow = 32,
    IncludeTokens = 1,
    AllowZeroLength = 2,
}

public enum PathStyle : byte
{
    None = 0,
    Regular = None,
    [FormattedText("", "", 'S', default(CodeKind))]
    Link = 1,
    SymbolicLink = Link,
    [FormattedText("", "", 'J', default(CodeKind))]
    Junction = 2,
    [FormattedText("", "", 'R', default(CodeKind))]
    Other = 3,
}

public enum WorkerState : byte
{
    Idle = 0,
    Starting = 1,
    Running = 2,
    Stopping = 3,
    Stopped = 4,
    Faulted = 5,
}

public enum FileSignature : int
{
    Png = 2228258,
    Jpeg = 2555943,
    Gif = 2621481,
    Bmp = 3932222,
    Tiff = 5963869,
    Ico = 8061053,
    Wav = 11206843,
    Zip = 538451993,
    Pdf = 538714141,
    Gzip = 540614714,
    Rar = 774254119,
    Mp3 = 587735817,
    Ogg = 587866891,
    AngleBrackets = 3932222,
    UseColonBrackets = 5963869,
}

public enum AccessMode : int
{
    None = 0,
    Links = 1,
    FollowLink = 2,
    Final = 4,
    Delete = 8,
    AnyLink = 3,
    RecurseLinks = 7,
    ResolveDirectoryLink = Links,
    ResolveSymbolicLink = FollowLink,
    Admin = 11,
    Maximum = 15,
}

public enum Capabilities : int
{
    None = 0,
    Bit1 = 1,
    Bit2 = 2,
    Bit3 = 4,
    Bit4 = 8,
    Bit5 = 16,
    Bit6 = 32,
    Bit7 = 64,
    Bit8 = 128,
    Bit9 = 256,
    Bit10 = 512,
    Bit11 = 1024,
    Bit12 = 2048,
    Bit13 = 4096,
    Bit14 = 8192,
    Bit15 = 16384,
    Bit16 = 32768,
    Bit17 = 65536,
    LowGroup = 60,
    MidGroup = 640,
    MixedGroup = 700,
    HighGroup = 30720,
    SmallGroup = 28,
    WideGroup = 130012,
    PairGroup = 960,
    BlockGroup = 99264,
    AllButTwo = 131068,
    AllButOne = 131070,
    AllBits = 131071,
}

public enum Level2 : int
{
    None = 0,
    Trace = 1,
    Debug = 2,
    Info = 4,
    Warning = 8,
    Error = 16,
}

public enum Mode : int
{
    Default = 0,
    Standard = 0,
    Strict = 1,
    Loose = 2,
    Custom = 3,
    PreOrder = 0,
    Any = PreOrder,
    InOrder = 1,
    PostOrder = 2,
    DirectoriesOnly = PostOrder,
    BreadthFirst = 3,
}

public enum BorderStyle : byte
{
    [FormattedText("", "", '⌜', default(CodeKind))]
    None = 0,
    [FormattedText("", "", '⌝', default(CodeKind))]
    Single = 1,
    [FormattedText("", "", '⌟', default(CodeKind))]
    Double = 2,
    [FormattedText("", "", '⌞', default(CodeKind))]
    Rounded = 3,
}

public enum Phase3 : int
{
    Start = 0,
    Middle = 1,
    End = 2,
    Done = 3,
}

public enum Permission : int
{
    None = 0,
    Read = 1,
    Write = 2,
    Execute = 4,
    Delete = 8,
    ReadWrite = 7,
}

public enum ErrorCode : int
{
    Success = 0,
    Failure = 1,
    InvalidArgument = 2,
    NotFound = 3,
    Denied = 4,
    Timeout = 5,
    Conflict = 6,
    Exhausted = 7,
    Unavailable = 8,
    Internal = 9,
    NotSupported = 10,
    Corrupt = 11,
    Cancelled = 12,
    Aborted = 13,
    Overflow = 14,
    Underflow = 15,
    Precondition = 16,
    Range = 17,
    Format = 18,
    Encoding = 19,
    Io = 26,
    Network = 27,
    Auth = 28,
    Quota = 29,
    Deprecated = 30,
    Retry = 31,
    Fatal = 32,
    Warning = 33,
}

public enum Category2 : int
{
    [FormattedText(Alternate = "")]
    General = 0,
    [FormattedText(Alternate = "")]
    Text = 1,
    [FormattedText(Alternate = "")]
    Number = 2,
    [FormattedText(Alternate = "")]
    Date = 3,
    [FormattedText(Alternate = "")]
    Image = 4,
    [FormattedText(Alternate = "")]
    Audio = 5,
    [FormattedText(Alternate = "")]
    Video = 6,
}

public enum RenderFlags2 : short
{
    None = 0,
    Root = 1,
    Home = 2,
    DriveRelative = 4,
    Drive = 8,
    Unc = 16,
    Device = 32,
    LongDrive = 64,
    LongUnc = 128,
    LongDevice = 256,
    Current = 512,
    Parent = 1024,
    Name = 2048,
    Stream = 4096,
    Mask = 8192,
    ClipMask = 12800,
    Styled = 16160,
    Framed = 14336,
    Minimal = 14,
    Compact = 142,
    Expanded = 15872,
    Complete = 16289,
}

public enum Stage5 : int
{
    Init = 0,
    Load = 1,
    Process = 2,
    Save = 3,
    Close = 4,
}

public enum Visibility : byte
{
    None = 0,
    Hidden = 1,
    Visible = 2,
    Collapsed = 4,
    Dimmed = 8,
    Highlighted = 16,
    Selected = 32,
    Focused = 64,
    Pinned = 128,
}

public enum Toggle : int
{
    Off = 0,
    On = 1,
}

public enum FontStyle2 : int
{
    None = 0,
    Regular = 0,
    [FormattedText("", 'B', default(CodeKind))]
    Bold = 1,
    [FormattedText("", 'I', default(CodeKind))]
    Italic = 2,
    [FormattedText("", 'U', default(CodeKind))]
    Underline = 4,
    [FormattedText("", 'S', default(CodeKind))]
    Strikethrough = 8,
    [FormattedText("", 'C', default(CodeKind))]
    Capital = 16,
    [FormattedText("", 'L', default(CodeKind))]
    Small = 256,
}

public enum Revision2 : ulong
{
    First = 0ul,
    Second = 1ul,
}

public enum Option3 : int
{
    None = 0,
    Verbose = 1,
    Quiet = 2,
    Force = 4,
    DryRun = 8,
    Recursive = 16,
    Hidden = 32,
    Confirm = 64,
    UseStorageUnit = 1,
    Decimal = 1,
    OmitUnit = 2,
    Bits = 2,
    SIMetricPrefix = 4,
    PrefixOnly = 4,
    IncludeSeparator = 8,
    SIPlural = 16,
    ShortUnit = 32,
    Compact = 32,
    AlternateFormat = 64,
}

public enum KeyCode : byte
{
    None = 0,
    Escape = 1,
    Tab = 2,
    Enter = 3,
    Space = 4,
    Backspace = 5,
    Delete = 6,
    Home = 7,
    Begin = 7,
    End = 8,
    PageUp = 9,
    PageDown = 10,
    Insert = 11,
    Left = 12,
    Right = 13,
    Up = 14,
    Down = 15,
    Cancel = 15,
    Menu = 16,
    Extra = 231,
    Extra2 = 232,
    Max = 255,
}

public enum Channel3 : byte
{
    None = 0,
    File = 1,
    Directory = 2,
    UnixStyle = 4,
    Triple = 3,
    TrailingSeparator = 8,
    Rooted = 16,
    DriveRooted = 32,
    Relative = 64,
    Simple = 128,
    Fourteen = 40,
}

public enum Alias : byte
{
    Zero = 0,
    ZeroAlt = 0,
    ZeroAlt2 = 0,
    One = 1,
    OneAlt = 1,
    Two = 2,
    TwoAlt = 2,
    TwoAlt2 = 2,
    TwoAlt3 = 2,
    Full = 2,
}

public enum Flags : int
{
    None = 0,
    Flag1 = 1,
    Flag2 = 2,
    Flag3 = 4,
    Flag4 = 8,
    Flag5 = 16,
    Flag6 = 32,
    Flag7 = 64,
}

public enum Mask : int
{
    None = 0,
    Low = 1,
    Mid = 2,
    High = 4,
    Top = 8,
    Extended = 16,
    Lower = 7,
    Full = 31,
}

public enum Scope : int
{
    None = 0,
    Local = 1,
    Shared = 2,
    Global = 4,
}

public enum Result3 : int
{
    Success = 0,
    Partial = 1,
    Failure = 2,
}

public enum Opcode : int
{
    Nop = 0,
    Load = 1,
    Store = 2,
    Add = 3,
    Subtract = 4,
    Multiply = 5,
    Divide = 6,
    Jump = 7,
    JumpIfZero = 7,
    JumpIfNotZero = 7,
    Call = 8,
    CallIndirect = 8,
    Return = 9,
    Push = 10,
    Pop = 10,
    Dup = 10,
    Swap = 10,
    And = 11,
    Or = 12,
    Xor = 13,
    Not = 13,
    Shl = 13,
    Shr = 14,
    Compare = 14,
    Equal = 15,
    NotEqual = 15,
    Less = 16,
    LessEqual = 16,
    Greater = 17,
    GreaterEqual = 18,
    Convert = 19,
    Cast = 19,
    Box = 20,
    Unbox = 20,
    NewObject = 21,
    NewArray = 22,
    LoadField = 23,
    StoreField = 24,
    LoadElement = 25,
    StoreElement = 26,
    Throw = 27,
    Catch = 26,
    Finally = 27,
    Leave = 26,
    Endfinally = 27,
    Switch = 26,
    Default = 27,
    Nullcheck = 28,
    Lock = 29,
    Unlock = 30,
    Monitor = 31,
    Fence = 32,
    Yield = 32,
    Await = 32,
    Spawn = 33,
    Join = 34,
    Sleep = 35,
    Wait = 36,
    Signal = 36,
    Reset = 36,
    Pulse = 36,
    Cancel = 37,
    Abort = 37,
    Halt = 38,
}

public enum Tier2 : short
{
    Tier1 = 1,
    Tier22 = 2,
    Tier3 = 3,
    Tier4 = 4,
    Tier5 = 5,
}
