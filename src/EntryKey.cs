/// <summary>
/// Composite key built from a string segment, a one-byte kind, a FlagSet and a RenderFlags2 value.
/// Equality and hashing cover all four fields, so two keys with the same text but a different kind
/// or different flags are distinct. ToString shows only the segment, so unequal keys can print the
/// same.
/// </summary>
public struct EntryKey : System.IEquatable<EntryKey> {
    private readonly StringSegment key;
    private readonly byte kind;
    private readonly FlagSet flags;
    private readonly RenderFlags2 renderFlags;
    public EntryKey(StringSegment key, int kind, FlagSet flags, RenderFlags2 renderFlags) {
        this.key = key;
        // The checked cast throws OverflowException for any kind outside 0 to 255, so a bad kind
        // fails here instead of wrapping into another value.
        this.kind = checked((byte)kind);
        this.flags = flags;
        this.renderFlags = renderFlags;
    }
    public StringSegment Key {
        get {
            return key;
        }
    }
    public override string ToString() {
        return Key.ToString();
    }
    public static bool NotEqual(EntryKey left, EntryKey right) {
        return !AreEqual(left, right);
    }
    public static bool AreEqual(EntryKey left, EntryKey right) {
        return left.Equals(right);
    }
    public override int GetHashCode() {
        // Each field's default-comparer hash is folded in by multiplying the running value by
        // -1521134295 and adding, in the same order Equals checks the fields, so equal keys always
        // hash alike.
        return ((System.Collections.Generic.EqualityComparer<StringSegment>.Default.GetHashCode(key) * -1521134295 + System.Collections.Generic.EqualityComparer<byte>.Default.GetHashCode(kind)) * -1521134295 + System.Collections.Generic.EqualityComparer<FlagSet>.Default.GetHashCode(flags)) * -1521134295 + System.Collections.Generic.EqualityComparer<RenderFlags2>.Default.GetHashCode(renderFlags);
    }
    public override bool Equals(object obj) {
        return obj is EntryKey && Equals((EntryKey)obj);
    }
    public bool Equals(EntryKey other) {
        return System.Collections.Generic.EqualityComparer<StringSegment>.Default.Equals(key, other.key) && System.Collections.Generic.EqualityComparer<byte>.Default.Equals(kind, other.kind) && System.Collections.Generic.EqualityComparer<FlagSet>.Default.Equals(flags, other.flags) && System.Collections.Generic.EqualityComparer<RenderFlags2>.Default.Equals(renderFlags, other.renderFlags);
    }
}
