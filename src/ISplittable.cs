public interface ISplittable
{
    /// <summary>Splits three components into first, second and third; by default in the order given.</summary>
    static virtual void Split(float x, float y, float z, out float first, out float second, out float third)
        => (first, second, third) = (x, y, z);
}
