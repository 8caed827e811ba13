public interface IDuplicatable<T>
{
    T Clone();
}
