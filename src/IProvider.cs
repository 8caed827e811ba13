public interface IProvider<out T>
{
}
