public interface IAlternated
{
    string? Text { get; }
}
