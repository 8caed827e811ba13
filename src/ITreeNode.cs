// Its twin stands in Contracts.cs, which waits for FilePath; once Contracts.cs is built, keep one of the two.
public interface ITreeNode<out T>
{
    IEnumerable<T> Children { get; }
}
