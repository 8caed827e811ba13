/*
 * ChangeLine pairs a message with a SegmentKind and maps the kind to a one-character marker.
 * ChangelogFormatter parses raw changelog text into Release objects and renders releases or their
 * entries as text. Parsing walks the split lines: a header parse opens each Release, its entries
 * are parsed next, and its Kind is derived last. The rendering and filtering methods drop empty
 * releases, order the releases descending by Release's own comparison, keep entries whose Type
 * shares a bit with the requested mask, and sort the entries by Type.
 */
using System.Collections.Immutable;
using System.Text;
using System.Text.Json.Serialization;

public readonly struct ChangeLine(string message, SegmentKind type)
    : IDefaultable<SegmentKind>, IDescribed, IAlternated, IAddressable, Checkable, IFormattableText, IFormattable, IEquatable<ChangeLine>
{
    /// <summary>
    /// The first character of Indent is the marker for untyped lines, so those lines keep the same
    /// column as marked ones.
    /// </summary>
    public const string Indent = "  ";
    public const char AddedMarker = '+';
    public const char ImprovedMarker = '*';
    public const char FixedMarker = '-';
    public const char ChangedMarker = '~';
    public const char RemovedMarker = '!';

    public const string NewLabel = "New";
    public const string ImprovedLabel = "Improved";
    public const string FixedLabel = "Fixed";
    public const string ChangedLabel = "Changed";
    public const string RemovedLabel = "Removed";

    [JsonPropertyName(nameof(Text))]
    public string? Text { get; init; } = message;
    [JsonPropertyName(nameof(Type))]
    public SegmentKind Type { get; init; } = type;

    string IDescribed.Description => Text;

    public bool IsEmpty => String.IsNullOrEmpty(Text);

    /// <summary>
    /// Requires both non-empty text and a kind other than None.
    /// </summary>
    public bool IsTyped => !IsEmpty && Type != SegmentKind.None;

    /// <summary>
    /// Any Type not listed here, including None or a combination of flags, falls back to a space.
    /// ToString then yields "  text", which lines up with "+ text".
    /// </summary>
    public char Marker => Type switch
    {
        SegmentKind.New => AddedMarker,
        SegmentKind.Improved => ImprovedMarker,
        SegmentKind.Fixed => FixedMarker,
        SegmentKind.Changed => ChangedMarker,
        SegmentKind.Removed => RemovedMarker,
        _ => Indent[0],
    };

    public override string ToString() => $"{Marker} {Text}";

    public string FormatText(Permissions style = default, string? format = null, IFormatProvider? formatProvider = null)
    {
        // NoPrepend drops the "marker plus space" prefix, and StripTags passes the text through
        // Escape. For example, a Fixed line "crash" with the default style gives "- crash", and
        // with NoPrepend gives "crash".
        return $"{((style & Permissions.NoPrepend) is not 0 ? "" : $"{Marker} ")}{((style & Permissions.StripTags) is not 0 ? ChangelogFormatter.Escape(Text) : Text)}";
    }

    public override bool Equals(object? obj) => obj is ChangeLine change && Equals(change);

    /// <summary>
    /// Text is compared with ordinal string equality, and GetHashCode hashes the same two members,
    /// so equal lines hash alike.
    /// </summary>
    public bool Equals(ChangeLine other) => Text == other.Text && Type == other.Type;

    /// <summary>
    /// Appends "Text = …, Type = …, IsEmpty = …, IsTyped = …, Marker = …" to the builder and
    /// returns true.
    /// </summary>
    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append(nameof(Text));
        builder.Append(" = ");
        builder.Append((object?)Text);
        builder.Append(", ");
        builder.Append(nameof(Type));
        builder.Append(" = ");
        builder.Append(Type.ToString());
        builder.Append(", ");
        builder.Append(nameof(IsEmpty));
        builder.Append(" = ");
        builder.Append(IsEmpty.ToString());
        builder.Append(", ");
        builder.Append(nameof(IsTyped));
        builder.Append(" = ");
        builder.Append(IsTyped.ToString());
        builder.Append(", ");
        builder.Append(nameof(Marker));
        builder.Append(" = ");
        builder.Append(Marker.ToString());
        return true;
    }

    public static bool NotEqual(ChangeLine message, ChangeLine message0)
    {
        return !Equal(message, message0);
    }

    public static bool Equal(ChangeLine message, ChangeLine message0)
    {
        return message.Equals(message0);
    }

    public override int GetHashCode()
    {
        return EqualityComparer<string?>.Default.GetHashCode(Text) * -1521134295 + EqualityComparer<SegmentKind>.Default.GetHashCode(Type);
    }

    /// <summary>
    /// Allows `var (text, type) = line;`.
    /// </summary>
    public void Deconstruct(out string? message, out SegmentKind type)
    {
        message = Text;
        type = Type;
    }
}

public static class ChangelogFormatter
{
    public static string RenderReleases(this IEnumerable<Release> updates, SegmentKind types = SegmentKind.All)
    {
        // Materialised once, so the releases are filtered and sorted a single time before the
        // loop.
        var enumerable = updates.Where(x => !x.IsEmpty).OrderDescending().ToList();

        var sb = new StringBuilder();
        var isFirst = true;
        foreach (var group in enumerable)
        {
            // Three line breaks after the previous release's text leave blank lines between
            // releases; the first release gets no separator.
            if (!isFirst)
            {
                sb.AppendLine().AppendLine().AppendLine();
            }

            // Heading, then a blank line, then the release's own text for the requested kinds.
            sb.AppendLine(group.Heading).AppendLine();
            sb.Append(group.ToText(false, types));
            isFirst = false;
        }

        return sb.ToString();
    }

