public interface IFootered
{
}
