/*
 * Turns a starting path plus a glob into a lazily produced sequence of matching entry paths.
 * Subclasses do the actual listing and entry checks through the abstract List* and IsEntry*
 * members. The constructor splits the glob into a base directory (currentPath) and a remainder. It
 * stores one of three matchers in entryMatcher: accept all, a wildcard test on the file name, or a
 * compiled regex over the path below currentPath. Enumerate then checks currentPath and picks a
 * listing strategy from the requested mode and the negation and anchoring flags. Every listing
 * goes through ListFiltered, which applies the pattern either inside the lister or afterwards via
 * MatchesFilter.
 */
using System.Linq;

public abstract class SearchEnumeratorBase : MatchSpec, IAddressable
{
    protected IGlobSource options;
    protected bool isRootAware;
    /// <summary>
    /// When set, Enumerate yields nothing.
    /// </summary>
    protected bool isEmpty;
    protected string currentPath;
    protected bool matchesAll;
    protected bool isRecursive;
    protected string pattern;
    protected bool anchored;
    /// <summary>
    /// Number of path segments the regex remainder spans. 0 means unbounded (a "**" remainder, or
    /// no regex), which MaxDepth turns into 40.
    /// </summary>
    protected short wildcardDepth;
    protected global::System.Text.RegularExpressions.Regex patternRegex;
    /// <summary>
    /// Lazy cache for IsSimpleMatch, filled on first read.
    /// </summary>
    private bool? simpleMatch;
    /// <summary>
    /// Starts as reject-all and is replaced on every path that finishes construction. The early
    /// empty-search return leaves it rejecting.
    /// </summary>
    private global::System.Func<string, bool> entryMatcher;
    protected SearchEnumeratorBase(IGlobSource source, FilePath path, GlobPattern glob, Capabilities2 capabilities, bool validatePath = true)
            : base(path, glob, capabilities, validatePath)
    {
        this.options = source;
        this.entryMatcher = (string _)=>false;
        ITextTransform transform = source as ITextTransform;
        // A source that also implements ITextTransform roots currentPath through its Combine and
        // switches ComparisonMode to MacOS.
        this.isRootAware = transform != null;
        bool requiresNonEmpty = (source.Secondary & AccessFlags2.NonEmptyRoot) != 0;
        Identity.Identity2($"{path.path}{glob}{this.Flags}");
        bool reparsed = false;
        bool resolved = false;
        string text = null;
        string directory = null;
        string remainder = null;
        // Runs at most twice. A plain remainder re-creates the glob and sets reparsed, so the
        // second pass takes the first branch, which keeps the currentPath already combined from
        // the directory part.
        while (true)
        {
            // The isRecursive assignment only runs on the first pass, because reparsed
            // short-circuits it; the reparse step has already set it to true.
            if (reparsed || (this.isRecursive = glob.IsSafePath))
            {
                if (!reparsed)
                {
                    this.currentPath = path.path;
                    this.CaseSensitive = path.IsRelativeNamed && validatePath;
                    if (path.IsEmpty)
                    {
                        this.Root = FilePath.FromString(transform?.Build() ?? "/");
                    }
                }

                if (glob.MatchesAll)
                {
                    this.matchesAll = true;
                    this.pattern = "*";
                    this.entryMatcher = (string _)=>true;
                }
                else
                {
                    this.pattern = glob.Escaped;
                    // Only the file-name slice of the entry is compared, so for "src/a.cs" and
                    // pattern "*.cs" just "a.cs" is tested.
                    this.entryMatcher = (string entry)=>
                    {
                        StringSegment name = FilePath.GetFileName(entry);
                        return WildcardMatcher.IsMatch(this.pattern, entry, !IsCaseInsensitive, name.Start, name.Length, false);
                    };
                }

                Identity.Identity2($"{this.pattern}{this.matchesAll}{this.currentPath}");
                resolved = true;
                break;
            }

            // A rooted glob cannot be joined to a named start path. Recursive searches fail here,
            // while others become an empty search.
            if ((requiresNonEmpty ? path.IsNonEmpty: path.IsRelativeNamed) && glob.IsAbsolute)
            {
                if (IsRecursive)
                {
                    throw new ErrorInfo(ErrorInfo.ErrorCode.PathIsNull, default, "");
                }
                else
                {
                    this.isEmpty = true;
                    return;
                }
            }

            text = glob.ToString();
            // With full-path matching, a relative glob gets a leading single wildcard unless it
            // already starts with one of the two decoded prefixes. An absolute glob that is not a
            // safe file name drops full-path matching instead.
            if (EnumHelpers.klm(capabilities, Capabilities2.MatchFullPath))
            {
                if (glob.IsAbsolute)
                {
                    if (!glob.IsSafeFileName)
                    {
                        this.Flags &= ~Capabilities2.MatchFullPath;
                    }
                }
                else
                {
                    text = StringHelpers.StartsWithAnyOf(text, new[] { Decoder2.Decode(""), Decoder2.Decode("") }) ? text : GlobPattern.SingleWildcard + text;
                }
            }

            this.currentPath = null!;
            this.patternRegex = null!;
            this.wildcardDepth = 0;
            this.anchored = false;
            // Matches the regex against the part of the entry after currentPath, read at call
            // time, so each entry passed here must start with the final currentPath and be at
            // least that long, or AsSpan throws.
            this.entryMatcher = (string entry)=>
            {
                var relative = global::System.MemoryExtensions.AsSpan(entry, this.currentPath.Length);
                bool matched = this.patternRegex.IsMatch(relative);
                if (matched)
                {
                    Identity.IdentitySpan(relative);
                }

                return matched;
            }
            ;
            // A "." directory keeps the start path unchanged; any other directory is combined onto
            // it.
            GlobPattern.TrySplit(text, out directory, out remainder, out this.anchored);
            this.currentPath = directory == "." ? path.path ?? "" : FilePath.Combine(path.path, directory, false, true, source.Tertiary);
            // No pattern left means the glob names only a directory, so every listed entry
            // matches.
            if (remainder == null)
            {
                this.entryMatcher = (string _)=>true;
                break;
            }

            if (!GlobPattern.IsSafePathText(remainder))
            {
                this.wildcardDepth = (short)(FilePath.CountSeparators(remainder) + 1);
                bool multiSegment = this.wildcardDepth > 1;
                if (StringHelpers.ContainsOrdinal(remainder, "**"))
                {
                    this.wildcardDepth = 0;
                }

                this.patternRegex = GlobPattern.ToRegex(remainder, this.RegexFlags, multiSegment, default, false);
                if (multiSegment)
                {
                    this.Flags |= Capabilities2.MatchFullPath;
                }

                break;
            }

            // A remainder without wildcards is fed back as a new glob and handled by the first
            // branch on the next pass.
            glob = GlobPattern.Create(remainder);
            this.isRecursive = true;
            reparsed = true;
        }

        if (!resolved)
        {
            Identity.Identity2($"{text}{directory}{remainder}{this.patternRegex}{this.wildcardDepth}");
        }

        // Absolute-looking paths are rooted, through the transform source when there is one. If
        // that throws and the search is not recursive, it becomes an empty search instead of
        // failing.
        if (!FilePath.IsRelativeLike(this.currentPath, this.ComparisonMode))
        {
            try
            {
                this.currentPath = this.isRootAware ? transform.Combine(this.currentPath, null)! : FilePath.EnsureRooted(this.currentPath, this.ComparisonMode, true);
            }
            catch when (!IsRecursive)
            {
                this.currentPath = "";
                this.isEmpty = true;
            }
        }

        // Case sensitivity can only be switched on here. It stays off for an empty currentPath or
        // one that is just a separator under Windows rules.
        if (!this.CaseSensitive)
        {
            this.CaseSensitive = validatePath && !FilePath.IsEmptyOrSeparator(global::System.MemoryExtensions.AsSpan(this.currentPath), SearchMode.Windows);
        }

        Identity.Identity2($"{this.currentPath}{this.Flags}");
    }

