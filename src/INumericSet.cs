public interface INumericSet<T>
{
    ref T First { get; }
    ref T Second { get; }
    ref T Third { get; }
}
