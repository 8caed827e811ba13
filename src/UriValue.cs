/*
 * Wraps either a string or a Uri in one object field, so a URI can be carried without parsing it
 * until needed. The default value holds null and counts as empty, as does an empty string.
 * Equality works across the two forms and ordering compares ordinal text. The static helpers build
 * new values either by concatenating text or by resolving a relative reference against a base Uri.
 */
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

public readonly struct UriValue : IOrderable<string>, IComparable<string>, IEquatable<string>,
    IOrderable<Uri>, IComparable<Uri>, IEquatable<Uri>, Checkable
{
    private readonly object? _valueObj;

    /// <summary>
    /// These are the URI generic-syntax reserved characters (gen-delims and sub-delims), also
    /// precomputed as SearchValues for fast span searches.
    /// </summary>
    public static ReadOnlySpan<char> ReservedChars => @":/?#[]@!$&'()*+,;=";
    public static readonly SearchValues<char> SEARCHVALUES_ABNF_SYNTAX_CHARS = SearchValues.Create(ReservedChars);
    public static UriValue Empty { get; } = default;
    public bool IsUri => _valueObj is System.Uri;
    public bool IsEmpty => _valueObj is null || _valueObj is string str && str.Length == 0;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public UriValue(string uri)
    {
        _valueObj = uri;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public UriValue(Uri uri)
    {
        _valueObj = uri;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public UriValue(FilePath path)
    {
        // Builds a file-scheme Uri with an empty host from the path's text.
        _valueObj = new UriBuilder { Scheme = Uri.UriSchemeFile, Path = path.ToString(), Host = "" }.Uri;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override string ToString()
        => _valueObj as Uri is {} uri ? uri.ToString() : _valueObj as string ?? "";

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Uri ToUri()
        => _valueObj as Uri ?? (_valueObj as string is {} str ? new Uri(str, UriKind.RelativeOrAbsolute) : throw new InvalidCastException());

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals([NotNullWhen(true)] object? obj)
    {
        if (obj is UriValue other)
        {
            return Equals(other);
        }
        return AreEqual(_valueObj, obj);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool AreEqual(object? myValueObj, object? otherValueObj)
    {
        if (myValueObj == null && otherValueObj == null)
        {
            return true;
        }
        if (myValueObj == otherValueObj)
        {
            return true;
        }
        if (otherValueObj is Uri otherUri)
        {
            if (myValueObj is string { Length: > 0 } myString && otherUri.Equals(myString))
            {
                return true;
            }
            return myValueObj is Uri myUri && otherUri.Equals(myUri);
        }
        if (otherValueObj is string otherString)
        {
            if (myValueObj is string myString1)
            {
                return string.Equals(otherString, myString1, StringComparison.Ordinal);
            }
            return myValueObj is Uri myUri1 && myUri1.Equals(otherString);
        }
        return false;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
        => _valueObj?.GetHashCode() ?? 0;

    /// <summary>
    /// Dispatches on the other value's form. A null-holding other returns -1, and the overloads
    /// below also return -1 when this value holds null, even if both are empty.
    /// </summary>
    public int CompareTo(UriValue other)
        => other._valueObj is string str
            ? CompareTo(str)
            : other._valueObj is not Uri uri
                ? -1
                : CompareTo(uri);

    public bool Equals(UriValue other)
        => AreEqual(_valueObj, other._valueObj);

    public int CompareTo(string? other)
        => _valueObj is string str
            ? StringComparer.Ordinal.Compare(str, other)
            : _valueObj is not Uri myUri
                ? -1
                : StringComparer.Ordinal.Compare(myUri.ToString(), other);

    public bool Equals(string? other)
        => AreEqual(_valueObj, other);

    public int CompareTo(Uri? other)
    {
        // Compares the text forms ordinally, and a null Uri compares as a null string.
        return _valueObj is string str
            ? StringComparer.Ordinal.Compare(str, other?.ToString())
            : _valueObj is not Uri myUri
                ? -1
                : StringComparer.Ordinal.Compare(myUri.ToString(), other?.ToString());
    }

    public bool Equals(Uri? other)
        => AreEqual(_valueObj, other);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static string ToText(UriValue uri)
        => uri.ToString();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Uri ToUriValue(UriValue uri)
        => uri.ToUri();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static UriValue FromString(string uri)
        => new(uri);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static UriValue FromUri(Uri uri)
        => new(uri);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static UriValue FromPath(FilePath fp)
        => new(fp);

    /// <summary>
    /// Appends the suffix as plain text with no separator or escaping. A null or empty suffix
    /// returns the input unchanged, and an empty base yields the suffix alone.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static UriValue Combine(UriValue uri, string? suffix)
    {
        if (StringHelpers.IsNullOrEmptyText(suffix))
        {
            return uri;
        }
        return uri.IsEmpty ? new UriValue(suffix) : new UriValue(uri.ToString() + suffix);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static UriValue Resolve(UriValue uri, string? suffix)
    {
        if (StringHelpers.IsNullOrEmptyText(suffix))
        {
            return uri;
        }
        // Resolves the suffix as a relative reference against the base, which System.Uri requires
        // to be absolute; for example, a base whose path is /a/b with suffix c gives path /a/c.
        return uri.IsEmpty ? new UriValue(suffix) : new UriValue(new Uri(uri.ToUri(), suffix));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static UriValue ResolveUri(UriValue uri, Uri? suffix)
    {
        if (suffix == null)
        {
            return uri;
        }
        return uri.IsEmpty ? new UriValue(suffix) : new UriValue(new Uri(uri.ToUri(), suffix));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static UriValue ResolveReference(UriValue uri, UriValue suffix)
    {
        if (suffix.IsEmpty)
        {
            return uri;
        }
        // An empty base returns the suffix as it is; otherwise the suffix is resolved in whichever
        // form it holds.
        return uri.IsEmpty ? suffix : new UriValue(suffix.IsUri ? new Uri(uri.ToUri(), suffix.ToUri()) : new Uri(uri.ToUri(), suffix.ToString()));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool Equal(UriValue left, UriValue right)
        => AreEqual(left._valueObj, right._valueObj);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool NotEqual(UriValue left, UriValue right)
        => !AreEqual(left._valueObj, right._valueObj);
}