    protected abstract global::System.Collections.Generic.IEnumerable<string> ListEntries(string path, string filter = null);

    protected abstract global::System.Collections.Generic.IEnumerable<string> ListNestedEntries(string path, string filter = null);

    #pragma warning disable 1591
    protected abstract global::System.Collections.Generic.IEnumerable<string> ListSiblingEntries(string path, string filter = null);
    protected abstract global::System.Collections.Generic.IEnumerable<string> ListAllEntries(string path, string filter = null);

    protected abstract bool IsEntryVisible(TagValue entry);

    protected abstract bool IsEntryMatch(TagValue entry);
    #pragma warning restore 1591

    /// <summary>
    /// Governs how currentPath is classified and rooted.
    /// </summary>
    public virtual SearchMode ComparisonMode
    {
        get
        {
            if (!this.isRootAware)
            {
                return SearchMode.Auto;
            }

            return SearchMode.MacOS;
        }
    }

    public bool SupportsAttributes => EnumHelpers.klm(this.options.Secondary, AccessFlags2.Attributes);

    /// <summary>
    /// True only for attribute-capable sources that allow a prefix and whose primary stage is Audio
    /// or Visual.
    /// </summary>
    protected bool IsSimpleMatch => this.simpleMatch ?? (this.simpleMatch = this.SupportsAttributes && this.AllowsPrefix && (this.options.Primary == Stage3.Audio || this.options.Primary == Stage3.Visual)).Value;

