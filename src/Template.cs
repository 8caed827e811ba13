/// <summary>
/// Expands placeholders between '&lt;' and '&gt;' in a template string into a FilePath. FormatCore
/// copies the literal text between placeholders. For each placeholder it splits a name from an
/// optional format after '|', finds the name case-insensitively in the shared Formatters2.Handlers
/// table, and lets the handler append to one StringBuilder. FormatArgs carries the document root
/// read by the timestamp handlers and the value read by AppendFunc. The fallback string decides
/// failed placeholders: null throws TemplateException, an empty string drops them, and other text
/// replaces them.
/// </summary>
public struct Template : System.IEquatable<Template>, System.IEquatable<string>, System.IEquatable<FilePath>, ITextValue<Template>, System.IParsable<Template>, IStringBuilderVisitor, Checkable, IAddressable {
    /// <summary>
    /// Stored as given. IsEmpty, equality and hashing treat null and empty alike, and ToString maps
    /// null to an empty string.
    /// </summary>
    private readonly string text;
    public Template(string text) {
        this.text = text;
    }
    public bool IsEmpty {
        get {
            return string.IsNullOrEmpty(text);
        }
    }
    /// <summary>
    /// Passes the root as FormatArgs.Formatter with no Value, so handlers built on AppendFunc find
    /// no value and apply the fallback rules.
    /// </summary>
    public FilePath Format(IDocumentRoot root = null, string fallback = "") {
        return FormatText(text, root, fallback);
    }
    /// <summary>
    /// Passes only a Value with a null Formatter, so the timestamp handlers find no timestamp and
    /// apply the fallback rules.
    /// </summary>
    public FilePath FormatWith(object value, string fallback = "") {
        return FormatCore(text, new Template.FormatArgs(value), fallback);
    }
    public static FilePath FormatText(string template, IDocumentRoot root = null, string fallback = "") {
        return FormatCore(template, new Template.FormatArgs(root, null), fallback);
    }
    /// <summary>
    /// Walks the template once. For each delimited segment it appends the literal run from position
    /// up to the segment start, expands the placeholder, then moves position past the segment.
    /// Whatever follows the last segment is appended at the end. For example, with "a&lt;x&gt;b"
    /// the literal "a" is copied, the handler registered as "x" appends its text, and "b" is copied
    /// as the tail.
    /// </summary>
    public static FilePath FormatCore(string template, Template.FormatArgs args, string fallback = "") {
        // Input with no text yields FilePath.Empty rather than a path of the input.
        if (StringHelpers.IsNullOrEmptyText(template)) {
            return FilePath.Empty;
        }
        StringSegment[] segments = StringSplitHelpers.ExtractDelimitedSegments(template, '<', '>', (BufferState)5, default(IntegerRange<int>), int.MaxValue);
        // With no placeholders the template is returned unchanged, and no builder is allocated.
        if (segments.Length == 0) {
            return new FilePath(template);
        }
        // Twice the template length is only an initial capacity guess. The builder grows if the
        // expansions are longer.
        System.Text.StringBuilder builder = new System.Text.StringBuilder(template.Length * 2);
        int position = 0;
        foreach (StringSegment segment in segments) {
            int literalLength = segment.StartIndex - position;
            if (literalLength > 0) {
                builder.Append(System.MemoryExtensions.AsSpan(template, position, literalLength));
            }
            // A segment shorter than three characters has no room for a name between its
            // delimiters. Position is not advanced for it, so its characters are copied as literal
            // text with the next run or the tail.
            if (segment.Length >= 3) {
                StringSegment name, format;
                // The slice drops the opening and closing delimiters before SplitFilter separates
                // the name from the format.
                name = SplitFilter(segment.Slice(1, segment.Length - 2, (ChannelKind)1), out format);
                // An empty name follows the same fallback rules as an unknown one but reports
                // EmptyName.
                if (name.IsEmpty) {
                    if (fallback == null) {
                        throw new TemplateException(TemplateException.FailureKind.EmptyName, "");
                    }
                    if (fallback.Length > 0) {
                        builder.Append(fallback);
                    }
                } else {
                    Template.FormatHandler handler;
                    // The lookup uses the OrdinalIgnoreCase comparer the table was built with, so
                    // names match regardless of case. This call passes a null format provider to
                    // the handler.
                    if (Template.Formatters2.Handlers.TryGetValue(name, out handler)) {
                        handler.Invoke(builder, format, args, fallback, null);
                    } else {
                        if (fallback == null) {
                            throw new TemplateException(TemplateException.FailureKind.UnknownName, "");
                        }
                        if (fallback.Length > 0) {
                            builder.Append(fallback);
                        }
                    }
                }
                // Literal copying resumes after the segment's End, so the placeholder text itself
                // never reaches the output.
                position = segment.End + 1;
            }
        }
        if (position < template.Length) {
            builder.Append(System.MemoryExtensions.AsSpan(template, position));
        }
        return new FilePath(builder.ToString());
    }
    /// <summary>
    /// Splits at the first '|'. The format gets everything after the bar, or StringSegment.Empty
    /// when there is no bar, and the name is a clamped slice from the start up to the bar. Without
    /// a bar the whole segment is the name and the format is empty.
    /// </summary>
    public static StringSegment SplitFilter(StringSegment segment, out StringSegment format) {
        int separatorIndex = segment.IndexOfChar('|', 0, int.MaxValue);
        format = separatorIndex < 0 ? StringSegment.Empty : segment.SliceFrom(separatorIndex + 1);
        if (separatorIndex >= 0) {
            return segment.SliceClamped(0, separatorIndex - 1, (ChannelKind)1);
        }
        return segment;
    }
    /// <summary>
    /// Two empty templates are equal whether their text is null or empty. Otherwise both must have
    /// text that matches under FilePath.DefaultStringComparison.
    /// </summary>
    public bool Equals(Template other) {
        return IsEmpty && other.IsEmpty || !IsEmpty && !other.IsEmpty && string.Equals(text, other.text, FilePath.DefaultStringComparison);
    }
    public bool Equals(string other) {
        return IsEmpty && StringHelpers.IsNullOrEmptyText(other) || !IsEmpty && StringHelpers.HasText(other) && string.Equals(text, other, FilePath.DefaultStringComparison);
    }
    /// <summary>
    /// Compares against the FilePath's path text with the same comparison and the same
    /// empty-equals-empty rule.
    /// </summary>
    public bool Equals(FilePath other) {
        return IsEmpty && other.IsEmpty || !IsEmpty && other.IsNonEmpty && string.Equals(text, other.path, FilePath.DefaultStringComparison);
    }
    /// <summary>
    /// Only a boxed Template can match. A boxed string or FilePath returns false even where the
    /// typed overloads would return true.
    /// </summary>
    public override bool Equals(object obj) {
        if (obj is Template) {
            Template other = (Template)obj;
            return Equals(other);
        }
        return false;
    }
    /// <summary>
    /// Empty text hashes to 0, so null and empty templates, which compare equal, share a hash.
    /// Non-empty text hashes with the comparison Equals uses, which keeps hashing consistent with
    /// equality.
    /// </summary>
    public override int GetHashCode() {
        if (!IsEmpty) {
            return text.GetHashCode(FilePath.DefaultStringComparison);
        }
        return 0;
    }
    public static bool AreEqual(Template left, Template right) {
        return left.Equals(right);
    }
    public static bool NotEqual(Template left, Template right) {
        return !left.Equals(right);
    }
    public override string ToString() {
        return text ?? "";
    }
    public static Template ParseText(string text, System.IFormatProvider provider) {
        return new Template(text);
    }
    /// <summary>
    /// Any text, including null, is accepted, so this always returns true and ignores the provider.
    /// </summary>
    public static bool TryParseText(string text, System.IFormatProvider provider, out Template result) {
        result = new Template(text);
        return true;
    }
    static Template System.IParsable<Template>.Parse(string s, System.IFormatProvider provider) {
        return ParseText(s, provider);
    }
    static bool System.IParsable<Template>.TryParse(string s, System.IFormatProvider provider, out Template result) {
        return TryParseText(s, provider, out result);
    }
    /// <summary>
    /// Formats with no root and an empty fallback, so unknown or empty placeholders are dropped
    /// instead of throwing.
    /// </summary>
    public static FilePath ToResult(Template template) {
        return template.Format(null, "");
    }
    public static Template FromResult(FilePath path) {
        return new Template(path.path);
    }
    public static Template FromString(string text) {
        return new Template(text);
    }
    /// <summary>
    /// Adds to the static table that every FormatCore call consults. Dictionary.Add throws
    /// ArgumentException if the name, compared ignoring case, is already present.
    /// </summary>
    public static void RegisterFormatter(string name, Template.FormatHandler handler) {
        Template.Formatters2.Handlers.Add(StringSegment.FromString(name), handler);
    }
    public static class Formatters2 {
        /// <summary>
        /// Ignores args and formats the current local time.
        /// </summary>
        private static void AppendNow(System.Text.StringBuilder builder, StringSegment format, Template.FormatArgs args, string fallback = "", System.IFormatProvider provider = null) {
            AppendValue<System.DateTime>(builder, new System.Nullable<System.DateTime>(System.DateTime.Now), format, fallback, provider, null, null);
        }
        private static void AppendUtcNow(System.Text.StringBuilder builder, StringSegment format, Template.FormatArgs args, string fallback = "", System.IFormatProvider provider = null) {
            AppendValue<System.DateTime>(builder, new System.Nullable<System.DateTime>(System.DateTime.UtcNow), format, fallback, provider, null, null);
        }
        /// <summary>
        /// Casts args.Formatter to INullableTimestamps. A null Formatter yields no value and the
        /// fallback rules apply. A non-null Formatter without that interface makes the cast throw
        /// InvalidCastException. A present StartedAt is converted with ToLocalTime before
        /// formatting.
        /// </summary>
        private static void AppendStartedLocal(System.Text.StringBuilder builder, StringSegment format, Template.FormatArgs args, string fallback = "", System.IFormatProvider provider = null) {
            System.Nullable<System.DateTime> startedAt = ((INullableTimestamps)args.Formatter)?.StartedAt?.ToLocalTime();
            AppendValue<System.DateTime>(builder, startedAt, format, fallback, provider, null, null);
        }
        /// <summary>
        /// Same cast and null rules as the local variant, but StartedAt is formatted without
        /// conversion.
        /// </summary>
        private static void AppendStarted(System.Text.StringBuilder builder, StringSegment format, Template.FormatArgs args, string fallback = "", System.IFormatProvider provider = null) {
            AppendValue<System.DateTime>(builder, ((INullableTimestamps)args.Formatter)?.StartedAt, format, fallback, provider, null, null);
        }
        /// <summary>
        /// Reads EndedAt with the same cast and null rules, converted to local time.
        /// </summary>
        private static void AppendEndedLocal(System.Text.StringBuilder builder, StringSegment format, Template.FormatArgs args, string fallback = "", System.IFormatProvider provider = null) {
            System.Nullable<System.DateTime> endedAt = ((INullableTimestamps)args.Formatter)?.EndedAt?.ToLocalTime();
            AppendValue<System.DateTime>(builder, endedAt, format, fallback, provider, null, null);
        }
        private static void AppendEnded(System.Text.StringBuilder builder, StringSegment format, Template.FormatArgs args, string fallback = "", System.IFormatProvider provider = null) {
            AppendValue<System.DateTime>(builder, ((INullableTimestamps)args.Formatter)?.EndedAt, format, fallback, provider, null, null);
        }
        /// <summary>
        /// Reads ITimestamped.OptionalTimestamp instead, with the same direct cast and null
        /// handling, converted to local time.
        /// </summary>
        private static void AppendTimestampLocal(System.Text.StringBuilder builder, StringSegment format, Template.FormatArgs args, string fallback = "", System.IFormatProvider provider = null) {
            System.Nullable<System.DateTime> timestamp = ((ITimestamped)args.Formatter)?.OptionalTimestamp?.ToLocalTime();
            AppendValue<System.DateTime>(builder, timestamp, format, fallback, provider, null, null);
        }
        private static void AppendTimestamp(System.Text.StringBuilder builder, StringSegment format, Template.FormatArgs args, string fallback = "", System.IFormatProvider provider = null) {
            AppendValue<System.DateTime>(builder, ((ITimestamped)args.Formatter)?.OptionalTimestamp, format, fallback, provider, null, null);
        }
        /// <summary>
        /// Appends the prefix through StringHelpers.AppendUnique, then the formatted value, then
        /// the suffix. A missing value follows the fallback rules: null throws NullValue, an empty
        /// string appends nothing, and other text is appended. An empty format is replaced by the
        /// string Decoder2 returns, in both formatting paths.
        /// </summary>
        public static void AppendValue<T>(System.Text.StringBuilder builder, System.Nullable<T> value, StringSegment format, string fallback = "", System.IFormatProvider provider = null, string prefix = null, string suffix = null) where T : struct, System.ISpanFormattable, System.IFormattable {
            if (!value.HasValue) {
                if (fallback == null) {
                    throw new TemplateException(TemplateException.FailureKind.NullValue, "");
                }
                if (fallback.Length > 0) {
                    StringHelpers.AppendUnique(builder, prefix, false).Append(fallback).Append(suffix);
                }
                return;
            }
            // The first attempt writes into a 256-character stack buffer. A value needing 300
            // characters makes TryFormat return false, and ToString below produces it instead.
            System.Span<char> buffer = stackalloc char[256];
            int written;
            T current = value.Value;
            // Success also requires at least one character written. A zero-length result falls
            // through to the ToString path.
            if (current.TryFormat(buffer, out written, format.IsEmpty ? System.MemoryExtensions.AsSpan(Decoder2.Decode("")) : format.AsSpan(), provider) && written > 0) {
                StringHelpers.AppendUnique(builder, prefix, false).Append((System.ReadOnlySpan<char>)buffer.Slice(0, written)).Append(suffix);
                return;
            }
            current = value.Value;
            string formatted = current.ToString(format.IsEmpty ? Decoder2.Decode("") : format.ToString(), provider);
            // If ToString also yields no text, nothing is appended, not even the fallback.
            if (StringHelpers.HasText(formatted)) {
                StringHelpers.AppendUnique(builder, prefix, false).Append(formatted).Append(suffix);
            }
        }
        /// <summary>
        /// Applies the selector only when args.Value is a T. A null or mismatched Value, or a
        /// selector result with no text, falls to the fallback rules, and the prefix and suffix
        /// wrap whichever text is appended.
        /// </summary>
        public static void AppendFunc<T>(System.Text.StringBuilder builder, Template.FormatArgs args, System.Func<T, string> selector, string fallback = "", string prefix = null, string suffix = null) {
            string text = null;
            if (args.Value is T typed && !StringHelpers.IsNullOrEmptyText(text = selector.Invoke(typed))) {
                StringHelpers.AppendUnique(builder, prefix, false).Append(text).Append(suffix);
                return;
            }
            if (fallback == null) {
                throw new TemplateException(TemplateException.FailureKind.NullValue, "");
            }
            if (fallback.Length > 0) {
                StringHelpers.AppendUnique(builder, prefix, false).Append(fallback).Append(suffix);
            }
        }
        /// <summary>
        /// Case-insensitive table from placeholder name to handler. It is filled here with the
        /// built-in time handlers and extended at run time by RegisterFormatter.
        /// </summary>
        internal static readonly System.Collections.Generic.Dictionary<StringSegment, Template.FormatHandler> Handlers = new System.Collections.Generic.Dictionary<StringSegment, Template.FormatHandler>((System.Collections.Generic.IEqualityComparer<StringSegment>)StringSegmentComparer.OrdinalIgnoreCase){[StringSegment.FromString(Decoder2.Decode(""))] = new Template.FormatHandler(AppendNow), [StringSegment.FromString(Decoder2.Decode(""))] = new Template.FormatHandler(AppendUtcNow), [StringSegment.FromString(Decoder2.Decode(""))] = new Template.FormatHandler(AppendStartedLocal), [StringSegment.FromString(Decoder2.Decode(""))] = new Template.FormatHandler(AppendStarted), [StringSegment.FromString(Decoder2.Decode(""))] = new Template.FormatHandler(AppendEndedLocal), [StringSegment.FromString(Decoder2.Decode(""))] = new Template.FormatHandler(AppendEnded), [StringSegment.FromString(Decoder2.Decode(""))] = new Template.FormatHandler(AppendTimestampLocal), [StringSegment.FromString(Decoder2.Decode(""))] = new Template.FormatHandler(AppendTimestamp)};
    }
    /// <summary>
    /// Pairs the document root used by the timestamp handlers with an arbitrary value used by
    /// AppendFunc. Equality uses the default comparers, so references match by identity unless
    /// their types override Equals.
    /// </summary>
    public struct FormatArgs : IDefaultProvider<Template.FormatArgs>, System.IEquatable<Template.FormatArgs> {
        /// <summary>
        /// Never assigned, so Default3 always returns default(FormatArgs) with both members null.
        /// </summary>
        private static readonly Template.FormatArgs defaultValue;
        private readonly IDocumentRoot formatter;
        private readonly object value;
        [System.Runtime.CompilerServices.SpecialName]
        public static Template.FormatArgs Default3() {
            return defaultValue;
        }
        static Template.FormatArgs IDefaultProvider<Template.FormatArgs>.Default => Default3();
        public FormatArgs(IDocumentRoot formatter, object value = null) {
            Formatter = formatter;
            Value = value;
        }
        public FormatArgs(object value) {
            Value = value;
            Formatter = null;
        }
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("")]
        public IDocumentRoot Formatter {
            get {
                return formatter;
            }
            init {
                formatter = value;
            }
        }
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("")]
        public object Value {
            get {
                return this.value;
            }
            init {
                this.value = value;
            }
        }
        /// <summary>
        /// Builds text from the Decoder2 strings, Formatter and Value, ending in '}'. AppendMembers
        /// always returns true, so a space always precedes the brace.
        /// </summary>
        public override string ToString() {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append(Decoder2.Decode(""));
            builder.Append(Decoder2.Decode(""));
            if (AppendMembers(builder)) {
                builder.Append(' ');
            }
            builder.Append('}');
            return builder.ToString();
        }
        private bool AppendMembers(System.Text.StringBuilder builder) {
            builder.Append(Decoder2.Decode(""));
            builder.Append(Formatter);
            builder.Append(Decoder2.Decode(""));
            builder.Append(Value);
            return true;
        }
        public static bool NotEqual(Template.FormatArgs left, Template.FormatArgs right) {
            return !AreEqual(left, right);
        }
        public static bool AreEqual(Template.FormatArgs left, Template.FormatArgs right) {
            return left.Equals(right);
        }
        /// <summary>
        /// Combines the two member hashes with the same multiplier used for equality-consistent
        /// hashing elsewhere.
        /// </summary>
        public override int GetHashCode() {
            return System.Collections.Generic.EqualityComparer<IDocumentRoot>.Default.GetHashCode(formatter) * -1521134295 + System.Collections.Generic.EqualityComparer<object>.Default.GetHashCode(value);
        }
        public override bool Equals(object obj) {
            return obj is Template.FormatArgs && Equals((Template.FormatArgs)obj);
        }
        public bool Equals(Template.FormatArgs other) {
            return System.Collections.Generic.EqualityComparer<IDocumentRoot>.Default.Equals(formatter, other.formatter) && System.Collections.Generic.EqualityComparer<object>.Default.Equals(value, other.value);
        }
    }
    /// <summary>
    /// Shared handler signature: append to the builder using the format text, the args, the
    /// fallback rules and an optional provider.
    /// </summary>
    public delegate void FormatHandler(System.Text.StringBuilder builder, StringSegment format, Template.FormatArgs args, string fallback, System.IFormatProvider provider);
}
