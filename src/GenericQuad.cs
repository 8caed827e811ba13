/// <summary>Four values, one for each corner (top left, top right, bottom right, bottom left), e.g. corner radii.</summary>
public readonly record struct GenericQuad<T>(T TopLeft, T TopRight, T BottomRight, T BottomLeft)
{
    /// <summary>The same value at the four corners.</summary>
    public static GenericQuad<T> FromScalar(T value) => new(value, value, value, value);
}
