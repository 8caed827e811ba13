/*
 * Bundles a component's category, scope, edition, track, release, build, revision, option flags
 * and instance number, and derives display text, version numbers and Guids from them. BuildGuid
 * places category, release, options, instance number and scope at fixed byte positions, and
 * ToRandomGuid masks that result. AsGuid and FromGuid instead reinterpret the struct's own memory.
 * GuidText, the string-builder output, Parse and TryParse all use the reinterpreting pair, so they
 * round-trip with each other but not with ToGuid.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json.Serialization;

/// <summary>
/// Identifies a component by category, release, edition, track, scope and build numbers; converts to and from a <see cref="Guid"/>.
/// </summary>
public readonly record struct ComponentId : IEquatable<ResultCode3>, IEquatable<Spacer>, IEquatable<JobStatus>, IEquatable<WorkerState>, IEquatable<MajorMinor>, IEquatable<Version>, ITextValue<ComponentId>, IParsable<ComponentId>, IStringBuilderVisitor
{
	#region [Constructors/Factories] ==================================================================================
	/// <summary>
	/// Category has no init accessor, so this constructor is the only place it is set and a with
	/// expression cannot change it; the trailing parameters default to zero.
	/// </summary>
	public ComponentId(ResultCode3 category, Spacer scope, JobStatus edition, WorkerState track, MajorMinor release, ushort buildNumber = 0, ushort revisionNumber = 0, Side options = default, uint instanceNumber = 0)
	{
		Category = category;
		Scope = scope;
		Edition = edition;
		Track = track;
		Release = release;
		BuildNumber = buildNumber;
		RevisionNumber = revisionNumber;
		Options = options;
		InstanceNumber = instanceNumber;
	}
	#endregion
	#region [Fields/Properties] =======================================================================================
	public ResultCode3 Category { get; }

	[JsonPropertyName("")]
	public MajorMinor Release { get; init; }

	[JsonPropertyName("")]
	public JobStatus Edition { get; init; }

	[JsonPropertyName("")]
	public WorkerState Track { get; init; }

	[JsonPropertyName("")]
	public Spacer Scope { get; init; }

	public string ScopeName =>
		VersionFormatter.ToGradeLetter(Scope, true);

	public string ScopeShortName =>
		VersionFormatter.ToGradeLetter(Scope, false);

	[JsonPropertyName("")]
	public Side Options { get; init; }

	public bool IsPrimary => (Options & Side.Primary) != 0;

	public ushort MajorPart => Release.MajorPart;

	public ushort MinorPart => Release.MinorPart;

	/// <summary>
	/// Major goes in the high byte and minor in the low byte, the same packing as
	/// MajorMinor.ToUShort; release 1.2 gives 0x0102.
	/// </summary>
	public ushort PackedVersion => (ushort)(Release.MajorPart << 8 | Release.MinorPart);

	[JsonPropertyName("")]
	public ushort BuildNumber { get; init; }

	[JsonPropertyName("")]
	public ushort RevisionNumber { get; init; }

	/// <summary>
	/// Build fills the upper 16 bits and revision the lower; build 2 and revision 3 give 0x20003,
	/// and a build of 0x8000 or more makes the int negative.
	/// </summary>
	public int PackedBuild => BuildNumber << 16 | RevisionNumber;

	[JsonPropertyName("")]
	public uint InstanceNumber { get; init; }

	public Version AsVersion => Release.ToVersion(BuildNumber, RevisionNumber);

	/// <summary>
	/// Joins the scope name, the four-part version, a -instance suffix only when the instance
	/// number is nonzero, the edition's short name, and the track label passed through
	/// PrependIfNotEmpty with a dash.
	/// </summary>
	public string DisplayName =>
		$"{ScopeName}.{AsVersion}{(InstanceNumber > 0u ? $"-{InstanceNumber}" : "")}.{EnumDisplay.GetShortName(Edition, null)}{StringHelpers.PrependIfNotEmpty(VersionFormatter.GetLabel(Track), "-")}";
	#endregion
	#region [Methods] =================================================================================================
	public override string ToString() =>
		$"{Category}-{ScopeName}-{Edition}-{Track}-{Release}.{BuildNumber}.{RevisionNumber}.{InstanceNumber}-{(byte)Options}";

	/// <summary>
	/// Uses the category argument rather than this value's Category, and leaves edition, track,
	/// build and revision out of the Guid.
	/// </summary>
	public Guid ToGuid(ResultCode3 category) =>
		BuildGuid(category, Release, Scope, Options, InstanceNumber);

	public Guid ToRandomGuid(ResultCode3 category)
	{
		Guid guid = BuildGuid(category, Release, Scope, Options, InstanceNumber);
		Span<byte> mask = stackalloc byte[16];
		Randoms.SharedRandom.NextBytes(mask);
		// The mask stays random except at the ten positions BuildGuid fills, which get fixed
		// bytes. XOR therefore changes those positions by known constants that the same XOR
		// undoes, and fills the six positions BuildGuid leaves zero with random bytes.
		mask[0] = 165;
		mask[1] = 75;
		mask[3] = 45;
		mask[6] = 105;
		mask[8] = 165;
		mask[10] = 150;
		mask[11] = 45;
		mask[12] = 90;
		mask[13] = 180;
		mask[15] = 210;
		return CoreHelpers.XorGuids(guid, MemoryMarshal.Read<Guid>(mask));
	}

	public static Guid BuildGuid(ResultCode3 category, MajorMinor release, Spacer scope, Side options, uint instanceNumber)
	{
		Span<byte> bytes = stackalloc byte[16];
		// Clearing makes the unset positions 2, 4, 5, 7, 9 and 14 zero without relying on
		// stackalloc zeroing, which SkipLocalsInit can turn off.
		bytes.Clear();
		// Multi-byte values are stored lowest byte first: the category in bytes 0 and 1, and the
		// instance number in bytes 10 to 13.
		bytes[0] = (byte)(ushort)category;
		bytes[1] = (byte)((ushort)category >> 8);
		bytes[3] = release.MajorPart;
		bytes[6] = release.MinorPart;
		bytes[8] = (byte)options;
		bytes[10] = (byte)instanceNumber;
		bytes[11] = (byte)(instanceNumber >> 8);
		bytes[12] = (byte)(instanceNumber >> 16);
		bytes[13] = (byte)(instanceNumber >> 24);
		bytes[15] = (byte)scope;
		return MemoryMarshal.Read<Guid>(bytes);
	}

	/// <summary>
	/// Each of these overloads compares a single part only, unlike the record's generated equality,
	/// which compares every property.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public bool Equals(ResultCode3 other) => Category == other;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public bool Equals(Spacer other) => Scope == other;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public bool Equals(JobStatus other) => Edition == other;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public bool Equals(WorkerState other) => Track == other;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public bool Equals(MajorMinor other) => Release == other;

	/// <summary>
	/// All four parts must match. A Version built with only two or three components reports -1 for
	/// the missing ones, which no ushort equals, so such a Version never matches.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public bool Equals(Version? other)
	{
		return other is not null
			&& other.Major == Release.MajorPart
			&& other.Minor == Release.MinorPart
			&& other.Build == BuildNumber
			&& other.Revision == RevisionNumber;
	}

	/// <summary>
	/// Formats the reinterpreted memory from AsGuid rather than BuildGuid, so the text reads back
	/// through Parse and TryParse.
	/// </summary>
	public string GuidText() =>
		AsGuid(this).ToString();

	bool IStringBuilderVisitor.WriteTo(StringBuilder builder)
	{
		builder.Append(GuidText());
		return true;
	}

	public static ComponentId Parse(string value, IFormatProvider? formatProvider) =>
		FromGuid(Guid.Parse(value, formatProvider));

	public static bool TryParse(string? value, IFormatProvider? formatProvider, out ComponentId result)
	{
		bool parsed = Guid.TryParse(value, formatProvider, out Guid guid);
		// On failure the result still gets a value, converted from default(Guid), and false is
		// returned.
		result = FromGuid(parsed ? guid : default);
		return parsed;
	}
	#endregion
	#region [Defined conversions] =====================================================================================
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ResultCode3 ToCategory(ComponentId value) => value.Category;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Spacer ToScope(ComponentId value) => value.Scope;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static JobStatus ToEdition(ComponentId value) => value.Edition;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static WorkerState ToTrack(ComponentId value) => value.Track;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static MajorMinor ToRelease(ComponentId value) => value.Release;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Version ToVersion(ComponentId value) =>
		new(value.Release.MajorPart, value.Release.MinorPart, value.BuildNumber, value.RevisionNumber);

	/// <summary>
	/// Reinterprets the struct's bytes in place with no field mapping, so the Guid depends on the
	/// struct's memory layout; FromGuid performs the reverse.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Guid AsGuid(ComponentId value) =>
		Unsafe.As<ComponentId, Guid>(ref value);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ComponentId FromGuid(Guid value) =>
		Unsafe.As<Guid, ComponentId>(ref value);
	#endregion
}
