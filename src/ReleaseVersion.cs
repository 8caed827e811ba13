/*
 * Represents a release as a major.minor pair, an optional System.Version, a release date and a
 * text suffix, and orders it against itself, Version, MajorMinor, DateTime and DateOnly.
 * Comparisons with ReleaseVersion, Version and MajorMinor look only at version numbers, while
 * DateTime and DateOnly comparisons look only at Date, so two values can be equal in one sense and
 * differ in the other. A missing full version counts as build 0 and revision 0, and the named
 * static helpers wrap CompareTo and Equals.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json.Serialization;

#pragma warning disable CS1591

public struct ReleaseVersion : IOrderable<ReleaseVersion>, IComparable<ReleaseVersion>, IEquatable<ReleaseVersion>,
    IOrderable<Version>, IComparable<Version>, IEquatable<Version>,
    IOrderable<MajorMinor>, IComparable<MajorMinor>, IEquatable<MajorMinor>,
    IOrderable<DateTime>, IComparable<DateTime>, IEquatable<DateTime>,
    IOrderable<DateOnly>, IComparable<DateOnly>, IEquatable<DateOnly>
{
    private readonly MajorMinor _shortVersion;
    private readonly Version _fullVersion;
    private readonly DateOnly _date;
    private readonly string _suffix;

    public ReleaseVersion(Version version, DateOnly date, string suffix = null)
    {
        // version must not be null, because its Major and Minor are read at once to build the
        // short form.
        _fullVersion = version;
        _shortVersion = new MajorMinor(version.Major, version.Minor);
        Suffix = suffix;
        Date = date;
    }

    public ReleaseVersion(MajorMinor shortVersion, DateOnly date, string suffix = null, ushort build = 0, ushort revision = 0)
        : this(shortVersion.MajorPart, shortVersion.MinorPart, date, suffix, build, revision)
    {
    }

    public ReleaseVersion(byte major, byte minor, DateOnly date, string suffix = null, ushort build = 0, ushort revision = 0)
    {
        // A Version is allocated only when build or revision is nonzero. For example, 1.2 with
        // zeros keeps FullVersion null, while 1.2 with build 3 gets 1.2.3.0.
        _fullVersion = null;
        if (build != 0 || revision != 0)
            _fullVersion = new Version(major, minor, build, revision);
        _shortVersion = new MajorMinor(major, minor);
        Suffix = suffix;
        Date = date;
    }

    public MajorMinor ShortVersion => _shortVersion;

    public Version FullVersion => _fullVersion;

    [JsonPropertyName("")]
    public DateOnly Date { get => _date; init => _date = value; }

    [JsonPropertyName("")]
    public string Suffix { get => _suffix; init => _suffix = value; }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(ReleaseVersion other)
    {
        // Major.minor decides first, and build and revision matter only on a tie. Date and Suffix
        // never take part.
        int result = ShortVersion.CompareTo(other.ShortVersion);
        if (result != 0)
            return result;
        if (FullVersion is not null)
        {
            if (other.FullVersion is not null)
            {
                int build = FullVersion.Build.CompareTo(other.FullVersion.Build);
                if (build != 0)
                    return build;
                return FullVersion.Revision.CompareTo(other.FullVersion.Revision);
            }
            return FullVersion.Build == 0 && FullVersion.Revision == 0 ? 0 : 1;
        }
        return other.FullVersion is null || other.FullVersion.Build == 0 && other.FullVersion.Revision == 0 ? 0 : -1;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(ReleaseVersion other)
    {
        if (!ShortVersion.Equals(other.ShortVersion))
            return false;
        if (FullVersion is not null)
            return other.FullVersion is null && FullVersion.Build == 0 && FullVersion.Revision == 0 || FullVersion.Equals(other.FullVersion);
        return other.FullVersion is null || other.FullVersion.Build == 0 && other.FullVersion.Revision == 0;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode() => (ShortVersion.MajorPart << 8 | ShortVersion.MinorPart) << 16 ^ HashCode.Combine(FullVersion?.Build ?? 0, FullVersion?.Revision ?? 0);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(Version other)
    {
        int part = ShortVersion.MajorPart;
        int result = part.CompareTo(other?.Major ?? 0);
        if (result != 0)
            return result;
        part = ShortVersion.MinorPart;
        result = part.CompareTo(other?.Minor ?? 0);
        if (result != 0)
            return result;
        part = FullVersion?.Build ?? 0;
        result = part.CompareTo(other?.Build ?? 0);
        if (result != 0)
            return result;
        part = FullVersion?.Revision ?? 0;
        return part.CompareTo(other?.Revision ?? 0);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(Version other)
    {
        // Uses the same zero defaults as CompareTo(Version), so 1.2 with no full version equals
        // new Version(1, 2, 0, 0).
        return ShortVersion.MajorPart == (other?.Major ?? 0)
            && ShortVersion.MinorPart == (other?.Minor ?? 0)
            && (FullVersion?.Build ?? 0) == (other?.Build ?? 0)
            && (FullVersion?.Revision ?? 0) == (other?.Revision ?? 0);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(MajorMinor other) => ShortVersion.CompareTo(other);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(MajorMinor other) => ShortVersion.Equals(other);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(DateTime other) => Date.CompareTo(DateTimeUtil.ToDateOnly(other));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(DateTime other) => Date.Equals(DateTimeUtil.ToDateOnly(other));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(DateOnly other) => Date.CompareTo(other);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(DateOnly other) => Date.Equals(other);

    /// <summary>
    /// These helpers stand in for comparison operators. Each tests the sign of CompareTo, so Date
    /// and Suffix are ignored.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThan(ReleaseVersion left, ReleaseVersion right) => left.CompareTo(right) < 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanOrEqual(ReleaseVersion left, ReleaseVersion right) => left.CompareTo(right) <= 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThan(ReleaseVersion left, ReleaseVersion right) => left.CompareTo(right) > 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanOrEqual(ReleaseVersion left, ReleaseVersion right) => left.CompareTo(right) >= 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EqualsVersion(ReleaseVersion left, Version right) => left.Equals(right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool NotEqualsVersion(ReleaseVersion left, Version right) => !left.Equals(right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanVersion(ReleaseVersion left, Version right) => left.CompareTo(right) < 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanOrEqualVersion(ReleaseVersion left, Version right) => left.CompareTo(right) <= 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanVersion(ReleaseVersion left, Version right) => left.CompareTo(right) > 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanOrEqualVersion(ReleaseVersion left, Version right) => left.CompareTo(right) >= 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EqualsShortVersion(ReleaseVersion left, MajorMinor right) => left.Equals(right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool NotEqualsShortVersion(ReleaseVersion left, MajorMinor right) => !left.Equals(right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanShortVersion(ReleaseVersion left, MajorMinor right) => left.CompareTo(right) < 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanOrEqualShortVersion(ReleaseVersion left, MajorMinor right) => left.CompareTo(right) <= 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanShortVersion(ReleaseVersion left, MajorMinor right) => left.CompareTo(right) > 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanOrEqualShortVersion(ReleaseVersion left, MajorMinor right) => left.CompareTo(right) >= 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EqualsDateTime(ReleaseVersion left, DateTime right) => left.Equals(right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool NotEqualsDateTime(ReleaseVersion left, DateTime right) => !left.Equals(right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanDateTime(ReleaseVersion left, DateTime right) => left.CompareTo(right) < 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanOrEqualDateTime(ReleaseVersion left, DateTime right) => left.CompareTo(right) <= 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanDateTime(ReleaseVersion left, DateTime right) => left.CompareTo(right) > 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanOrEqualDateTime(ReleaseVersion left, DateTime right) => left.CompareTo(right) >= 0;

    /// <summary>
    /// These compare Date alone, so EqualsDateOnly is true for releases of different versions that
    /// share a date.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EqualsDateOnly(ReleaseVersion left, DateOnly right) => left.Equals(right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool NotEqualsDateOnly(ReleaseVersion left, DateOnly right) => !left.Equals(right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanDateOnly(ReleaseVersion left, DateOnly right) => left.CompareTo(right) < 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanOrEqualDateOnly(ReleaseVersion left, DateOnly right) => left.CompareTo(right) <= 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanDateOnly(ReleaseVersion left, DateOnly right) => left.CompareTo(right) > 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanOrEqualDateOnly(ReleaseVersion left, DateOnly right) => left.CompareTo(right) >= 0;

    public override string ToString()
    {
        // Produces record-style text: two decoded prefix strings, the members written by
        // PrintMembers, a space and a closing brace.
        var builder = new StringBuilder();
        builder.Append(Decoder2.Decode(""));
        builder.Append(Decoder2.Decode(""));
        // PrintMembers returns true unconditionally, so the space is written before the brace
        // every time.
        if (PrintMembers(builder))
            builder.Append(' ');
        builder.Append('}');
        return builder.ToString();
    }

    private bool PrintMembers(StringBuilder builder)
    {
        // Each value follows a decoded label. A null FullVersion or Suffix adds nothing after its
        // label, because StringBuilder.Append ignores null.
        builder.Append(Decoder2.Decode(""));
        builder.Append(ShortVersion.ToString());
        builder.Append(Decoder2.Decode(""));
        builder.Append(FullVersion);
        builder.Append(Decoder2.Decode(""));
        builder.Append(Date.ToString());
        builder.Append(Decoder2.Decode(""));
        builder.Append(Suffix);
        return true;
    }

    /// <summary>
    /// Both go through Equals(ReleaseVersion), so Date and Suffix do not affect them.
    /// </summary>
    public static bool NotEqual(ReleaseVersion left, ReleaseVersion right) => !AreEqual(left, right);

    public static bool AreEqual(ReleaseVersion left, ReleaseVersion right) => left.Equals(right);

    /// <summary>
    /// Anything that is not a boxed ReleaseVersion, including null, is unequal.
    /// </summary>
    public override bool Equals(object obj) => obj is ReleaseVersion other && Equals(other);
}