    public static IEnumerable<ChangeLine> SelectEntries(this IEnumerable<Release> updates, SegmentKind types = SegmentKind.All)
    {
        // OrderBy is stable, so after grouping by Type the entries of each kind keep the release
        // order, newest release first.
        return updates
            .Where(x => !x.IsEmpty)
            .OrderDescending()
            .SelectMany(group => group.Where(x => (x.Type & types) is not 0))
            .OrderBy(x => x.Type);
    }

    public static string RenderEntries(this IEnumerable<ChangeLine> items, SegmentKind types = SegmentKind.All)
    {
        // Sorting happens before filtering. Entries whose Type shares no bit with types are
        // skipped rather than written.
        var orderedItems = items.OrderBy(x => x.Type);
        var bob = new StringBuilder();

        foreach (var item in orderedItems)
        {
            if ((item.Type & types) is not 0)
            {
                bob.AppendLine(item.ToString());
            }
        }

        return bob.ToString();
    }

    public static string RenderSummary(this IEnumerable<Release> changelogs,
                                       SegmentKind types = SegmentKind.All,
                                       int maxItems = Int32.MaxValue,
                                       int maxLineLength = Int32.MaxValue,
                                       bool withTag = true)
    {
        var changes = changelogs.SelectEntries(types);
        var sb = new StringBuilder();
        var counter = 0;
        foreach (var change in changes)
        {
            // Counting is post-increment, so with maxItems 5 entries 0 through 4 are written and
            // the sixth breaks. A maxItems of zero or less writes nothing.
            if (counter++ >= maxItems)
            {
                break;
            }

            // When withTag is true, the text is passed through Escape; NoPrepend is not set, so
            // the marker is kept.
            sb.AppendLine(TextHelpers.Truncate(change.FormatText(withTag ? Permissions.StripTags : default, null, null), maxLineLength));
        }

        return sb.ToString();
    }

    public static string RenderBullets(this IEnumerable<Release> changelogs,
                                       SegmentKind types = SegmentKind.New | SegmentKind.Improved,
                                       int maxItems = 5,
                                       int maxLineLength = 150,
                                       bool withTag = true)
    {
        var changes = changelogs.SelectEntries(types);
        var sb = new StringBuilder();
        var counter = 0;
        foreach (var change in changes)
        {
            if (counter++ >= maxItems)
            {
                break;
            }

            // Every line gets a hyphen bullet whatever its kind, and the marker is not used.
            sb.Append('-').Append(' ').AppendLine(TextHelpers.Truncate(withTag ? Escape(change.Text) : change.Text, maxLineLength));
        }
        
        return sb.ToString();
    }


    public static List<Release>? ParseChangelog(string str)
    {
        List<Release>? changelogs = null;

        // Null or blank input returns null, not an empty list. The list is created only when the
        // first release is found, so input with no header also yields null.
        if (String.IsNullOrWhiteSpace(str))
        {
            return changelogs;
        }

        // Any exception ends parsing silently. The releases added before the exception are still
        // returned.
        try
        {
            var lines = StringSplitHelpers.SplitByDefaultSeparators(str, StringSplitOptions.None);

            for (var i = 0; i < lines.Length; i++)
            {
                // Both TryParseHeader and ParseChanges take i by reference, so they can move the
                // loop position past the lines they read.
                if (!Release.TryParseHeader(lines, ref i, out var version, out var releaseDate, out var releaseUrl))
                {
                    continue;
                }

                var changelog = new Release
                {
                    Date = releaseDate,
                    Version = version,
                    Title = releaseUrl,
                };
                
                Release.ParseChanges(changelog, lines, ref i);

                // Kind is set from ComputedKind only after ParseChanges has filled the release.
                changelog.Kind = changelog.ComputedKind;

                (changelogs ??= []).Add(changelog);
            }
        }
        catch
        {
        }

        return changelogs;
    }

    public static List<Release> CloneReleases(this IEnumerable<Release> p)
    {
        // Each release is cloned into a new list, so changes to the result do not reach the source
        // releases.
        return p.Select(x => x.Clone()).ToList();
    }

    public static string[] FilterEntryStrings(
        this IEnumerable<Release> changelogs,
        Either<DateTime, MajorMinor>? versionReleased,
        SegmentKind types = SegmentKind.New | SegmentKind.Improved,
        Permissions style = Permissions.NoPrepend,
        string? prepend = null)
    {
        // The release filter applies only when versionReleased has a value. A date keeps releases
        // dated strictly after it, and a version keeps releases whose MajorMinor is greater. A
        // null prepend concatenates as empty, and the default NoPrepend style omits markers.
        return CoreHelpers.WhereIf(changelogs,
                                   versionReleased.HasValue,
                                   changelog => versionReleased!.Value.Match(date => changelog.Date > date,
                                                                             version => MajorMinor.GreaterThan(changelog.MajorMinor, version),
                                                                             true))
                         .SelectMany(changelog => changelog.Where(change => ( change.Type & types ) is not 0))
                         .OrderBy(change => change.Type)
                         .Select(change => prepend + change.FormatText(style, null, null)).ToArray();
    }

    public static string Escape(string? text)
    {
        return HtmlText.StripTags(text);
    }
}
