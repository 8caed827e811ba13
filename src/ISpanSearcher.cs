using System;

// Also declared in Contracts.cs (not yet built); keep one copy when that file builds.
public interface ISpanSearcher<T>
{
    bool TryFind(Span<T> span, out int index);
}
