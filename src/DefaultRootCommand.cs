/// <summary>
/// Sealed subclass of OptionalMarkerAttribute that adds no members of its own.
/// </summary>
public sealed class DefaultRootCommand : OptionalMarkerAttribute
{
}