    /// <summary>
    /// Only negated searches can need the recursive walk. It is always needed when the regex spans
    /// a bounded depth on a non-flat search, or when a specific Locale is set. Otherwise it needs
    /// attribute support plus a wildcard or anchoring.
    /// </summary>
    protected bool NeedsFilter
    {
        get
        {
            if (IsNegated)
            {
                if (this.wildcardDepth <= 0 || this.IsFlatSearch)
                {
                    if (this.Locale is null or Mode.Any)
                    {
                        return this.SupportsAttributes && (this.HasWildcard || this.IsAnchored);
                    }
                }

                return true;
            }

            return false;
        }
    }

    protected int MaxDepth => this.wildcardDepth <= 0 ? 40 : this.wildcardDepth;

    protected Mode SearchTarget => this.Locale ?? Mode.Any;

    /// <summary>
    /// When true, the pattern is handed to the lister as its filter. Otherwise ListFiltered applies
    /// MatchesFilter to the listing itself.
    /// </summary>
    protected bool ShouldFilterByPattern => this.isRecursive && this.AllowsAllEntries;

    protected bool IsAnchored2 => this.anchored;

    protected virtual bool AllowsAllEntries => true;

    protected virtual bool IsFlatSearch => false;

    /// <summary>
    /// When the source lookup reports no entry, this returns a bare TagValue with the given style.
    /// Exceptions fall back to that same value only for non-recursive searches; recursive ones
    /// propagate them.
    /// </summary>
    private TagValue ResolveEntry(string path, AccessMode mode = AccessMode.RecurseLinks, PathStyle? style = PathStyle.None)
    {
        try
        {
            return this.options.__ncbe8920e023c6716ded61855(path, mode, out TagValue entry, false) ? entry : new (path, style);
        }
        catch (global::System.Exception)
        when (!IsRecursive)
        {
        }

        return new (path, style);
    }

    /// <summary>
    /// Without case sensitivity the name counts as known without asking the source. A full
    /// attribute lookup happens only for attribute-capable sources with a known name and a wildcard
    /// or anchoring. Listing is refused when an anchored, attribute-capable search finds a style
    /// other than None.
    /// </summary>
    protected bool TryResolveCurrent(out TagValue current, out bool canList)
    {
        bool known = !this.CaseSensitive || this.options.IsKnownName(this.currentPath);
        current = !this.SupportsAttributes ? new (this.currentPath, PathStyle.None) : !known || (!this.HasWildcard && !this.IsAnchored) ? new (this.currentPath, null) : this.ResolveEntry(this.currentPath, style: PathStyle.None);
        canList = known && (!this.SupportsAttributes || !this.IsAnchored || current.Weight == PathStyle.None);
        return known;
    }

