// A copy of IDefaultProvider<T> from src/Contracts.cs (not built yet), for SessionToken; drop it when that file is built.
public interface IDefaultProvider<T> where T : allows ref struct
{
    static abstract T Default { get; }
}
