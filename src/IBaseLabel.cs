public interface IBaseLabel
{
}
