public interface IColorAdjustment
{
}