    /// <summary>
    /// Because this is an iterator, none of its checks, including the argument exception, run until
    /// the caller starts enumerating.
    /// </summary>
    public global::System.Collections.Generic.IEnumerable<string> Enumerate(Priority3 mode)
    {
        if (this.isEmpty)
        {
            yield break;
        }

        if (mode == Priority3.FilesDirectoriesAndLinks && this.IsRecursive)
        {
            throw new global::System.ArgumentException(Decoder2.Decode(""));
        }

        bool isFileMode = mode == Priority3.FilesAndLinksOnly
                ;
        bool isDirectoryMode = mode == Priority3.DirectoriesAndLinksOnly
                ;
        // An unknown start path still yields itself in file mode when the source knows it by
        // extension and it passes the dot-flag check. In directory mode, a recursive search
        // reports it as not a directory.
        if (!this.TryResolveCurrent(out TagValue current, out bool canList))
        {
            if (this.options.IsKnownExtension(this.currentPath))
            {
                if (isFileMode)
                {
                    if (!this.SupportsAttributes || !this.HasDotFlags || this.IsEntryMatch(current))
                    {
                        yield return this.currentPath;
                    }
                }
                else if (isDirectoryMode && this.IsRecursive)
                {
                    throw new ErrorInfo(ErrorInfo.ErrorCode.NotADirectory, default, "");
                }
            }

            yield break;
        }

        if (!canList)
        {
            yield break;
        }

        // Direct files of currentPath come first for ordinary searches, and for negated walks that
        // do not target directories only.
        if (isFileMode && (!this.IsNegated || (this.NeedsFilter && this.SearchTarget != Mode.DirectoriesOnly)))
        {
            foreach (string file in this.ListFiltered(this.ListNestedEntries, this.currentPath, false))
            {
                yield return file;
            }
        }

        if (this.IsNegated)
        {
            if (this.NeedsFilter)
            {
                // For anchored searches without a full wildcard, an entry counts only if its style
                // is None. The style is resolved through directory links when it is not already
                // known.
                global::System.Func<TagValue, bool> isVisible = (TagValue entry)=>
                {
                    if (this.IsAnchored && !this.HasAllWildcard)
                    {
                        return (entry.Weight ?? this.ResolveEntry(entry.Text, AccessMode.ResolveDirectoryLink).Weight.GetValueOrDefault()) == PathStyle.None;
                    }

                    return true;
                };
                // The walker starts from the tags listed in currentPath and reaches further
                // entries by listing each entry's text the same way. It receives the visibility
                // test, the search target, MaxDepth and IsRecursive.
                using (var walker = new RecursiveEnumerator<TagValue>(this.ListEntriesAsTags(this.currentPath, isDirectoryMode).GetEnumerator(), (TagValue entry)=>this.ListEntriesAsTags(entry.Text, isDirectoryMode).GetEnumerator(), (TagValue entry)=>isDirectoryMode || (isFileMode && isVisible(entry)), isVisible, this.SearchTarget, this.MaxDepth, this.IsRecursive))
                {
                    while (walker.MoveNext())
                    {
                        TagValue entry = walker.Current;
                        if (isDirectoryMode)
                        {
                            yield return entry.Text;
                            continue;
                        }

                        if (!isFileMode)
                        {
                            continue;
                        }

                        // Files of each walked entry are listed with the pattern applied. When the
                        // search is anchored and the entry itself already matches, they are listed
                        // without the pattern but still through the entry filter.
                        if (!this.IsAnchored2 || !this.MatchesFilter(entry.Text))
                        {
                            foreach (string file in this.ListFiltered(this.ListNestedEntries, entry.Text, false))
                            {
                                yield return file;
                            }
                        }
                        else
                        {
                            foreach (string file in this.ListFiltered(this.ListNestedEntries, entry.Text, false, false))
                            {
                                yield return file;
                            }
                        }
                    }

                    // A walk that targets directories only skipped the files of currentPath at the
                    // start, so they are listed here, after the walk.
                    if (isFileMode && this.SearchTarget == Mode.DirectoriesOnly)
                    {
                        foreach (string file in this.ListFiltered(this.ListNestedEntries, this.currentPath, false))
                        {
                            yield return file;
                        }
                    }
                }
            }
            else if (isFileMode)
            {
                // Negated searches without the walk take files from ListAllEntries, and take
                // directories from ListSiblingEntries without the entry filter.
                foreach (string file in this.ListFiltered(this.ListAllEntries, this.currentPath, false))
                {
                    yield return file;
                }
            }
            else if (isDirectoryMode)
            {
                foreach (string directory in this.ListFiltered(this.ListSiblingEntries, this.currentPath, true))
                {
                    yield return directory;
                }
            }
        }
        else if (isDirectoryMode)
        {
            // Non-negated directory mode lists only the direct entries of currentPath, with the
            // pattern applied.
            foreach (TagValue entry in this.ListEntriesAsTags(this.currentPath, true))
            {
                yield return entry.Text;
            }
        }
    }

