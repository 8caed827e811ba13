/*
 * Wraps a path string in the FilePath value type, which defers all validation: constructors only
 * store the text and a kind guess, and the first property that needs layout calls EnsureParsed,
 * whose TryParseLayout pass writes root kind, depth, segment count, root length, last segment
 * start and flags into the instance. ScanRoot is shared by that pass and by TrySplitSegments,
 * which builds PathSegment ranges on demand for indexing, slicing, normalizing and enumeration and
 * fails with TooManySegments past 40 segments. Joining, trimming and slicing build new FilePath
 * values from strings, while flag-only changes reuse the parsed layout through the private copy
 * constructor. Equality, hashing and ordering go through PathComparer, which treats '\\' and '/'
 * as the same character and ignores case unless IsCaseSensitive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

public partial struct FilePath : IOrderable2<FilePath>, IOrderable<FilePath>, IComparable<FilePath>, IEquatable<FilePath>, IComparableBridge<FilePath>, IComparable, IOrderable2<string>, IOrderable<string>, IComparable<string>, IEquatable<string>, IComparableBridge<string>, IOrderable<ReadOnlySpan<char>>, IComparable<ReadOnlySpan<char>>, IEquatable<ReadOnlySpan<char>>, ISegmentedList<FilePath, EntryKey>, IReadOnlyList<EntryKey>, IEnumerable<EntryKey>, IEnumerable, IReadOnlyCollection<EntryKey>, IProvider<FilePath>, IReadOnlyList<string>, IEnumerable<string>, IReadOnlyCollection<string>, ITextValue<FilePath>, IParsable<FilePath>, IStringBuilderVisitor, IFormattable, ISpanFormattable
{
	/// <summary>
	/// Layout kinds that begin with some form of root. TryParseLayout turns them into the Rooted or
	/// DriveRooted flag, and the PathSegment constructor gives segments of these kinds
	/// FlagSet.Root.
	/// </summary>
	private const RenderFlags2 RootedKinds = RenderFlags2.Root | RenderFlags2.Home | RenderFlags2.DriveRelative | RenderFlags2.Drive | RenderFlags2.Unc | RenderFlags2.Device | RenderFlags2.LongDrive | RenderFlags2.LongUnc | RenderFlags2.LongDevice;
	/// <summary>
	/// The subset of rooted kinds that gets the Rooted flag in every style; Root and DriveRelative
	/// only get it when the style reports no backslash.
	/// </summary>
	private const RenderFlags2 AnchoredKinds = RenderFlags2.Home | RenderFlags2.Drive | RenderFlags2.Unc | RenderFlags2.Device | RenderFlags2.LongDrive | RenderFlags2.LongUnc | RenderFlags2.LongDevice;
	/// <summary>
	/// Only consulted when the kind is not rooted, so DriveRelative, which also appears in
	/// RootedKinds, never reaches the Relative branch in TryParseLayout.
	/// </summary>
	private const RenderFlags2 RelativeKinds = RenderFlags2.Current | RenderFlags2.Parent | RenderFlags2.Name | RenderFlags2.DriveRelative;
	/// <summary>
	/// The two kind bits that AsAbsolute, AsRooted and WithFormat clear before setting at most one
	/// of them again.
	/// </summary>
	private const Channel3 KindMask = Channel3.Directory | Channel3.File;

	public static readonly string[] ReservedNames =
	[
		Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""),
		Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""),
		Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""),
		Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode("")
	];

	// Characters that are invalid for Windows paths
	public static readonly char[] InvalidFileNameChars = ['<', '>', ':', '|', '"', '?', '*', '\0', '/', '\\'];
	/// <summary>
	/// The platform's invalid path characters plus five wildcard and quoting characters that some
	/// platforms leave out of that list.
	/// </summary>
	public static readonly char[] InvalidPathChars = [.. Path.GetInvalidPathChars(), '<', '>', '"', '?', '*'];
	public static readonly char[] SeparatorChars = "\\/".ToCharArray();
	public static readonly char[] EmptyCharArray = Decoder2.Decode("").ToCharArray();
	/// <summary>
	/// Any platform other than Windows, macOS included, is treated as case sensitive; every default
	/// comparer, comparison and regex option below follows from this one value.
	/// </summary>
	public static readonly bool IsCaseSensitive = !PlatformInfo.Windows;

	public static readonly StringComparer OrdinalComparer = StringComparer.Ordinal;
	public static readonly StringComparer OrdinalIgnoreCaseComparer = StringComparer.OrdinalIgnoreCase;
	public static readonly StringComparison DefaultStringComparison = IsCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
	public static readonly RegexOptions DefaultRegexOptions = IsCaseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase;
	public static readonly MatchCasing DefaultMatchCasing = IsCaseSensitive ? MatchCasing.CaseSensitive : MatchCasing.CaseInsensitive;
	public static readonly PathComparerBase SensitiveComparer = new PathComparer2<CaseSensitiveSeparatorComparer>();
	public static readonly PathComparerBase InsensitiveComparer = new PathComparer2<CaseInsensitiveSeparatorComparer>();
	/// <summary>
	/// PathComparer is the comparer behind Equals, GetHashCode and CompareTo, so hashing and
	/// equality always agree on case and separator handling.
	/// </summary>
	public static readonly PathComparerBase PathComparer = IsCaseSensitive ? SensitiveComparer : InsensitiveComparer;
	public static readonly StringComparer DefaultStringComparer = IsCaseSensitive ? OrdinalComparer : OrdinalIgnoreCaseComparer;
	public static readonly string DirectorySeparatorString = new string(Path.DirectorySeparatorChar, 1);
	public static readonly char DirectorySeparatorChar = Path.DirectorySeparatorChar;
	public static readonly string ParentPrefix = ".." + DirectorySeparatorString;
	/// <summary>
	/// Holds an empty, not yet parsed path; parsing an empty path yields kind Current with the
	/// Directory flag.
	/// </summary>
	public static readonly FilePath Empty = new FilePath("");
	public static readonly SearchMode PlatformStyle = PlatformInfo.Windows ? SearchMode.Windows : SearchMode.Unix;
	public static readonly string SeparatorString = PlatformInfo.Windows ? "\\" : "/";
	public static readonly char SeparatorChar = PlatformInfo.Windows ? '\\' : '/';
	/// <summary>
	/// TrimTrailingSeparators indexes this array by the numeric SearchMode value, so the order of
	/// these four sets must match that enum; EnsureRooted always uses entry 3, which holds both
	/// separators.
	/// </summary>
	public static readonly char[][] TrimCharSets = [[SeparatorChar], ['\\'], ['/'], ['\\', '/']];
	public static readonly int MaxExtendedLength = 32767;
	/// <summary>
	/// 32767 on Windows, 1016 on macOS and 4096 elsewhere; IsLengthWithinLimit applies its own
	/// limits and does not read this value.
	/// </summary>
	public static readonly int MaxPathLength = PlatformInfo.Windows ? MaxExtendedLength : PlatformInfo.MacOs ? 1016 : 4096;
	public static readonly char[] InvalidPathCharCopy = Path.GetInvalidPathChars();
	private static readonly IReadOnlyList<PathSegment> RootSegments = new List<PathSegment> { PathSegment.RootSentinel };

	/// <summary>
	/// The raw text, kept exactly as given; constructors replace null with an empty string, but a
	/// default struct still has null here, which is why readers use path ?? "".
	/// </summary>
	internal readonly string path;
	/// <summary>
	/// Lazily filled by the Segments property; every constructor resets it to null so a new text
	/// never reuses old ranges.
	/// </summary>
	private PathSegment[] segments;
	/// <summary>
	/// RenderFlags2.None means the layout has not been parsed yet; after parsing it always holds a
	/// real kind, Current for an empty path.
	/// </summary>
	private RenderFlags2 layoutKind;
	private ushort lastSegmentStart;
	private Channel3 flags;
	/// <summary>
	/// The byte and sbyte fields keep the struct small; depth goes negative when ".." segments
	/// outnumber names.
	/// </summary>
	private byte segmentCount;
	private sbyte depth;
	private byte rootLength;

	/// <summary>
	/// Two separators of the platform style, backslashes on Windows and slashes elsewhere.
	/// </summary>
	public static string UncPrefix => PlatformStyle != SearchMode.Windows ? "//" : "\\\\";
	public static FilePath CurrentDirectory => new(Environment.CurrentDirectory, Priority3.Directory);
	/// <summary>
	/// True for an empty path, for a zero-depth path without the Rooted flag, or for text equal to
	/// Environment.CurrentDirectory under the platform's case rule.
	/// </summary>
	public bool IsWorkingDirectory => IsRelativeAnchored || string.Equals(Environment.CurrentDirectory, path, DefaultStringComparison);
	/// <summary>
	/// The emptiness check keeps the file system from being queried with an empty string.
	/// </summary>
	public bool IsExistingFile => IsNonEmpty && File.Exists(path);
	public bool IsExistingDirectory => IsNonEmpty && System.IO.Directory.Exists(path);

	/// <summary>
	/// Creates the directory unless the path is empty or IsHomeRoot; a path with the Rooted flag is
	/// passed as written, anything else is first expanded against the current directory. The
	/// returned value keeps the original text and only changes its kind bits through AsAbsolute.
	/// </summary>
	public FilePath EnsureDirectory()
	{
		if (IsNonEmpty && !IsHomeRoot)
		{
			System.IO.Directory.CreateDirectory(IsHomeRelative ? path : NormalizeFullPath(path, null, SearchMode.Default, null));
		}

		return AsAbsolute();
	}

	public FilePath ResolveFull(string basePath = null, bool? useLongPrefix = null)
	{
		// Paths carrying the Rooted flag come back unchanged; others are expanded in this path's
		// own style, and FromString then guesses the kind again from any trailing separator.
		return !IsHomeRelative ? FromString(NormalizeFullPath(path, basePath, PathStyle, useLongPrefix)) : this;
	}

	/// <summary>
	/// Turns any text into a fully qualified path: null or empty becomes "." and thus the current
	/// or base directory, and in backslash style so does whitespace-only input.
	/// </summary>
	public static string NormalizeFullPath(string rawPath, string basePath = null, SearchMode style = SearchMode.Default, bool? useLongPrefix = null)
	{
		bool? windowsStyle = MatchFlagHelpers.UsesBackslash(style);

		if (string.IsNullOrEmpty(rawPath) || (windowsStyle == true && string.IsNullOrWhiteSpace(rawPath)))
		{
			rawPath = ".";
		}

		if (!Path.IsPathFullyQualified(rawPath))
		{
			// Before expansion, a raw path too long for its style gets a fixed prefix unless it
			// already starts with it, so Path.GetFullPath sees the prefixed form.
			if (!IsLengthWithinLimit(rawPath.Length, windowsStyle) && !StringHelpers.StartsWithOrdinal(rawPath, Decoder2.Decode("")))
			{
				rawPath = Decoder2.Decode("") + rawPath;
			}

			// basePath null resolves against the process's current directory; otherwise the
			// two-argument overload combines with basePath.
			rawPath = basePath == null ? Path.GetFullPath(rawPath) : Path.GetFullPath(rawPath, basePath);
		}

		// Fully qualified input skips expansion but still reaches this step. useLongPrefix true
		// always adds the prefix, false never does, and null adds it only in backslash style when
		// the result is 260 characters or longer, e.g. a 300-character Windows path.
		if (useLongPrefix == true || useLongPrefix == null && windowsStyle == true && rawPath.Length > 259)
		{
			if (!StringHelpers.StartsWithOrdinal(rawPath, Decoder2.Decode("")))
			{
				rawPath = Decoder2.Decode("") + rawPath;
			}
		}

		return rawPath;
	}

	public static bool TryGetDirectoryName(string rawPath, out string directoryName)
	{
		// Returns false for null or empty text and for any exception from Path.GetDirectoryName;
		// on success it returns true even when the name comes back null, as it does for a root.
		directoryName = null;
		if (StringHelpers.IsNullOrEmptyText(rawPath))
		{
			return false;
		}

		try
		{
			directoryName = Path.GetDirectoryName(rawPath);
			return true;
		}
		catch
		{
		}

		return false;
	}

	/// <summary>Create a new path from a <see cref="FileInfo"/>.</summary>
	public FilePath(FileInfo file) : this(file?.FullName, Priority3.File)
	{
	}

	/// <summary>Create a new path from a <see cref="DirectoryInfo"/>.</summary>
	public FilePath(DirectoryInfo directory) : this(directory?.FullName, Priority3.Directory)
	{
	}

	/// <summary>
	/// The cast to PathEntryBase and the null-conditional turn a null entry into an empty path
	/// instead of an exception.
	/// </summary>
	public FilePath(AppPath appPath) : this(((PathEntryBase)appPath)?.FullPath, Priority3.File)
	{
	}

	public FilePath(DirectoryEntry entry) : this(((PathEntryBase)entry)?.FullPath, Priority3.Directory)
	{
	}

	/// <summary>Takes a <see cref="string"/> and converts it into a <see cref="FilePath"/>.</summary>
	/// <param name="rawPath">Can be null.</param>
	public FilePath(string rawPath) : this(rawPath, null)
	{
	}

	/// <summary>Takes a <see cref="string"/> and converts it into a <see cref="FilePath"/>.</summary>
	/// <param name="rawPath">Can be null.</param>
	/// <param name="kind">Used as the kind of the path if not null, otherwise it is guessed from a trailing separator.</param>
	/// <param name="unixStyle">Marks the path as using forward slashes.</param>
	public FilePath(string rawPath, Priority3? kind, bool unixStyle = false)
	{
		segments = null;
		path = rawPath ?? "";
		// Without an explicit kind, a trailing '\\' or '/' makes the path a Directory and anything
		// else Unknown, e.g. "a/b/" versus "a/b".
		if (!kind.HasValue)
		{
			kind = EndsWithSeparator(rawPath, SearchMode.Any) ? Priority3.Directory : Priority3.Unknown;
		}

		// The Priority3 value becomes the starting flag bits by a plain numeric cast; parsing
		// later adds layout bits on top.
		flags = (Channel3)kind.Value;
		if (unixStyle)
		{
			flags |= Channel3.UnixStyle;
		}

		// Leaving layoutKind at None is what tells EnsureParsed that parsing is still due; no
		// validation happens in any constructor.
		layoutKind = RenderFlags2.None;
		depth = 0;
		rootLength = 0;
		lastSegmentStart = 0;
		segmentCount = 0;
	}

	/// <summary>
	/// Parses at most once per instance, picking forward-slash style when UnixStyle is set and
	/// backslash style otherwise. Results are written into the instance it is called on, and the
	/// returned copy is what the public properties read, so parse errors such as LookupException
	/// surface on first property access.
	/// </summary>
	private FilePath EnsureParsed(SearchMode? style = null)
	{
		if (layoutKind == RenderFlags2.None)
		{
			TryParseLayout(path, ref flags, out layoutKind, out depth, out rootLength, out lastSegmentStart, out segmentCount,
				style ?? (EnumHelpers.HasFlags(flags, Channel3.UnixStyle) ? SearchMode.Unix : SearchMode.Windows));
		}

		return this;
	}

	/// <summary>
	/// Reuses every parsed layout field from source while taking new flags, so changing kind bits
	/// costs no reparse. A caller passing different text must keep it consistent with that layout,
	/// as TrimTrailing does when it only drops the final separator.
	/// </summary>
	private FilePath(FilePath source, Channel3 flags, string rawPath = null)
	{
		segments = null;
		path = rawPath ?? source.path;
		this.flags = flags;
		layoutKind = source.layoutKind;
		depth = source.depth;
		rootLength = source.rootLength;
		lastSegmentStart = source.lastSegmentStart;
		segmentCount = source.segmentCount;
	}

	/// <summary>
	/// Computes layout in one forward pass over the characters without allocating. Returns false
	/// only for empty input, which is marked Directory; every malformed shape throws
	/// LookupException with a specific ResultCode.
	/// </summary>
	private static unsafe bool TryParseLayout(string rawPath, ref Channel3 flags, out RenderFlags2 kind, out sbyte depth, out byte rootLength, out ushort lastSegmentStart, out byte segmentCount, SearchMode style = SearchMode.Windows)
	{
		// A style that UsesBackslash reports as false marks the path UnixStyle, which later steers
		// AllowsRelative, PathStyle and SeparatorText.
		bool? windowsStyle = MatchFlagHelpers.UsesBackslash(style);
		if (windowsStyle == false)
		{
			flags |= Channel3.UnixStyle;
		}

		depth = 0;
		rootLength = 0;
		lastSegmentStart = 0;
		kind = RenderFlags2.Current;
		segmentCount = 0;

		if (string.IsNullOrEmpty(rawPath))
		{
			flags |= Channel3.Directory;
			return false;
		}

		// index is the position of the last character ScanRoot consumed, -1 when it consumed none;
		// rootEnd is the length of a leading root or name, and rootSegments counts separator-ended
		// parts a UNC or device root still needs.
		int index = -1;
		int rootEnd = 0;
		int rootSegments = 0;
		bool rooted;
		bool simple = true;
		int length = rawPath.Length;

		// The length limit is checked before scanning so oversized text fails with TooLong rather
		// than overflowing the narrow layout fields.
		if (!IsLengthWithinLimit(length, windowsStyle))
		{
			throw new LookupException(ResultCode.TooLong, rawPath, null, null);
		}

		fixed (char* chars = rawPath)
		{
			ScanRoot(chars, length, ref index, ref rootEnd, ref rootSegments, ref kind, windowsStyle);

			// In backslash style, a bare Root such as "\\temp" and a DriveRelative such as "C:x"
			// get DriveRooted; the same Root as "/tmp" in forward-slash style gets Rooted.
			rooted = EnumHelpers.HasAnyFlag(kind, RootedKinds);
			if (rooted)
			{
				if (EnumHelpers.HasAnyFlag(kind, AnchoredKinds) || windowsStyle == false)
				{
					flags |= Channel3.Rooted;
				}
				else
				{
					flags |= Channel3.DriveRooted;
				}
			}
			else if (EnumHelpers.HasAnyFlag(kind, RelativeKinds))
			{
				flags |= Channel3.Relative;
			}

			// Simple survives only for Root, Name, or a Current kind with rootEnd 0; a "./" prefix
			// gives rootEnd 1 and so clears it.
			if (!EnumHelpers.HasAnyFlag(kind, RenderFlags2.Root | RenderFlags2.Name))
			{
				if (kind != RenderFlags2.Current || rootEnd != 0)
				{
					simple = false;
				}
			}

			// A Name kind means ScanRoot already consumed the first name, which counts as one
			// level of depth.
			if (kind == RenderFlags2.Name)
			{
				depth = 1;
			}

			// The leading part found by ScanRoot is counted as a segment unless it is a "./"
			// prefix with more text after it; "." alone is at its end and so is counted.
			if (rootSegments == 0)
			{
				bool atEnd = index >= length - 1;
				if (kind != RenderFlags2.Current || atEnd)
				{
					segmentCount++;
					if (kind == RenderFlags2.Parent)
					{
						depth--;
					}

					if (rooted)
					{
						// Root length includes the character after the root: "/x" gives 1 and
						// "C:\\x" gives 3, covering "C:\\"; the Min keeps it within the text.
						rootLength = (byte)MathHelper.Min(rootEnd + 1, length);
					}

					// A DriveRelative root has no separator after the colon, so one is subtracted:
					// "C:x" ends with root length 2.
					if (kind == RenderFlags2.DriveRelative)
					{
						rootLength--;
					}
				}

				// The whole text was the root or a single name, e.g. "/", "C:\\" or "abc", so
				// there is nothing left to scan.
				if (atEnd)
				{
					if (chars[length - 1] == '\\' || chars[length - 1] == '/')
					{
						flags |= Channel3.TrailingSeparator;
					}

					if (simple)
					{
						flags |= Channel3.Simple;
					}

					return true;
				}
			}
			else
			{
				simple = false;
			}

			// Scans segment by segment; runs of separators are collapsed by moving segmentStart
			// past each empty gap, and reaching the end of the text closes the final segment.
			int segmentStart = index + 1;
			while (true)
			{
				index++;
				if (index < length)
				{
					if (chars[index] != '\\' && chars[index] != '/')
					{
						continue;
					}

					if (segmentStart >= index)
					{
						segmentStart = index + 1;
						continue;
					}
				}

				// Root parts are not counted one by one: the multi-part root becomes a single
				// segment once its last part closes. For "\\\\srv\\sh\\x", "srv" ends at index 5
				// and "sh" at index 8, giving root length 9.
				if (rootSegments > 0)
				{
					if (--rootSegments == 0)
					{
						segmentCount++;
						rootLength = (byte)MathHelper.Min(index + 1, length);
					}
				}
				else
				{
					segmentCount++;
					int segmentLength = index - segmentStart;
					// A "." segment in the middle, as in "a/./b", is rejected as EmptySegment.
					if (segmentLength <= 0 || segmentLength == 1 && chars[segmentStart] == '.')
					{
						throw new LookupException(ResultCode.EmptySegment, rawPath, null, null);
					}

					// In forward-slash style "~" is only valid as the first segment, so "a/~"
					// throws HomeMisplaced.
					if (segmentLength == 1 && chars[segmentStart] == '~' && windowsStyle == false)
					{
						throw new LookupException(ResultCode.HomeMisplaced, rawPath, null, null);
					}

					// A segment starting with ':' needs backslash-capable style and at least one
					// more character; such a path is never Simple.
					if (chars[segmentStart] == ':')
					{
						if (windowsStyle == false || segmentLength == 1)
						{
							throw new LookupException(ResultCode.InvalidColon, rawPath, null, null);
						}

						simple = false;
					}

					// ".." lowers depth and anything else raises it, so "../../a" ends with depth
					// -1 and three segments.
					if (segmentLength == 2 && StringHelpers.MatchesTwoChars(chars + segmentStart, '.', '.'))
					{
						depth--;
						simple = false;
					}
					else
					{
						depth++;
					}
				}

				int next = index + 1;
				if (next >= length)
				{
					// Recorded only for the final segment; Slice3, ParentSpan and the
					// final-segment properties all cut the text at this offset.
					lastSegmentStart = (ushort)segmentStart;
					break;
				}

				segmentStart = next;
			}

			if (chars[length - 1] == '\\' || chars[length - 1] == '/')
			{
				flags |= Channel3.TrailingSeparator;
			}

			// Input that ends while a multi-part root is still open, such as "\\\\server" with no
			// share, throws IncompleteRoot.
			if (rootSegments > 0)
			{
				throw new LookupException(ResultCode.IncompleteRoot, rawPath, null, null);
			}

			if (simple)
			{
				flags |= Channel3.Simple;
			}
		}

		return true;
	}

	/// <summary>
	/// Classifies the start of the text and reports through its ref arguments; callers guarantee at
	/// least one character, since chars[0] is read without a length check.
	/// </summary>
	private static unsafe void ScanRoot(char* chars, int length, ref int index, ref int rootEnd, ref int rootSegments, ref RenderFlags2 kind, bool? windowsStyle)
	{
		bool secondIsSeparator = length > 1 && (chars[1] == '\\' || chars[1] == '/');
		bool thirdIsSeparator = length > 2 && (chars[2] == '\\' || chars[2] == '/');

		// A leading backslash is rejected outright in forward-slash style.
		if (chars[0] == '\\')
		{
			if (windowsStyle == false)
			{
				throw new LookupException(ResultCode.BackslashNotAllowed, new string(chars, 0, length), null, null);
			}

			if (length > 1 && chars[1] == '\\')
			{
				// After "\\\\?\\", "UNC\\" gives LongUnc needing server and share parts, a drive
				// letter with ":\\" gives LongDrive with rootEnd 6, and anything else gives
				// LongDevice needing two more parts.
				if (StringHelpers.MatchesTwoChars(chars + 2, '?', '\\'))
				{
					if (length > 7 && StringHelpers.MatchesFourChars(chars + 4, 'U', 'N', 'C', '\\'))
					{
						kind = RenderFlags2.LongUnc;
						rootSegments = 2;
						index = 7;
						return;
					}

					if (length > 6 && StringHelpers.MatchesTwoChars(chars + 5, ':', '\\'))
					{
						kind = RenderFlags2.LongDrive;
						rootEnd = 6;
						index = 6;
						return;
					}

					kind = RenderFlags2.LongDevice;
					rootSegments = 2;
					index = 3;
					return;
				}

				// "\\\\.\\" gives Device with one more root part; any other double backslash is
				// plain Unc, needing server and share.
				if (StringHelpers.MatchesTwoChars(chars + 2, '.', '\\'))
				{
					kind = RenderFlags2.Device;
					rootSegments = 1;
					index = 3;
					return;
				}

				kind = RenderFlags2.Unc;
				rootSegments = 2;
				index = 1;
				return;
			}

			kind = RenderFlags2.Root;
			index = 0;
			return;
		}

		// A leading '/' always means Root, even when a second slash follows, so "//server" is not
		// treated as Unc here.
		if (chars[0] == '/')
		{
			kind = RenderFlags2.Root;
			index = 0;
			return;
		}

		if (chars[0] == '.')
		{
			if (length > 1)
			{
				// A second '.' makes the whole prefix Parent; index lands on the separator after
				// ".." when there is one, so the main loop starts after it.
				if (chars[1] == '.')
				{
					kind = RenderFlags2.Parent;
					rootEnd = 2;
					index = thirdIsSeparator ? 2 : 1;
					return;
				}

				// "./" becomes Current with rootEnd 1. A name such as ".git" leaves kind at the
				// caller's Current, index -1 and rootEnd 0, so the main loop scans it as an
				// ordinary segment.
				if (secondIsSeparator)
				{
					kind = RenderFlags2.Current;
					index = 1;
					rootEnd = 1;
				}
			}
			else
			{
				kind = RenderFlags2.Current;
				index = 0;
				rootEnd = 1;
			}

			return;
		}

		// '~' counts as home only when alone or followed by a separator; backslash-only style
		// rejects it, while a style reporting both separators accepts it.
		if (chars[0] == '~' && (length == 1 || secondIsSeparator))
		{
			if (windowsStyle == true)
			{
				throw new LookupException(ResultCode.HomeNotAllowed, new string(chars, 0, length), null, null);
			}

			kind = RenderFlags2.Home;
			index = secondIsSeparator ? 1 : 0;
			rootEnd = 1;
			return;
		}

		// Any first character followed by ':' is treated as a drive here; "X:\\" is Drive and "X:"
		// followed by anything else is DriveRelative.
		if (length > 1 && chars[1] == ':')
		{
			if (windowsStyle == false)
			{
				throw new LookupException(ResultCode.DriveNotAllowed, new string(chars, 0, length), null, null);
			}

			if (thirdIsSeparator)
			{
				kind = RenderFlags2.Drive;
				index = 2;
				rootEnd = 2;
				return;
			}

			kind = RenderFlags2.DriveRelative;
			index = 1;
			rootEnd = 2;
			return;
		}

		// Everything else starts with a name, scanned up to the first separator or colon; index
		// ends on that character, or on the last character when none occurs, and rootEnd holds the
		// name length.
		kind = RenderFlags2.Name;
		while (length-- > 0)
		{
			index++;
			if (*chars == '\\' || *chars == '/' || *chars == ':')
			{
				return;
			}

			rootEnd++;
			chars++;
		}
	}

	/// <summary>
	/// Writes PathSegment ranges for rawPath into the caller's span and returns how many were
	/// written, using the same root and gap rules as TryParseLayout so the count matches
	/// SegmentCount. Ends are inclusive indexes. Callers provide 40 entries, and a 41st segment
	/// throws TooManySegments.
	/// </summary>
	public static unsafe int TrySplitSegments(string rawPath, ref Span<PathSegment> segments, SearchMode? style = SearchMode.Windows)
	{
		if (string.IsNullOrEmpty(rawPath))
		{
			return 0;
		}

		int count = 0;
		int index = -1;
		int rootEnd = 0;
		int rootSegments = 0;
		// A null style passes null on to ScanRoot and ClassifySegment, which then accept both
		// separators and skip the style-specific rejections.
		bool? windowsStyle = style.HasValue ? MatchFlagHelpers.UsesBackslash(style.Value) : null;
		RenderFlags2 kind = RenderFlags2.Current;
		int length = rawPath.Length;

		if (!IsLengthWithinLimit(length, windowsStyle))
		{
			throw new LookupException(ResultCode.TooLong, rawPath, null, null);
		}

		fixed (char* chars = rawPath)
		{
			ScanRoot(chars, length, ref index, ref rootEnd, ref rootSegments, ref kind, windowsStyle);

			// Same counting rule as TryParseLayout: a "./" prefix with more text after it produces
			// no segment.
			if (rootSegments == 0)
			{
				bool atEnd = index >= length - 1;
				if (kind != RenderFlags2.Current || atEnd)
				{
					segments[count++] = new PathSegment(kind, 0, CharUtil.WrapStringWithMask(rawPath, 0, (uint)rootEnd), (kind & RootedKinds) != 0 ? FlagSet.Root : FlagSet.Leading);
				}

				if (atEnd)
				{
					return count;
				}
			}

			int segmentStart = index + 1;
			// Positions of the last two Name segments, so they can be flagged Last and BeforeLast
			// after the scan.
			int lastNamed = -1;
			int previousNamed = -1;

			while (true)
			{
				index++;
				if (index < length)
				{
					if (chars[index] != '\\' && chars[index] != '/')
					{
						continue;
					}

					if (segmentStart >= index)
					{
						segmentStart = index + 1;
						continue;
					}
				}

				if (rootSegments > 0)
				{
					if (--rootSegments == 0)
					{
						segments[count++] = new PathSegment(kind, 0, CharUtil.WrapStringRange(rawPath, 0, index - 1), FlagSet.Root);
					}
				}
				else
				{
					// Ordinary segments are classified strictly, so "." and a misplaced "~" or ':'
					// throw here as they do in TryParseLayout.
					StringSegment segment = new StringSegment(rawPath, segmentStart, index - 1);
					RenderFlags2 segmentKind = ClassifySegment(segment, windowsStyle, true);
					if ((segmentKind & RenderFlags2.Name) != 0)
					{
						previousNamed = lastNamed;
						lastNamed = count;
					}

					segments[count] = new PathSegment(segmentKind, count, segment, FlagSet.None);
					count++;
				}

				segmentStart = index + 1;
				if (segmentStart >= length)
				{
					break;
				}

				// The cap is checked after a segment is stored and only while more text remains,
				// so exactly 40 segments still succeed.
				if (count >= 40)
				{
					throw new LookupException(ResultCode.TooManySegments, rawPath, null, null);
				}
			}

			if (lastNamed > -1)
			{
				// WithFlags replaces the flags rather than merging them, so the last name loses
				// Named and carries only Last.
				segments[lastNamed] = segments[lastNamed].WithFlags(FlagSet.Last);
			}

			if (previousNamed > -1)
			{
				segments[previousNamed] = segments[previousNamed].WithFlags(FlagSet.BeforeLast);
			}

			if (rootSegments > 0)
			{
				throw new LookupException(ResultCode.IncompleteRoot, rawPath, null, null);
			}
		}

		return count;
	}

	/// <summary>
	/// Maps one segment to a kind. In strict mode empty, ".", a misplaced "~" and a bad ':' segment
	/// throw; otherwise they become Current, Home or Stream. "~" is a Name unless the style reports
	/// no backslash, and a leading ':' marks a Stream.
	/// </summary>
	private static RenderFlags2 ClassifySegment(StringSegment segment, bool? windowsStyle, bool strict)
	{
		if (segment.IsEmpty || StringSegment.EqualsChar(segment, '.'))
		{
			if (!strict)
			{
				return RenderFlags2.Current;
			}

			throw new LookupException(ResultCode.EmptySegment, null, null, null);
		}

		if (StringSegment.SegmentEqualsString(segment, ".."))
		{
			return RenderFlags2.Parent;
		}

		if (StringSegment.EqualsChar(segment, '~'))
		{
			if (windowsStyle == false)
			{
				if (!strict)
				{
					return RenderFlags2.Home;
				}

				throw new LookupException(ResultCode.HomeMisplaced, null, null, null);
			}

			return RenderFlags2.Name;
		}

		if (segment.FirstChar == ':')
		{
			if (strict && (windowsStyle == false || segment.Length == 1))
			{
				throw new LookupException(ResultCode.InvalidColon, null, null, null);
			}

			return RenderFlags2.Stream;
		}

		return RenderFlags2.Name;
	}

	/// <summary>
	/// Built on first use and cached in this instance; an empty array stands for a path with no
	/// segments, and the array is sized to exactly SegmentCount before TrySplitSegments fills it.
	/// </summary>
	private PathSegment[] Segments
	{
		get
		{
			if (segments == null)
			{
				if (SegmentCount <= 0)
				{
					segments = Array.Empty<PathSegment>();
				}
				else
				{
					segments = new PathSegment[SegmentCount];
					Span<PathSegment> span = segments;
					TrySplitSegments(path, ref span, PathStyle);
				}
			}

			return segments;
		}
	}

	public RenderFlags2 Kind => EnsureParsed().layoutKind;
	public ushort RootLength => EnsureParsed().lastSegmentStart;
	public Channel3 Flags => EnsureParsed().flags;
	public int SegmentCount => EnsureParsed().segmentCount;
	public int Depth => EnsureParsed().depth;
	private byte RootSpanLength => EnsureParsed().rootLength;
	/// <summary>
	/// Reads layoutKind without parsing, so it is true only after this instance has been parsed.
	/// </summary>
	public bool IsKindKnown => layoutKind != RenderFlags2.None;
	public int Length2 => path?.Length ?? 0;
	public ReadOnlySpan<char> PathSpan => path.AsSpan();
	public bool IsEmpty => string.IsNullOrEmpty(path);
	public bool IsNonEmpty => !string.IsNullOrEmpty(path);
	/// <summary>
	/// True only for text that is exactly one separator character.
	/// </summary>
	public bool IsRootSeparator => Length2 == 1 && (path[0] == '/' || path[0] == '\\');
	/// <summary>
	/// True when the root covers the whole text, e.g. "C:\\" with root length 3.
	/// </summary>
	public bool IsAbsoluteRoot => !string.IsNullOrEmpty(path) && (IsRootSeparator || RootSpanLength >= path.Length);
	public bool IsRelativeAnchored => IsEmpty || Depth == 0 && IsFullyRelative;
	public bool IsRootOrEmpty => IsEmpty || IsRootSeparator;
	public bool IsRelativeNamed => !IsEmpty && !IsRootSeparator;

	/// <summary>
	/// RootLength reads lastSegmentStart, so both the check and the result concern the final
	/// segment: "a/b.txt" gives "b.txt", while "a/.." gives an empty name because ".." classifies
	/// as Parent.
	/// </summary>
	public FileName Drive
	{
		get
		{
			if (string.IsNullOrEmpty(path))
			{
				return FileName.Empty();
			}

			if (ClassifySegment(new StringSegment(path, RootLength), AllowsRelative, false) != RenderFlags2.Name)
			{
				return FileName.Empty();
			}

			return FileName.FromPath(CharUtil.WrapStringFrom(path, lastSegmentStart));
		}
	}

	/// <summary>
	/// Classifies the final segment non-strictly; GetParent and ContainingPath choose their result
	/// from it.
	/// </summary>
	public RenderFlags2 PathKind => !string.IsNullOrEmpty(path) ? ClassifySegment(new StringSegment(path, RootLength), AllowsRelative, false) : RenderFlags2.Current;

	/// <summary>
	/// Returns the text before the final segment without the separator that precedes it: "a/b/c"
	/// gives "a/b". With the Rooted flag and two segments, or a single Root segment, the separator
	/// is kept, so forward-slash "/x" gives "/".
	/// </summary>
	public ReadOnlySpan<char> ParentSpan
	{
		get
		{
			if (!string.IsNullOrEmpty(path) && RootLength != 0)
			{
				// segmentCount and layoutKind are read directly because the RootLength call has
				// already parsed this instance.
				return path.AsSpan(0, RootLength - (IsHomeRelative && (segmentCount == 2 || segmentCount == 1 && layoutKind == RenderFlags2.Root) ? 0 : 1));
			}

			return default;
		}
	}

	public ReadOnlySpan<char> RootSpan => !string.IsNullOrEmpty(path) && RootSpanLength != 0 ? path.AsSpan(0, RootSpanLength) : default;

	public bool AllowsRelative => !EnumHelpers.HasFlags(Flags, Channel3.UnixStyle);
	public bool IsLongForm => EnumHelpers.HasFlags(Flags, Channel3.UnixStyle);
	public bool IsUnc => Kind == RenderFlags2.Drive;
	public bool HasTrailingSeparator => EnumHelpers.HasFlags(Flags, Channel3.TrailingSeparator);
	public bool IsAbsolute => EnumHelpers.HasFlags(Flags, Channel3.Directory) || IsWorkingDirectory;
	public bool IsDriveRelative => EnumHelpers.HasFlags(Flags, Channel3.File);
	public bool IsFullyRelative => !EnumHelpers.HasFlags(Flags, Channel3.Rooted);
	public bool IsHomeRelative => EnumHelpers.HasFlags(Flags, Channel3.Rooted);
	public bool HasPathAfterRoot => EnumHelpers.HasAnyFlag(Flags, Channel3.Rooted | Channel3.DriveRooted);
	/// <summary>
	/// Reads the depth field directly; this is valid because IsHomeRelative has already parsed the
	/// instance. Depth 0 or below counts.
	/// </summary>
	public bool IsHomeRoot => IsHomeRelative && !(depth > 0);
	public string SeparatorText => AllowsRelative ? "\\" : "/";
	public SearchMode PathStyle => AllowsRelative ? SearchMode.Windows : SearchMode.Unix;
	/// <summary>
	/// Maps the kind bits back to Priority3, with File checked before Directory; WithFormat
	/// compares against this value.
	/// </summary>
	public Priority3 PathFormat => IsDriveRelative ? Priority3.File : IsAbsolute ? Priority3.Directory : Priority3.Unknown;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsLengthWithinLimit(int length, bool? windowsStyle)
	{
		// A null style counts as backslash style: 32767 characters, against 1016 for forward-slash
		// style, so a 2000-character path passes only in the former.
		return length <= (windowsStyle != false ? MaxExtendedLength : 1016);
	}

	/// <summary>
	/// Returns "" for null or empty input, the input unchanged when neither mode bit is set, and
	/// only swaps separators when ReplaceSeparators is set without CollapseSegments.
	/// </summary>
	public static string Normalize(string rawPath, out ResultCode result, ParseMode mode = ParseMode.ReplaceSeparators | ParseMode.CollapseSegments, SearchMode style = SearchMode.Default)
	{
		result = ResultCode.None;
		if (string.IsNullOrEmpty(rawPath))
		{
			return "";
		}

		if (!EnumHelpers.HasAnyFlag(mode, ParseMode.ReplaceSeparators | ParseMode.CollapseSegments))
		{
			return rawPath;
		}

		if ((mode & ParseMode.ReplaceSeparators) != 0 && (mode & ParseMode.CollapseSegments) == 0)
		{
			return ReplaceSeparators(rawPath, style);
		}

		if ((mode & ParseMode.CollapseSegments) != 0)
		{
			char separator = MatchFlagHelpers.SeparatorChar(style, false);

			// The split uses a null style and a 40-entry stack buffer, so both separators are
			// accepted and inputs over the segment cap throw.
			Span<PathSegment> parsed = stackalloc PathSegment[40];
			int parsedCount = TrySplitSegments(rawPath, ref parsed, null);

			Span<PathSegment> kept = stackalloc PathSegment[parsedCount];
			int keptCount = 0;
			bool allowAboveRoot = (mode & ParseMode.AllowAboveRoot) != 0;

			for (int i = 0; i < parsedCount; i++)
			{
				PathSegment segment = parsed[i];

				// A ".." removes the previous kept segment unless that one is also "..", so
				// leading ".." segments pile up. Removing a root is refused unless AllowAboveRoot
				// is set; the ".." is then kept and result becomes ParentOutOfRoot. For example a,
				// b, .., c keeps a and c.
				if (segment.Kind == RenderFlags2.Parent && keptCount > 0 && kept[keptCount - 1].Kind != RenderFlags2.Parent)
				{
					if (!allowAboveRoot && (kept[keptCount - 1].Kind & RootedKinds) != 0)
					{
						result = ResultCode.ParentOutOfRoot;
					}
					else
					{
						keptCount--;
						continue;
					}
				}

				kept[keptCount++] = segment;
			}

			ReadOnlySpan<char> span = rawPath.AsSpan();
			char last = span[span.Length - 1];
			bool trailingSeparator = last == '\\' || last == '/';
			// Everything collapsed away: "a/.." gives "" and "a/../" gives a single separator.
			if (keptCount == 0)
			{
				return trailingSeparator ? MatchFlagHelpers.SeparatorString(style, false) : "";
			}

			PooledCharBuffer buffer = default;
			int index = 0;
			// Kept segments are rejoined with the style's separator, so collapsing also normalizes
			// separators; a trailing separator in the input is reproduced.
			while (index < keptCount)
			{
				PathSegment segment = kept[index++];
				buffer.AppendSpan(span.Slice(segment.Start, segment.Length));

				if (trailingSeparator || index < keptCount)
				{
					buffer.AppendChar(separator);
				}
			}

			return buffer.ReleaseString();
		}

		return rawPath;
	}

	public static string ReplaceSeparators(string rawPath, SearchMode style = SearchMode.Default)
	{
		if (string.IsNullOrEmpty(rawPath))
		{
			return "";
		}

		char separator = MatchFlagHelpers.SeparatorChar(style, false);
		// Turns backslashes into the style's separator when that is not a backslash, and slashes
		// into backslashes otherwise.
		return separator != '\\' ? rawPath.Replace('\\', separator) : rawPath.Replace('/', separator);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsSeparatorChar(char c, SearchMode style = SearchMode.Any)
	{
		// A null answer from the style helpers counts as allowed, so SearchMode.Any accepts both
		// characters.
		if (c == '/' && MatchFlagHelpers.UsesForwardSlash(style) != false)
		{
			return true;
		}

		if (c == '\\')
		{
			return MatchFlagHelpers.UsesBackslash(style) != false;
		}

		return false;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool StartsWithSeparator(string rawPath, SearchMode style = SearchMode.Any)
	{
		return rawPath?.Length > 0 && IsSeparatorChar(rawPath[0], style);
	}

	public static string EnsureRooted(string rawPath, SearchMode style, bool separatorIfEmpty = false)
	{
		if (!string.IsNullOrEmpty(rawPath))
		{
			// Text already starting with a separator of the style is returned as is; otherwise
			// leading '\\' and '/' are trimmed and one style separator is prepended, so "\\a" in
			// forward-slash style becomes "/a".
			return IsSeparatorChar(rawPath[0], style) ? rawPath : MatchFlagHelpers.SeparatorString(style, false) + rawPath.TrimStart(TrimCharSets[3]);
		}

		return separatorIfEmpty ? MatchFlagHelpers.SeparatorString(style, false) : "";
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool EndsWithSeparator(string rawPath, SearchMode style = SearchMode.Any)
	{
		return rawPath?.Length > 0 && IsSeparatorChar(rawPath[rawPath.Length - 1], style);
	}

	public static string TrimTrailingSeparators(string rawPath, SearchMode style = SearchMode.Any)
	{
		// Removes every trailing separator of the chosen set, not just one.
		return !string.IsNullOrEmpty(rawPath) ? rawPath.TrimEnd(TrimCharSets[(int)style]) : "";
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsDriveLetter(char c)
	{
		return CharUtil.IsAsciiLetter(c);
	}

	public static bool IsRooted(string rawPath, SearchMode style = SearchMode.Default)
	{
		if (rawPath?.Length > 0)
		{
			// A leading separator of either kind counts in every style; '~' needs forward-slash
			// capable style and a letter with ':' needs backslash-capable style, so "C:x" counts.
			if (IsSeparatorChar(rawPath[0], SearchMode.Any))
			{
				return true;
			}

			if (MatchFlagHelpers.UsesForwardSlash(style) != false && rawPath[0] == '~')
			{
				return true;
			}

			if (rawPath.Length > 1 && MatchFlagHelpers.UsesBackslash(style) != false && IsDriveLetter(rawPath[0]))
			{
				return rawPath[1] == ':';
			}
		}

		return false;
	}

	public static bool IsRelativeLike(string rawPath, SearchMode style = SearchMode.Default)
	{
		if (rawPath?.Length > 0)
		{
			// Fully qualified paths always qualify; otherwise only forward-slash capable styles
			// count a leading separator or '~'.
			if (Path.IsPathFullyQualified(rawPath))
			{
				return true;
			}

			return MatchFlagHelpers.UsesForwardSlash(style) != false && (IsSeparatorChar(rawPath[0], SearchMode.Any) || rawPath[0] == '~');
		}

		return false;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsSeparatorSpan(ReadOnlySpan<char> span, SearchMode style = SearchMode.Any)
	{
		return span.Length == 1 && IsSeparatorChar(span[0], style);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsEmptyOrSeparator(ReadOnlySpan<char> span, SearchMode style = SearchMode.Any)
	{
		return span.IsEmpty || IsSeparatorSpan(span, style);
	}

	/// <summary>
	/// Returns the text after the last separator, or the whole string when there is none, since
	/// index ends at -1 and the segment starts at 0.
	/// </summary>
	public static StringSegment GetFileName(string rawPath)
	{
		if (StringHelpers.IsNullOrEmptyText(rawPath))
		{
			return StringSegment.FromString(rawPath);
		}

		int index = rawPath.Length;
		while (index-- > 0)
		{
			if (rawPath[index] == '/' || rawPath[index] == '\\')
			{
				break;
			}
		}

		return new StringSegment(rawPath, index + 1);
	}

	/// <summary>
	/// Joins two strings with exactly one separator between them. When one side is empty,
	/// ensureSeparator adds a style separator on the joining side if missing; both empty gives a
	/// lone separator or "".
	/// </summary>
	public static string Combine(string left, string right, bool ensureSeparator = false, bool trimJoin = true, SearchMode style = SearchMode.Default)
	{
		if (string.IsNullOrEmpty(left) && string.IsNullOrEmpty(right))
		{
			return ensureSeparator ? MatchFlagHelpers.SeparatorString(style, false) : "";
		}

		if (string.IsNullOrEmpty(right))
		{
			return ensureSeparator && !IsSeparatorChar(left[left.Length - 1], SearchMode.Any) ? left + MatchFlagHelpers.SeparatorString(style, false) : left;
		}

		if (string.IsNullOrEmpty(left))
		{
			return ensureSeparator && !IsSeparatorChar(right[0], SearchMode.Any) ? MatchFlagHelpers.SeparatorString(style, false) + right : right;
		}

		bool leftEndsWithSeparator = IsSeparatorChar(left[left.Length - 1], SearchMode.Any);
		bool rightStartsWithSeparator = IsSeparatorChar(right[0], SearchMode.Any);

		// Capacity covers both inputs plus the one separator this method may insert.
		PooledCharBuffer buffer = new(left.Length + right.Length + 1);

		if (leftEndsWithSeparator)
		{
			buffer.AppendString(left);

			// With trimJoin the right side's leading separators are skipped: "a/" and "/b" give
			// "a/b"; without it they give "a//b".
			if (trimJoin & rightStartsWithSeparator)
			{
				buffer.AppendSpan(right.AsSpan().Slice(IndexOfSeparator(right, ValidationLevel.Start)));
			}
			else
			{
				buffer.AppendString(right);
			}
		}
		else if (rightStartsWithSeparator)
		{
			buffer.AppendString(left);
			// Slicing one before the first non-separator keeps exactly one of the right side's
			// leading separators: "a" and "//b" give "a/b".
			buffer.AppendSpan(right.AsSpan().Slice(IndexOfSeparator(right, ValidationLevel.Start) - 1));
		}
		else
		{
			buffer.AppendString(left);
			buffer.AppendChar(MatchFlagHelpers.SeparatorChar(style, false));
			buffer.AppendString(right);
		}

		return buffer.ReleaseString();
	}

	public static int CountSeparators(string rawPath)
	{
		if (string.IsNullOrEmpty(rawPath))
		{
			return 0;
		}

		int count = 0;
		ReadOnlySpan<char> view = rawPath.AsSpan();

		for (int i = 0; i < view.Length; i++)
		{
			char c = view[i];
			if (c == '/' || c == '\\')
			{
				count++;
			}
		}

		return count;
	}

	public static int IndexOfSeparator(string rawPath, ValidationLevel side)
	{
		// Returns what CountTrimmedChars reports for '/' and '\\' on the given side; Combine
		// slices the right operand by this value.
		return StringHelpers.CountTrimmedChars(rawPath, side, '/', '\\');
	}

	/// <summary>
	/// Replaces the kind bits with Directory while keeping text and parsed layout; returns this
	/// when IsAbsolute already holds.
	/// </summary>
	public FilePath AsAbsolute()
	{
		if (!IsAbsolute)
		{
			return new FilePath(this, EnumHelpers.SetFlags(EnumHelpers.ClearFlags(flags, KindMask), Channel3.Directory));
		}

		return this;
	}

	/// <summary>
	/// Replaces the kind bits with File while keeping text and parsed layout.
	/// </summary>
	public FilePath AsRooted()
	{
		if (!IsDriveRelative)
		{
			return new FilePath(this, EnumHelpers.SetFlags(EnumHelpers.ClearFlags(flags, KindMask), Channel3.File));
		}

		return this;
	}

	public FilePath WithFormat(Priority3 format)
	{
		if (PathFormat != format)
		{
			Channel3 cleared = EnumHelpers.ClearFlags(flags, KindMask);
			// Priority3.Unknown clears both kind bits; File or Directory sets the matching one.
			return new FilePath(this, EnumHelpers.SetFlagsIf(EnumHelpers.SetFlagsIf(cleared, format == Priority3.File, Channel3.File), format == Priority3.Directory, Channel3.Directory));
		}

		return this;
	}

	public FilePath TrimTrailing(SearchMode style = SearchMode.Any, bool keepRoot = false)
	{
		if (IsEmpty)
		{
			return this;
		}

		// A path that is a single separator is either kept, with keepRoot, or reduced to Empty.
		if (IsSeparatorSpan(PathSpan, style))
		{
			return keepRoot ? this : Empty;
		}

		// An unparsed path without keepRoot is trimmed textually, removing every trailing
		// separator, and rebuilt with the same PathFormat, avoiding a parse.
		if (!(IsKindKnown | keepRoot))
		{
			return new FilePath(TrimTrailingSeparators(path, style), PathFormat, false);
		}

		if ((Flags & Channel3.TrailingSeparator) == 0)
		{
			return this;
		}

		// Otherwise the parsed TrailingSeparator flag decides, and exactly one character is
		// dropped; non-root text keeps its layout through the copy constructor.
		if (!IsAbsoluteRoot)
		{
			return new FilePath(this, flags & ~Channel3.TrailingSeparator, path.Substring(0, path.Length - 1));
		}

		// A path that is entirely root, such as "C:\\", loses its separator only without keepRoot,
		// and the shorter text is parsed afresh.
		if (!keepRoot)
		{
			return new FilePath(path.Substring(0, path.Length - 1));
		}

		return this;
	}

	public bool StartsWithPath(FilePath other, StringComparison? comparison = null, SearchMode style = SearchMode.Windows)
	{
		return StartsWithPathCore(other, SortOrder2.Both, comparison, style);
	}

	public FilePath AppendString(string value, Priority3? kind = null, bool strict = false)
	{
		// A null string becomes an empty span here, so appending null behaves like appending
		// nothing.
		return JoinSpan(value.AsSpan(), kind, strict);
	}

	/// <summary>
	/// Appends text with exactly one separator at the join; an empty value only applies kind. In
	/// strict mode a path with the File bit throws AppendToFile.
	/// </summary>
	public FilePath JoinSpan(ReadOnlySpan<char> value, Priority3? kind = null, bool strict = false)
	{
		if (value.IsEmpty)
		{
			return kind.HasValue ? WithFormat(kind.Value) : this;
		}

		if (IsDriveRelative && strict)
		{
			throw new LookupException(ResultCode.AppendToFile, path, null, null);
		}

		// The kind is always passed explicitly to the new path, so no guess from a trailing
		// separator takes place; null becomes the default Priority3 value.
		Priority3 format = kind.GetValueOrDefault();
		if (HasTrailingSeparator)
		{
			// A trailing separator here means the value's leading separators are dropped: "a/" and
			// "/b" give "a/b". IsLongForm reads UnixStyle, so the result keeps this path's slash
			// style.
			return new FilePath(StringHelpers.ConcatWithSpan(path, value.TrimStart("\\/".AsSpan())), format, IsLongForm);
		}

		if (!StringHelpers.StartsWithAny(value, '\\', '/'))
		{
			// Without a separator on either side, SeparatorText is inserted: "a" and "b" give
			// "a\\b" unless the path is UnixStyle.
			return new FilePath(path + StringHelpers.ConcatWithSpan(SeparatorText, value), format, IsLongForm);
		}

		return new FilePath(StringHelpers.ConcatWithSpan(path, value), format, IsLongForm);
	}

	public FilePath Prepend(string prefix, Priority3 kind = Priority3.Unknown, bool strict = true)
	{
		if (StringHelpers.IsNullOrEmptyText(prefix))
		{
			return WithFormat(kind);
		}

		string separator = StringHelpers.EndsWithAny(prefix, '\\', '/') ? "" : SeparatorText;
		// A path with either rooted flag loses its root text when prefixed non-strictly: "x"
		// before forward-slash "/a/b" gives "x/a/b". Strict mode throws PrependToRooted instead.
		if (HasPathAfterRoot)
		{
			if (strict)
			{
				throw new LookupException(ResultCode.PrependToRooted, path, null, null);
			}

			return new FilePath(prefix + separator + (RootSpanLength < path.Length ? CharUtil.WrapStringFrom(path, RootSpanLength).ToString() : ""), kind, IsLongForm);
		}

		return new FilePath(prefix + separator + path, kind, IsLongForm);
	}

	/// <summary>
	/// Returns the segments in the range as a new path with Unknown kind; an empty path or a range
	/// outside segmentCount gives Empty.
	/// </summary>
	public FilePath Slice3(IntegerRange<int> range)
	{
		if (range.IsFull)
		{
			return this;
		}

		EnsureParsed();
		if (IsEmpty || !range.TryDecompose(segmentCount, out int first, out int last, out int count))
		{
			return Empty;
		}

		// Fast paths cut the text at lastSegmentStart without splitting: for "a/b/c" the last
		// segment alone is "c" and all but the last is "a/b".
		if (count == 1 && first == segmentCount - 1)
		{
			return new FilePath(path.Substring(lastSegmentStart), Priority3.Unknown, IsLongForm);
		}

		if (segmentCount > 1 && first == 0 && last == segmentCount - 2)
		{
			return new FilePath(path.Substring(0, lastSegmentStart - 1), Priority3.Unknown, IsLongForm);
		}

		Span<PathSegment> parsed = stackalloc PathSegment[40];
		TrySplitSegments(path, ref parsed, PathStyle);
		// Any other range needs real segment bounds; the text runs from the first segment's start
		// to the last one's inclusive end, keeping inner separators as written.
		return SliceBetween(path, parsed[first], parsed[last], Priority3.Unknown, IsLongForm);
	}

	public FilePath SegmentAt(int index)
	{
		return Slice3(IntegerRange<int>.FromIndex(index, null));
	}

	public FilePath SegmentFromEnd(int index)
	{
		// Negates and shifts the index, so SegmentFromEnd(0) passes -1.
		return Slice3(IntegerRange<int>.FromIndex(-(index + 1), null));
	}

	private static FilePath SliceBetween(string rawPath, PathSegment first, PathSegment last, Priority3 kind = Priority3.Unknown, bool unixStyle = false)
	{
		return new FilePath(new StringSegment(rawPath, first.Start, last.End).ToString(), kind, unixStyle);
	}

	/// <summary>
	/// IsHomeRoot has no parent: it returns itself or throws RootHasNoParent when allowRoot is
	/// false.
	/// </summary>
	public FilePath GetParent(bool allowRoot = true, bool keepEmpty = false)
	{
		if (IsHomeRoot)
		{
			if (!allowRoot)
			{
				throw new LookupException(ResultCode.RootHasNoParent, path, null, null);
			}

			return this;
		}

		if (SegmentCount > 0)
		{
			RenderFlags2 kind = PathKind;
			// A final Name or Stream is dropped by cutting at lastSegmentStart; a final ".." or
			// "." cannot be cut, so ".." and a separator are appended instead, making "a/.." point
			// one level higher.
			if (kind == RenderFlags2.Name || kind == RenderFlags2.Stream)
			{
				return ContainingPath;
			}
		}

		// An empty path stays empty only when keepEmpty is set; otherwise it also gets the
		// appended "..".
		if (!(IsEmpty & keepEmpty))
		{
			return AppendString(".." + SeparatorText, Priority3.Directory, false);
		}

		return this;
	}

	public FilePath SplitAt(FilePath other, out FilePath remainder, StringComparison? comparison = null, SearchMode style = SearchMode.Windows, ParseMode mode = ParseMode.None)
	{
		remainder = Empty;

		// With either side empty there is nothing to align; the path is returned as is or
		// normalized when a normalizing mode bit is set.
		if (IsEmpty || other.IsEmpty)
		{
			if (!EnumHelpers.HasAnyFlag(mode, ParseMode.ReplaceSeparators | ParseMode.CollapseSegments))
			{
				return this;
			}

			return FromString(Normalize(ToStringOrEmpty(this), out _, mode, style));
		}

		FilePath left = this;
		FilePath right = other;

		if (AlignPaths(ref left, ref right, out PathSegment leftEnd, out _, out PathSegment rightStart, out _, comparison, style, mode) == 0)
		{
			return EnumHelpers.HasAnyFlag(mode, ParseMode.ReplaceSeparators | ParseMode.CollapseSegments) ? left : this;
		}

		// The remainder covers the left text up to the inclusive end of leftEnd; the result starts
		// at rightStart within the same left text, or is Empty when rightStart has no range.
		remainder = new FilePath(new StringSegment(left.path, 0, leftEnd.End).ToString(), Priority3.Unknown, left.IsLongForm);

		if (!rightStart.HasRange)
		{
			return Empty;
		}

		return new FilePath(new StringSegment(left.path, rightStart.Start).ToString(), Priority3.Unknown, left.IsLongForm);
	}

	/// <summary>
	/// A path with one or no segments has no directory here, unlike GetParent, which appends "..".
	/// </summary>
	public FilePath Directory => SegmentCount <= 1 ? Empty : ContainingPath;

	/// <summary>
	/// Built from ParentSpan; a parent of a Stream segment is marked File, any other Directory, and
	/// the slash style is kept.
	/// </summary>
	private FilePath ContainingPath => new FilePath(ParentSpan.ToString(), PathKind == RenderFlags2.Stream ? Priority3.File : Priority3.Directory, IsLongForm);

	public FilePath ParentDirectory => GetParent(true, false);

	int IReadOnlyCollection<EntryKey>.Count => SegmentCount;

	int IReadOnlyCollection<string>.Count => SegmentCount;

	public EntryKey this[int index]
	{
		get
		{
			// Bounds are checked against SegmentCount, and the segment array is built and cached
			// on first indexed access.
			if (index >= 0 && index < SegmentCount)
			{
				return Segments[index].ToItem(this);
			}

			throw new IndexOutOfRangeException();
		}
	}

	string IReadOnlyList<string>.this[int index] => this[index].ToString();

	IEnumerator<EntryKey> IEnumerable<EntryKey>.GetEnumerator()
	{
		// Each enumerator splits the path again into its own fixed buffer and does not touch the
		// Segments cache; returning it through the interface boxes the struct.
		return new PathSegmentEnumerator(this);
	}

	IEnumerator<string> IEnumerable<string>.GetEnumerator()
	{
		return new PathSegmentEnumerator(this);
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return new PathSegmentEnumerator(this);
	}

	/// <summary>
	/// Never returns null, even for a default struct.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)] public override string ToString() => path ?? "";
	/// <summary>
	/// Only another FilePath can be equal here; a string needs the Equals(string) overload.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)] public override bool Equals(object other) => other is FilePath value && value.Equals(this);
	/// <summary>
	/// Hashes through PathComparer, so paths differing only in separator kind, or in case on
	/// case-insensitive platforms, share a hash as they share equality.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)] public override int GetHashCode() => PathComparer.GetHashCode(path);

	public bool Equals(string other)
	{
		return PathComparer.Equals(path, other);
	}

	public bool Equals(FilePath other)
	{
		return PathComparer.Equals(path, other.path);
	}

	public bool Equals(ReadOnlySpan<char> span)
	{
		return PathComparer.Equals(path.AsSpan(), span);
	}

	public int CompareTo(string other)
	{
		return PathComparer.Compare(path, other);
	}

	public int CompareTo(FilePath other)
	{
		return PathComparer.Compare(path, other.path);
	}

	public int CompareTo(ReadOnlySpan<char> span)
	{
		return PathComparer.Compare(path.AsSpan(), span);
	}

	int IComparable.CompareTo(object obj)
	{
		// Goes through the non-generic comparer, which accepts a string or a FilePath; anything
		// else counts as null, so a non-null path compares greater.
		return ((IComparer)PathComparer).Compare(path, obj);
	}

	public static FilePath FromFormattable(string value, IFormatProvider provider)
	{
		return new FilePath(value);
	}

	static FilePath IParsable<FilePath>.Parse(string value, IFormatProvider provider) => FromFormattable(value, provider);

	/// <summary>
	/// Construction never validates the text, so malformed input such as an over-long path is not
	/// caught here; such errors appear later as LookupException from properties that parse.
	/// </summary>
	public static bool TryParse(string value, IFormatProvider provider, out FilePath result)
	{
		result = Empty;
		try
		{
			result = new FilePath(value);
			return true;
		}
		catch
		{
		}

		return false;
	}

	/// <summary>
	/// The format and provider are ignored; the raw text is returned.
	/// </summary>
	public string ToString(string format, IFormatProvider provider)
	{
		return path ?? "";
	}

	public bool TryFormat(Span<char> destination, out int charsWritten, ReadOnlySpan<char> format, IFormatProvider provider)
	{
		ReadOnlySpan<char> text = path.AsSpan();
		charsWritten = 0;

		// An empty path succeeds with nothing written; a destination too short fails with
		// charsWritten left at 0.
		if (text.IsEmpty)
		{
			return true;
		}

		if (destination.Length < text.Length)
		{
			return false;
		}

		charsWritten = text.Length;
		text.CopyTo(destination);
		return true;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)] public static FilePath FromString(string value) => new FilePath(value);
	[MethodImpl(MethodImplOptions.AggressiveInlining)] public static string ToStringOrEmpty(FilePath value) => value.path ?? "";
	[MethodImpl(MethodImplOptions.AggressiveInlining)] public static FilePath FromFileInfo(FileInfo file) => new FilePath(file);
	[MethodImpl(MethodImplOptions.AggressiveInlining)] public static FilePath FromSegmentSource(AppPath appPath) => new FilePath(appPath);
	[MethodImpl(MethodImplOptions.AggressiveInlining)] public static FilePath FromDirectoryInfo(DirectoryInfo directory) => new FilePath(directory);
	[MethodImpl(MethodImplOptions.AggressiveInlining)] public static FilePath FromAbsoluteRef(DirectoryEntry entry) => new FilePath(entry);
	/// <summary>
	/// Always marked as a Directory; the path may be empty when the folder does not exist on this
	/// platform.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)] public static FilePath FromSpecialFolder(Environment.SpecialFolder folder) => new FilePath(Environment.GetFolderPath(folder), Priority3.Directory, false);

	public static FilePath JoinSpanSegment(FilePath owner, StringSegment segment)
	{
		// An empty owner yields a fresh path built from the segment alone, whose kind is then
		// guessed from a trailing separator; an empty segment returns the owner unchanged.
		if (!owner.IsEmpty)
		{
			if (!segment.IsEmpty)
			{
				return owner.JoinSpan(StringSegment.ToSpan(segment), null, false);
			}

			return owner;
		}

		return new FilePath(segment.ToString());
	}

	public static FilePath JoinSpan(FilePath owner, ReadOnlySpan<char> value)
	{
		if (!owner.IsEmpty)
		{
			if (!value.IsEmpty)
			{
				return owner.JoinSpan(value, null, false);
			}

			return owner;
		}

		return new FilePath(value.ToString());
	}

	public static FilePath JoinString(FilePath owner, string value)
	{
		if (!owner.IsEmpty)
		{
			if (!string.IsNullOrEmpty(value))
			{
				return owner.AppendString(value, null, false);
			}

			return owner;
		}

		return new FilePath(value);
	}

	public static FilePath JoinPathSpec(FilePath owner, FileName name)
	{
		if (!owner.IsEmpty)
		{
			// Only a name whose IsAbsolute is true can be appended; any other non-empty name
			// throws NotAppendable.
			if (!name.Body.IsEmpty)
			{
				if (name.IsAbsolute)
				{
					return owner.JoinSpan(StringSegment.ToSpan(name.Body), null, false);
				}

				throw new LookupException(ResultCode.NotAppendable, null, null, null);
			}

			return owner;
		}

		return new FilePath(name.ToString());
	}

	public static FilePath PrefixWith(string prefix, FilePath owner)
	{
		if (!string.IsNullOrEmpty(prefix))
		{
			if (!owner.IsEmpty)
			{
				// Uses non-strict Prepend, so a rooted owner loses its root text instead of
				// throwing.
				return owner.Prepend(prefix, Priority3.Unknown, false);
			}

			return new FilePath(prefix);
		}

		return owner;
	}

	public static FilePath Concat(FilePath first, FilePath second)
	{
		if (!first.IsEmpty)
		{
			if (!second.IsEmpty)
			{
				// Prepends first to second non-strictly, so a rooted second loses its root: "a"
				// and backslash-style "/b" give "a\\b".
				return second.Prepend(first.path, Priority3.Unknown, false);
			}

			return first;
		}

		return second;
	}

	public static FilePath Take(FilePath owner, int count)
	{
		// A count of zero or less gives Empty without parsing.
		if (count > 0)
		{
			return owner.Slice3(IntegerRange<int>.FromCount(count, 0));
		}

		return Empty;
	}

	public static FilePath TakeLast(FilePath owner, int count)
	{
		if (count > 0)
		{
			return owner.Slice3(IntegerRange<int>.FromCount(count, -1));
		}

		return Empty;
	}

	public static FilePath SegmentOf(FilePath owner, int index)
	{
		return owner.SegmentAt(index);
	}

	public static FilePath SegmentOfEnd(FilePath owner, int index)
	{
		return owner.SegmentFromEnd(index);
	}

	public static FilePath PrependString(string prefix, FilePath owner)
	{
		if (!StringHelpers.IsNullOrEmptyText(prefix))
		{
			if (!owner.IsEmpty)
			{
				// Plain concatenation with no separator added, e.g. "new_" before "a.txt" gives
				// "new_a.txt"; the kind is guessed again.
				return new FilePath(prefix + owner.path);
			}

			return new FilePath(prefix ?? "");
		}

		return owner;
	}

	public static FilePath AppendPath(FilePath owner, string suffix)
	{
		if (!owner.IsEmpty)
		{
			if (!StringHelpers.IsNullOrEmptyText(suffix))
			{
				// Plain concatenation with no separator added, so "a" with ".txt" gives "a.txt".
				return new FilePath(owner.path + suffix);
			}

			return owner;
		}

		return new FilePath(suffix ?? "");
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool IsSamePath(FilePath left, FilePath right) => left.Equals(right);
	[MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool IsNotSamePath(FilePath left, FilePath right) => !left.Equals(right);
	[MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool EqualsString(FilePath left, string right) => left.Equals(right);
	[MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool NotEqualsString(FilePath left, string right) => !left.Equals(right);
	[MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool StringEqualsPath(string left, FilePath right) => right.Equals(left);
	[MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool StringNotEqualsPath(string left, FilePath right) => !right.Equals(left);

	internal struct CaseSensitiveSeparatorComparer : IFullComparer<char>, IEqualityBridge<char>, IEqualityComparer<char>, IEqualityComparer, IComparerBridge<char>, IComparer<char>, IComparer
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public int Compare(char a, char b)
		{
			// Both separators compare as '/', so "a\\b" and "a/b" sort together; the result is the
			// difference of the mapped char codes.
			a = a == '\\' ? '/' : a;
			b = b == '\\' ? '/' : b;
			return a - b;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool Equals(char x, char y)
		{
			return x == y || (x == '/' || x == '\\') && (y == '/' || y == '\\');
		}

		// All separators hash to the code of '/'.
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public int GetHashCode(char c) => c == '\\' ? 47 : c;
	}

	internal struct CaseInsensitiveSeparatorComparer : IFullComparer<char>, IEqualityBridge<char>, IEqualityComparer<char>, IEqualityComparer, IComparerBridge<char>, IComparer<char>, IComparer
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public int Compare(char a, char b)
		{
			// Backslash maps to '/' before upper-casing; other characters are compared by their
			// invariant upper-case forms.
			a = a == '\\' ? '/' : StringHelpers.InvariantText.ToUpper(a);
			b = b == '\\' ? '/' : StringHelpers.InvariantText.ToUpper(b);
			return a - b;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool Equals(char x, char y)
		{
			if ((x == '/' || x == '\\') && (y == '/' || y == '\\'))
			{
				return true;
			}

			return StringHelpers.InvariantText.ToUpper(x) == StringHelpers.InvariantText.ToUpper(y);
		}

		// All separators hash to the code of '/'.
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public int GetHashCode(char c) => c == '\\' ? 47 : StringHelpers.InvariantText.ToUpper(c);
	}

	/// <summary>
	/// Adapts string, FilePath and non-generic arguments onto three span-based abstract members.
	/// Null sorts before any string, two nulls or the same reference compare equal, and null or
	/// empty strings hash to 0.
	/// </summary>
	public abstract class PathComparerBase : IFullComparer<FilePath>, IEqualityBridge<FilePath>, IEqualityComparer<FilePath>, IEqualityComparer, IComparerBridge<FilePath>, IComparer<FilePath>, IComparer, IFullComparer<string>, IEqualityBridge<string>, IEqualityComparer<string>, IComparerBridge<string>, IComparer<string>
	{
		public abstract int Compare(ReadOnlySpan<char> left, ReadOnlySpan<char> right);
		public abstract bool Equals(ReadOnlySpan<char> first, ReadOnlySpan<char> second);
		public abstract int GetHashCode(ReadOnlySpan<char> span);

		public int Compare(string x, string y)
		{
			if (ReferenceEquals(x, y))
			{
				return 0;
			}

			if (x == null)
			{
				return -1;
			}

			if (y == null)
			{
				return 1;
			}

			return Compare(x.AsSpan(), y.AsSpan());
		}

		int IComparer<FilePath>.Compare(FilePath x, FilePath y)
		{
			return Compare(x.path, y.path);
		}

		int IComparer.Compare(object a, object b)
		{
			// Anything that is neither a string nor a FilePath is treated as null.
			string left = a as string ?? (a is FilePath leftPath ? leftPath.path : null);
			string right = b as string ?? (b is FilePath rightPath ? rightPath.path : null);
			return Compare(left, right);
		}

		public bool Equals(string x, string y)
		{
			if (ReferenceEquals(x, y))
			{
				return true;
			}

			if (x == null || y == null)
			{
				return false;
			}

			return Equals(x.AsSpan(), y.AsSpan());
		}

		bool IEqualityComparer<FilePath>.Equals(FilePath x, FilePath y)
		{
			return Equals(x.path, y.path);
		}

		bool IEqualityComparer.Equals(object x, object y)
		{
			string left = x as string ?? (x is FilePath leftPath ? leftPath.path : null);
			string right = y as string ?? (y is FilePath rightPath ? rightPath.path : null);
			return Equals(left, right);
		}

		public int GetHashCode(string obj)
		{
			if (string.IsNullOrEmpty(obj))
			{
				return 0;
			}

			return GetHashCode(obj.AsSpan());
		}

		int IEqualityComparer<FilePath>.GetHashCode(FilePath obj)
		{
			return GetHashCode(obj.path);
		}

		int IEqualityComparer.GetHashCode(object obj)
		{
			return obj switch
			{
				string s => GetHashCode(s),
				FilePath value => GetHashCode(value.path),
				_ => 0
			};
		}
	}

	public class PathComparer2<T0> : PathComparerBase where T0 : struct, IFullComparer<char>
	{
		/// <summary>
		/// Gives the two instantiations different hash codes, matching Equals, which compares by
		/// closed type.
		/// </summary>
		private static readonly int KindHash = typeof(T0) == typeof(CaseInsensitiveSeparatorComparer) ? 1 : 0;

		/// <summary>
		/// Never assigned; the separator comparer structs carry no state, so the default value is
		/// enough.
		/// </summary>
		internal readonly T0 comparer;

		internal PathComparer2()
		{
		}

		public override int Compare(ReadOnlySpan<char> x, ReadOnlySpan<char> y)
		{
			return CompareHelper.CompareSpans(comparer, ref MemoryMarshal.GetReference(x), x.Length, ref MemoryMarshal.GetReference(y), y.Length);
		}

		public override bool Equals(ReadOnlySpan<char> first, ReadOnlySpan<char> second)
		{
			return ItemPosition.IsNonPositiveKindOf(SpanUtilities.CompareSequences(first, second, comparer));
		}

		/// <summary>
		/// Reads only the first, middle and last characters plus the length, so hashing cost does
		/// not grow with path length; "abc" uses 'a', 'b' and 'c'. The span must be non-empty,
		/// since the default case reads index 0; GetHashCode(string) returns 0 for empty before
		/// reaching here.
		/// </summary>
		public override int GetHashCode(ReadOnlySpan<char> span)
		{
			int lowest;
			int mid;
			int highest;
			(lowest, mid, highest) = span.Length switch
			{
				1 => (comparer.GetHashCode(span[0]), 0, 0),
				2 => (comparer.GetHashCode(span[0]), comparer.GetHashCode(span[1]), 0),
				_ => (comparer.GetHashCode(span[0]), comparer.GetHashCode(span[span.Length / 2]), comparer.GetHashCode(span[span.Length - 1]))
			};

			return (lowest << 16) ^ mid ^ (highest << 16) ^ span.Length;
		}

		/// <summary>
		/// Any two instances of the same closed type are equal, as they hold no state beyond the
		/// comparer type.
		/// </summary>
		public override bool Equals(object other)
		{
			return other is PathComparer2<T0>;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public override int GetHashCode()
		{
			return KindHash;
		}
	}

	/// <summary>Start and end indexes of a single segment of a path.</summary>
	public record struct PathSegment : IInterval<short>, IUniformPair<short>, IValuePair<short, short>, ITuple, IBoundsPair<short, short>, IColorChannels<short>, IBounded2, ISpanSearcher<short>, IHasStart<short>, IStartable<short>, IEnd<short>, Checkable, IAddressable
	{
		/// <summary>
		/// A Current segment at position 0 with Leading flags.
		/// </summary>
		public static PathSegment RootSentinel = new PathSegment(RenderFlags2.Current, 0, 0, 0, FlagSet.Leading);

		public readonly RenderFlags2 Kind;
		public readonly FlagSet Flags;
		public readonly byte Index;
		/// <summary>
		/// Bounds are stored as short and are inclusive, so a path over 32767 characters cannot be
		/// represented; the checked constructor throws instead.
		/// </summary>
		private readonly short start;
		private readonly short end;

		public short Start => start;

		public short End => end;

		object ITuple.this[int index]
		{
			get
			{
				switch (index)
				{
				case 1:
					return End;
				case 0:
					return Start;
				}

				return null;
			}
		}

		public bool HasRange
		{
			// False for a None segment or when start is after end.
			[MethodImpl(MethodImplOptions.AggressiveInlining)] get => Start <= End && !IsNone;
		}

		public bool IsNone
		{
			[MethodImpl(MethodImplOptions.AggressiveInlining)] get => Kind == RenderFlags2.None;
		}

		bool Checkable.IsEmpty => IsNone;

		public int Length
		{
			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			get
			{
				if (IsNone)
				{
					return 0;
				}

				// Inclusive bounds: start 2 and end 4 give length 3; reversed bounds give 0.
				return Math.Max(End - Start + 1, 0);
			}
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public PathSegment(RenderFlags2 kind, int index = 0, StringSegment segment = default, FlagSet flags = FlagSet.None) : this(kind, index, segment.Start, segment.End, flags)
		{
		}

		/// <exception cref="OverflowException">If the index or a bound does not fit its field.</exception>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public PathSegment(RenderFlags2 kind, int index = 0, int first = 0, int last = 0, FlagSet flags = FlagSet.None)
		{
			Kind = kind;
			Index = checked((byte)index);
			start = checked((short)first);
			end = checked((short)last);

			// Explicit flags win; otherwise they are derived in order: rooted kinds get Root,
			// index 0 gets Leading, Current or Parent get Navigation, Name gets Named, Stream gets
			// Stream. A ".." at index 2 thus gets Navigation.
			if (flags != FlagSet.None)
			{
				Flags = flags;
				return;
			}

			if ((kind & RootedKinds) != 0)
			{
				Flags = FlagSet.Root;
				return;
			}

			if (index == 0)
			{
				Flags = FlagSet.Leading;
				return;
			}

			if ((kind & (RenderFlags2.Current | RenderFlags2.Parent)) != 0)
			{
				Flags = FlagSet.Navigation;
				return;
			}

			if ((kind & RenderFlags2.Name) != 0)
			{
				Flags = FlagSet.Named;
				return;
			}

			Flags = (kind & RenderFlags2.Stream) != 0 ? FlagSet.Stream : FlagSet.None;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal StringSegment ToSegmentSpan(string text) => new StringSegment(text, Start, End);

		/// <summary>
		/// Replaces the flags outright; passing FlagSet.None recomputes them from kind and index.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public PathSegment WithFlags(FlagSet flags) => new PathSegment(Kind, Index, Start, End, flags);

		/// <summary>
		/// Takes the segment text from the owner's raw path, so the owner must be the path this
		/// segment was split from.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal EntryKey ToItem(FilePath owner) => new EntryKey(ToSegmentSpan(owner.path), Index, Flags, Kind);

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool TryWriteBounds(Span<short> destination, out int written)
		{
			written = 0;
			if (destination.Length < 2)
			{
				return false;
			}

			destination[0] = Start;
			destination[1] = End;
			written = 2;
			return true;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool Equals(PathSegment other)
		{
			// Compares only kind and length, not position or flags, so "ab" at 0 and "cd" at 3,
			// both Names, are equal; GetHashCode matches this.
			return Kind == other.Kind && Length == other.Length;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public override int GetHashCode()
		{
			return ((short)Kind << 16) | Length;
		}
	}

	/// <summary>
	/// Holds up to 40 segments inline for enumeration without heap allocation; the buffer and
	/// segmentView share an offset, so segmentView is the first element of the array stored in the
	/// buffer.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public unsafe struct PathSegmentState
	{
		[FieldOffset(0)] private int position;
		[FieldOffset(4)] private int count;
		[FieldOffset(8)] public fixed byte buffer[320];
		[FieldOffset(8)] public PathSegment segmentView;

		public PathSegmentState(FilePath owner)
		{
			segmentView = default;
			position = 0;

			fixed (byte* data = buffer)
			{
				// Views the buffer as 40 PathSegment values, matching the cap in TrySplitSegments;
				// the buffer size must cover that many.
				Span<PathSegment> span = MemoryMarshal.CreateSpan(ref Unsafe.AsRef<PathSegment>(data), 40);
				count = TrySplitSegments(owner.path, ref span, owner.PathStyle);
			}
		}

		[UnscopedRef]
		public ref PathSegment Current => ref Unsafe.Add(ref segmentView, position - 1);

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void Dispose2()
		{
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool MoveNext2()
		{
			// Post-increment: the first call moves position from 0 to 1 and succeeds when at least
			// one segment exists; position keeps growing on calls past the end.
			return position++ < count;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void Reset2()
		{
			position = 0;
		}
	}

	public partial struct PathSegmentEnumerator : IEnumerator<EntryKey>, IEnumerator, IDisposable, IEnumerator<string>
	{
		/// <summary>
		/// Kept so each segment's bounds can be turned into text from the same path string that was
		/// split.
		/// </summary>
		private readonly FilePath owner;
		private PathSegmentState state;

		public PathSegmentEnumerator(FilePath path)
		{
			owner = path;
			state = new PathSegmentState(path);
		}

		/// <summary>
		/// The string view converts the current EntryKey with ToString.
		/// </summary>
		string IEnumerator<string>.Current => Current.ToString();

		object IEnumerator.Current => Current;

		[MethodImpl(MethodImplOptions.AggressiveInlining)] public void Dispose() => state.Dispose2();
		[MethodImpl(MethodImplOptions.AggressiveInlining)] public bool MoveNext() => state.MoveNext2();
		[MethodImpl(MethodImplOptions.AggressiveInlining)] public void Reset() => state.Reset2();
	}
}
