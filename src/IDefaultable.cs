public interface IDefaultable<T>
{
}