    /// <summary>
    /// With applyPattern false, the pattern is skipped entirely. Otherwise it goes to the lister
    /// when ShouldFilterByPattern holds, or MatchesFilter filters afterwards. skipEntryFilter
    /// bypasses ApplyEntryFilter.
    /// </summary>
    private global::System.Collections.Generic.IEnumerable<string> ListFiltered(global::System.Func<string, string?, global::System.Collections.Generic.IEnumerable<string>> list, string path, bool skipEntryFilter, bool applyPattern = true)
    {
        global::System.Collections.Generic.IEnumerable<string> v = list(path, applyPattern && ShouldFilterByPattern ? pattern : null);
        if (applyPattern && !ShouldFilterByPattern)
        {
            v = v.Where(this.MatchesFilter);
        }

        return skipEntryFilter ? v : this.ApplyEntryFilter(v);
    }

    /// <summary>
    /// Without attribute support, every path becomes a None-style tag. Anchored searches resolve
    /// each path, adding symbolic-link resolution when IsSimpleMatch holds; other searches get an
    /// unresolved tag. Visibility filtering is skipped only for the BuiltInLinks display mode.
    /// </summary>
    protected virtual global::System.Collections.Generic.IEnumerable<TagValue> CreateEntries(global::System.Collections.Generic.IEnumerable<string> paths)
    {
        if (!this.SupportsAttributes)
        {
            return paths.Select((string p)=>new TagValue(p, PathStyle.None));
        }

        bool builtIn = this.EffectiveKind == DisplayMode.BuiltInLinks;
        AccessMode mode = AccessMode.ResolveDirectoryLink;
        if (this.IsSimpleMatch)
        {
            mode |= AccessMode.ResolveSymbolicLink;
        }

        var entries = this.IsAnchored ? paths.Select(p=>this.ResolveEntry(p, mode)) : paths.Select((string p)=>new TagValue(p, null));
        return builtIn ? entries : entries.Where(this.IsEntryVisible);
    }

    /// <summary>
    /// Always skips the entry filter; CreateEntries handles visibility instead.
    /// </summary>
    private global::System.Collections.Generic.IEnumerable<TagValue> ListEntriesAsTags(string path, bool applyPattern)
    {
        global::System.Collections.Generic.IEnumerable<string> v = ListFiltered(this.ListEntries, path, true, applyPattern);
        return this.CreateEntries(v);
    }

    /// <summary>
    /// Passes everything through unless attributes are supported, HasDotFlags is set and
    /// HasAllDotFlags is not.
    /// </summary>
    protected global::System.Collections.Generic.IEnumerable<string> ApplyEntryFilter(global::System.Collections.Generic.IEnumerable<string> c) => !this.SupportsAttributes || !this.HasDotFlags || this.HasAllDotFlags
                ? c
                : c.Where(p=>this.IsEntryMatch(TagValue.FromText(p)));

    /// <summary>
    /// Null entries never match, and matchesAll skips the matcher.
    /// </summary>
    protected bool MatchesFilter(string entry) => entry != null && (this.matchesAll || this.entryMatcher(entry));
}
