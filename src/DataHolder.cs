public class DataHolder<T>
{
}
