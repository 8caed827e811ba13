/// <summary>
/// A hash algorithm, packed into bytes: the high byte is the hash's size in bytes, the second byte a
/// <see cref="LevelKind"/>, the third byte the order in lists (see the decoders in CoreHelpers).
/// </summary>
public enum StatusCode2 : int
{
    XxHash128 = 16 << 24,
}
