/*
 * Models one changelog release as five lists of entry text (Added, Changed, Removed, Fixed,
 * Breaking), together with a kind, version, title and date. It reads a release from a plain-text
 * block made of a dated "v" header line, a line starting with '=', and entries marked by a prefix
 * character. It can also render itself back to text. The ICollection members let callers add,
 * find, remove and enumerate single typed lines, and each one is sent to the list named by its
 * SegmentKind. MergeFrom and CompareTo order releases by version first and by date second, and the
 * parse helpers share a line index passed by ref.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json.Serialization;

/// <summary>
/// The five lists start as null and are created on first use, so every reader guards with ?. and
/// treats a null list as empty.
/// </summary>
public class Release : IParsable<Release>, IComparable<Release>, IAddressable, Checkable, ICollection<ChangeLine>, IBaseLabel
{
    #region Properties

    [JsonPropertyName(nameof(Kind))]
    public Stage5 Kind { get; set; }

    [JsonPropertyName(nameof(Version))]
    public Version Version { get; set; }
    /// <summary>
    /// Returns default when Version is null; otherwise it keeps only the major and minor numbers,
    /// cast to byte.
    /// </summary>
    public MajorMinor MajorMinor
    {
        get
        {
            if (Version != null)
                return new MajorMinor((byte)Version.Major, (byte)Version.Minor);

            return default;
        }
    }

    [JsonPropertyName(nameof(Title))]
    public string Title { get; set; }

    [JsonPropertyName(nameof(Date))]
    public DateTime Date { get; set; }

    /// <summary>
    /// Each version component falls back to zero when Version is null, and the date is reduced to a
    /// date-only value.
    /// </summary>
    public ReleaseVersion Header
    {
        get
        {
            return new ReleaseVersion((byte)(Version?.Major ?? 0),
                                      (byte)(Version?.Minor ?? 0),
                                      DateTimeUtil.ToDateOnly(Date),
                                      Title,
                                      (ushort)(Version?.Build ?? 0),
                                      (ushort)(Version?.Revision ?? 0));
        }
    }

    /// <summary>
    /// The entry lists are public and settable, so callers may replace them with null at any time.
    /// </summary>
    [JsonPropertyName(nameof(Added))]
    public List<string> Added { get; set; }

    [JsonPropertyName(nameof(Changed))]
    public List<string> Changed { get; set; }

    [JsonPropertyName(nameof(Removed))]
    public List<string> Removed { get; set; }

    [JsonPropertyName(nameof(Fixed))]
    public List<string> Fixed { get; set; }

    [JsonPropertyName(nameof(Breaking))]
    public List<string> Breaking { get; set; }


    #endregion // Properties


    #region Methods

    /// <summary>
    /// Kind, Version, Title and Date are copied as they are, but each entry string passes through
    /// ChangelogFormatter.Escape. The clone's text can therefore differ from the source's text.
    /// </summary>
    public Release Clone()
    {
        Release release = new Release
        {
            Kind = Kind,
            Version = Version,
            Title = Title,
            Date = Date,
        };

        // A null list stays null in the clone, and a non-null list becomes a new list, so the
        // source's lists are not shared.
        release.Added = Added?.Select(x => ChangelogFormatter.Escape(x)).ToList();
        release.Changed = Changed?.Select(x => ChangelogFormatter.Escape(x)).ToList();
        release.Removed = Removed?.Select(x => ChangelogFormatter.Escape(x)).ToList();
        release.Fixed = Fixed?.Select(x => ChangelogFormatter.Escape(x)).ToList();
        release.Breaking = Breaking?.Select(x => ChangelogFormatter.Escape(x)).ToList();

        return release;
    }

    /// <summary>
    /// Derived only from Added: a release with at least one added entry reports PerPreview, and any
    /// other release, including an empty one, reports PerStable.
    /// </summary>
    public Stage5 ComputedKind
    {
        get
        {
            if (!(Added?.Count > 0))
            {
                return Stage5.PerStable;
            }

            return Stage5.PerPreview;
        }
    }

    /// <summary>
    /// True when all five lists are null or have zero items; blank strings still count as content
    /// here.
    /// </summary>
    public bool IsEmpty
    {
        get
        {
            return !(Added?.Count > 0
                  || Changed?.Count > 0
                  || Removed?.Count > 0
                  || Fixed?.Count > 0
                  || Breaking?.Count > 0);
        }
    }

    /// <summary>
    /// An unset Date equals DateTime.MinValue, so a release whose date was never assigned is
    /// invalid even if it has entries, a kind and a version.
    /// </summary>
    public bool IsValid
    {
        get
        {
            if (!IsEmpty && Kind != default && Version != null)
            {
                return Date > DateTime.MinValue;
            }

            return false;
        }
    }

    public string DisplayTitle
    {
        get
        {
            // The ?? operator falls back to the version only when Title is null. For Version 1.2.3
            // that fallback gives "1.2".
            string name = Title ?? Version?.ToString(2);

            // An empty Title is not null, so it skips the version fallback and, like a null title
            // with no version, ends up at the short date string.
            if (!StringHelpers.IsNullOrEmptyText(CoreHelpers.AssignOut(name, out string nv)))
                return nv;

            return Date.ToString("d");
        }
    }

    #endregion // Methods


    #region ICollection

    /// <summary>
    /// Each type is compared by equality, so a combined SegmentKind value stores the text only if
    /// it equals one of the five exact values.
    /// </summary>
    public void Add(ChangeLine item)
    {
        // Lines that carry no type are dropped silently, and nothing is created for them.
        if (!item.IsTyped)
            return;

        if (item.Type == SegmentKind.Added)
        {
            (Added ??= new List<string>()).Add(item.Text);
        }

        if (item.Type == SegmentKind.Changed)
        {
            (Changed ??= new List<string>()).Add(item.Text);
        }

        if (item.Type == SegmentKind.Removed)
        {
            (Removed ??= new List<string>()).Add(item.Text);
        }

        if (item.Type == SegmentKind.Fixed)
        {
            (Fixed ??= new List<string>()).Add(item.Text);
        }

        if (item.Type == SegmentKind.Breaking)
        {
            (Breaking ??= new List<string>()).Add(item.Text);
        }
    }

    /// <summary>
    /// Empties the existing lists but leaves them allocated; lists that are null stay null.
    /// </summary>
    public void Clear()
    {
        Added?.Clear();
        Changed?.Clear();
        Removed?.Clear();
        Fixed?.Clear();
        Breaking?.Clear();
    }

    /// <summary>
    /// Matching is by exact string and type, so the same text under a different type is not found.
    /// </summary>
    public bool Contains(ChangeLine item)
    {
        if (StringHelpers.IsNullOrEmptyText(item.Text))
        {
            return false;
        }

        if (item.Type == SegmentKind.Added)
        {
            return Added?.Contains(item.Text) ?? false;
        }

        if (item.Type == SegmentKind.Changed)
        {
            return Changed?.Contains(item.Text) ?? false;
        }

        if (item.Type == SegmentKind.Removed)
        {
            return Removed?.Contains(item.Text) ?? false;
        }

        if (item.Type == SegmentKind.Fixed)
        {
            return Fixed?.Contains(item.Text) ?? false;
        }

        if (item.Type == SegmentKind.Breaking)
        {
            return Breaking?.Contains(item.Text) ?? false;
        }

        return false;
    }

    /// <summary>
    /// Fills the array in the fixed order Added, Changed, Removed, Fixed, Breaking, the same order
    /// GetEnumerator uses.
    /// </summary>
    public void CopyTo(ChangeLine[] array, int arrayIndex)
    {
        ArgumentNullException.ThrowIfNull(array, nameof(array));

        if (arrayIndex < 0 || arrayIndex > array.Length)
        {
            throw new ArgumentOutOfRangeException(nameof(arrayIndex));
        }

        // The room check uses Count, which includes blank strings. Those are then skipped when
        // writing, so trailing slots can be left untouched.
        if (array.Length - arrayIndex < Count)
        {
            throw new ArgumentException();
        }

        int i = arrayIndex;

        if (Added?.Count > 0)
        {
            foreach (var item in Added)
            {
                if (StringHelpers.IsNotBlank(item))
                {
                    array[i++] = new ChangeLine(item, SegmentKind.Added);
                }
            }
        }
        if (Changed?.Count > 0)
        {
            foreach (var item in Changed)
            {
                if (StringHelpers.IsNotBlank(item))
                {
                    array[i++] = new ChangeLine(item, SegmentKind.Changed);
                }
            }
        }
        if (Removed?.Count > 0)
        {
            foreach (var item in Removed)
            {
                if (StringHelpers.IsNotBlank(item))
                {
                    array[i++] = new ChangeLine(item, SegmentKind.Removed);
                }
            }
        }
        if (Fixed?.Count > 0)
        {
            foreach (var item in Fixed)
            {
                if (StringHelpers.IsNotBlank(item))
                {
                    array[i++] = new ChangeLine(item, SegmentKind.Fixed);
                }
            }
        }
        if (Breaking?.Count > 0)
        {
            foreach (var item in Breaking)
            {
                if (StringHelpers.IsNotBlank(item))
                {
                    array[i++] = new ChangeLine(item, SegmentKind.Breaking);
                }
            }
        }
    }

    /// <summary>
    /// List.Remove drops only the first equal string, so one call removes a single copy of a
    /// duplicated entry.
    /// </summary>
    public bool Remove(ChangeLine item)
    {
        if (StringHelpers.IsNullOrEmptyText(item.Text))
        {
            return false;
        }

        if (item.Type == SegmentKind.Added)
        {
            return Added?.Remove(item.Text) ?? false;
        }

        if (item.Type == SegmentKind.Changed)
        {
            return Changed?.Remove(item.Text) ?? false;
        }

        if (item.Type == SegmentKind.Removed)
        {
            return Removed?.Remove(item.Text) ?? false;
        }

        if (item.Type == SegmentKind.Fixed)
        {
            return Fixed?.Remove(item.Text) ?? false;
        }

        if (item.Type == SegmentKind.Breaking)
        {
            return Breaking?.Remove(item.Text) ?? false;
        }

        return false;
    }

    /// <summary>
    /// Sums the raw list sizes and does not filter blanks.
    /// </summary>
    public int Count => (Added?.Count ?? 0) + (Changed?.Count ?? 0) + (Removed?.Count ?? 0) + (Fixed?.Count ?? 0) + (Breaking?.Count ?? 0);

    public bool IsReadOnly => false;


    #endregion // ICollection


    #region IEnumerable

    /// <summary>
    /// Builds a new ChangeLine for each non-blank entry on every pass, so the items returned are
    /// not the stored objects.
    /// </summary>
    public IEnumerator<ChangeLine> GetEnumerator()
    {
        if (Added?.Count > 0)
        {
            foreach (var add in Added)
            {
                if (StringHelpers.IsNotBlank(add))
                    yield return new ChangeLine(add, SegmentKind.Added);
            }
        }
        if (Changed?.Count > 0)
        {
            foreach (var chg in Changed)
            {
                if (StringHelpers.IsNotBlank(chg))
                    yield return new ChangeLine(chg, SegmentKind.Changed);
            }
        }
        if (Removed?.Count > 0)
        {
            foreach (var rmv in Removed)
            {
                if (StringHelpers.IsNotBlank(rmv))
                    yield return new ChangeLine(rmv, SegmentKind.Removed);
            }
        }
        if (Fixed?.Count > 0)
        {
            foreach (var ftd in Fixed)
            {
                if (StringHelpers.IsNotBlank(ftd))
                    yield return new ChangeLine(ftd, SegmentKind.Fixed);
            }
        }
        if (Breaking?.Count > 0)
        {
            foreach (var brk in Breaking)
            {
                if (StringHelpers.IsNotBlank(brk))
                    yield return new ChangeLine(brk, SegmentKind.Breaking);
            }
        }
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();


    #endregion // IEnumerable


    /// <summary>
    /// includeChangeEntryTypes is tested with HasFlag, so SegmentKind.All or any combined mask
    /// selects several sections in one call.
    /// </summary>
    public string ToText(bool withHeader = true, SegmentKind includeChangeEntryTypes = SegmentKind.All)
    {
        StringBuilder sb = new StringBuilder();

        if (withHeader)
        {
            if (Version != null)
            {
                sb.AppendLine($"--- {Version}");
            }
            // Kind and date lines are written even when Version is null. This "---" header differs
            // from the dated "v" header that TryParse reads.
            sb.AppendLine($"--- {Kind}");
            sb.AppendLine($"--- {Date.ToString("d")}");
            sb.AppendLine();
        }

        if (includeChangeEntryTypes.HasFlag(SegmentKind.Added))
        {
            // Without the header, section names are omitted and the entries of all sections run
            // together with their prefix symbols only.
            AppendSection(sb, withHeader ? nameof(Added) : null, Added, '+');
        }
        if (includeChangeEntryTypes.HasFlag(SegmentKind.Changed))
        {
            AppendSection(sb, withHeader ? nameof(Changed) : null, Changed, '*');
        }
        if (includeChangeEntryTypes.HasFlag(SegmentKind.Removed))
        {
            AppendSection(sb, withHeader ? nameof(Removed) : null, Removed, '-');
        }
        if (includeChangeEntryTypes.HasFlag(SegmentKind.Fixed))
        {
            AppendSection(sb, withHeader ? nameof(Fixed) : null, Fixed, '~');
        }
        if (includeChangeEntryTypes.HasFlag(SegmentKind.Breaking))
        {
            AppendSection(sb, withHeader ? nameof(Breaking) : null, Breaking, '!');
        }

        // TrimEnd removes the blank line left after the last section and the trailing newline.
        return sb.ToString().TrimEnd();
    }

    /// <summary>
    /// Produces the header form that TryParseHeader accepts: date as yyyy.MM.dd, a space, 'v' plus
    /// the version, then an optional " / title", followed by a second line.
    /// </summary>
    public string Heading
    {
        get
        {
            string text = $"{Date.ToString("yyyy.MM.dd")} v{Version}{(Title is null ? null : $" / {Title}")}";
            // The text length sets how long the '=' line is, so the underline matches the heading
            // width.
            var line = string.Concat(RepeatFactory.Repeat("=", text.Length));
            return $"{text}\r\n{line}\r\n";
        }
    }

    /// <summary>
    /// Folds another release into this one and changes only this instance. Title is never merged.
    /// </summary>
    public void MergeFrom(Release release)
    {
        if (release == null)
        {
            return;
        }

        // Differing kinds collapse to Mixed, and equal kinds stay as they are.
        if (Kind != release.Kind)
        {
            Kind = Stage5.Mixed;
        }

        bool isNew = IsNewer(this, release);

        // Date and Version come from whichever release IsNewer picks. A newer release with no
        // Version keeps the current one.
        Date = isNew ? release.Date : Date;

        Version = isNew ? release.Version ?? Version : Version;

        // The newer release's entries come first. Combine can return one of the input lists
        // itself, so the merged release may share a list instance with the argument.
        Added = Combine(isNew ? release.Added : this.Added, isNew ? this.Added : release.Added);
        Changed = Combine(isNew ? release.Changed : this.Changed, isNew ? this.Changed : release.Changed);
        Removed = Combine(isNew ? release.Removed : this.Removed, isNew ? this.Removed : release.Removed);
        Fixed = Combine(isNew ? release.Fixed : this.Fixed, isNew ? this.Fixed : release.Fixed);
        Breaking = Combine(isNew ? release.Breaking : this.Breaking, isNew ? this.Breaking : release.Breaking);
    }

    /// <summary>
    /// A version on both sides decides by version, so 1.10 beats 1.2 because Version compares
    /// numerically. A version on one side only wins, and the date breaks the tie only when neither
    /// has one.
    /// </summary>
    static bool IsNewer(Release @base, Release updater)
    {
        if (@base.Version != null && updater.Version != null)
        {
            return updater.Version.CompareTo(@base.Version) > 0;
        }
        if (@base.Version == null && updater.Version != null)
        {
            return true;
        }
        if (@base.Version != null && updater.Version == null)
        {
            return false;
        }

        // Equal dates return false, so the base is kept.
        return updater.Date > @base.Date;
    }

    /// <summary>
    /// Parses only the first header found and the entries after it; any later release in the same
    /// text is ignored.
    /// </summary>
    public static bool TryParse(string text, IFormatProvider provider, out Release result)
    {
        result = null;

        if (StringHelpers.IsNullOrEmptyText(text))
        {
            return false;
        }

        // StringSplitOptions.None keeps blank lines, so line positions stay aligned for the
        // look-ahead checks.
        var lines = StringSplitHelpers.SplitByDefaultSeparators(text, StringSplitOptions.None);

        // Fewer than three lines cannot hold a header, its '=' line and an entry.
        if (lines.Length < 3)
        {
            return false;
        }

        // TryParseHeader moves loop onto the '=' line when it succeeds, so ParseChanges starts
        // looking from just after it.
        for (int loop = 0; loop < lines.Length; loop++)
        {
            if (!StringHelpers.IsBlank(lines[loop])
                && TryParseHeader(lines, ref loop, out var version, out var dateTime, out var title))
            {
                Release release = new()
                {
                    Date = dateTime,
                    Version = version,
                    Title = title,
                };

                result = release;

                // loop is passed by ref and left on the last line consumed.
                ParseChanges(result, lines, ref loop);

                // Kind is never read from the text; it is always derived from the parsed entries.
                result.Kind = result.ComputedKind;

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Any text TryParse rejects becomes a FormatException with no message.
    /// </summary>
    public static Release Parse(string text, IFormatProvider provider)
    {
        if (!TryParse(text, provider, out Release result))
        {
            throw new FormatException();
        }

        return result;
    }

    /// <summary>
    /// The loop peeks at the next line before moving to it, so it stops just before a header and
    /// leaves that header for the caller to read.
    /// </summary>
    public static void ParseChanges(Release result, string[] lines, ref int loop)
    {
        while (loop + 1 < lines.Length)
        {
            // The peeked line is trimmed for the header test, so an indented header still ends the
            // entries.
            var nextValue = lines[loop + 1].Trim();

            if (IsHeader(nextValue))
            {
                break;
            }

            loop++;

            var value = lines[loop];

            if (string.IsNullOrWhiteSpace(value))
            {
                continue;
            }

            var span = value.AsSpan();
            char prefix = '\0';
            ReadOnlySpan<char> span0 = default;

            var span1 = span.TrimStart();

            // Non-blank lines whose first non-space character is not one of the five prefixes are
            // skipped without error.
            if (span1.Length > 0 && IsPrefix(span1[0]))
            {
                prefix = span1[0];
                span0 = span1[1..].TrimStart();

                var builder = new StringBuilder();
                builder.Append(span0);

                // Lines starting with two spaces continue the current entry, even when they begin
                // with a prefix character, such as "  - detail". The first two characters are cut
                // and the rest is joined with a newline, so "+ Foo" followed by "  bar" yields
                // "Foo", a newline, then "bar".
                while (loop + 1 < lines.Length && lines[loop + 1].StartsWith("  ", StringComparison.Ordinal))
                {
                    loop++;

                    var l2 = lines[loop];

                    builder.AppendLine().Append(l2, 2, l2.Length - 2);
                }

                string entry = StringHelpers.TrimTrailingNewlines(builder).ToString();

                // The prefix maps to a list: '+' Added, '*' Changed, '-' Removed, '~' Fixed, '!'
                // Breaking. These are the same symbols ToText writes.
                switch (prefix)
                {
                    case '+':
                        (result.Added ??= new List<string>()).Add(entry);
                        break;
                    case '*':
                        (result.Changed ??= new List<string>()).Add(entry);
                        break;
                    case '-':
                        (result.Removed ??= new List<string>()).Add(entry);
                        break;
                    case '~':
                        (result.Fixed ??= new List<string>()).Add(entry);
                        break;
                    case '!':
                        (result.Breaking ??= new List<string>()).Add(entry);
                        break;
                }
            }
        }
    }

    private static bool IsPrefix(char c)
    {
        return c == '+' || c == '*' || c == '-' || c == '~' || c == '!';
    }

    /// <summary>
    /// On success loop is advanced by one to the '=' line; on failure loop is unchanged and the
    /// outputs stay null or default.
    /// </summary>
    internal static bool TryParseHeader(string[] lines, ref int loop, out Version version, out DateTime dateTime, out string title)
    {
        version = null;
        dateTime = default;
        title = null;

        if (loop + 1 >= lines.Length)
        {
            return false;
        }

        var span = lines[loop].AsSpan().Trim();

        // The trimmed line needs ten date characters, a space at index 10 and 'v' at index 11.
        if (span.Length < 12 || span[10] != ' ' || span[11] != 'v')
        {
            return false;
        }

        // The header is accepted only when the very next line, trimmed, starts with '='.
        var separator = lines[loop + 1].Trim();

        if (!separator.StartsWith('='))
        {
            return false;
        }

        // The date is parsed exactly as yyyy.MM.dd with the invariant culture, so the current
        // culture does not affect it.
        if (!DateTime.TryParseExact(span[0..10], "yyyy.MM.dd".AsSpan(), CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
        {
            return false;
        }

        var span0 = span[12..].Trim();
        var slash = span0.IndexOf('/');

        // A version that fails to parse leaves version null and still returns true, so a header
        // with a bad version still yields a release.
        Version.TryParse(slash < 0 ? span0 : span0[0..slash].Trim(), out version);

        if (slash >= 0)
        {
            title = span0[(slash + 1)..].Trim().ToString();
        }

        loop++;

        return true;
    }

    /// <summary>
    /// A quicker check than TryParseHeader: it tests digit positions and the " v" marker only, and
    /// neither parses the date nor requires an '=' line.
    /// </summary>
    private static bool IsHeader(string value)
    {
        return value.Length >= 12
            && CharUtil.IsDecimalDigit(value[0])
            && CharUtil.IsDecimalDigit(value[3])
            && value[10] == ' '
            && value[11] == 'v';
    }

    /// <summary>
    /// A null Version on this side compares as 0 and falls through to the date. Version.CompareTo
    /// treats a null argument as smaller, so a versioned release sorts after an unversioned one.
    /// </summary>
    public int CompareTo(Release other)
    {
        if (other != null)
        {
            if (CoreHelpers.AssignOut(Version?.CompareTo(other.Version) ?? 0, out int cVersion) != 0)
            {
                return cVersion;
            }

            return Date.CompareTo(other.Date);
        }

        // A null other gives -1, which places this instance before null.
        return -1;
    }

    /// <summary>
    /// Writes nothing for a null or empty list, so no section name appears for absent entries.
    /// </summary>
    internal static void AppendSection(StringBuilder sb, string section, List<string> content, char symbol)
    {
        if (content is null || content.Count == 0)
            return;

        // The "Name:" line and the trailing blank line are written together, only when a section
        // name is given.
        if (StringHelpers.HasText(section))
            sb.AppendLine($"{section}:");

        foreach (var item in content)
        {
            sb.AppendLine($"{symbol} {item}");
        }

        if (StringHelpers.HasText(section))
            sb.AppendLine();
    }

    /// <summary>
    /// The lists are never copied when one side is null, and the other list itself is returned. Two
    /// null inputs give null.
    /// </summary>
    internal static List<string> Combine(List<string> list1, List<string> list2)
    {
        if (list1 == null)
            return list2;

        if (list2 == null)
            return list1;

        var mergedList = new List<string>(list1.Count + list2.Count);
        mergedList.AddRange(list1);
        mergedList.AddRange(list2);
        return mergedList;
    }
}
