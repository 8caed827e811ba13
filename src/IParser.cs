using System;

// Also declared in Contracts.cs (not yet built); keep one copy when that file builds.
public interface IParser<TSelf, TChar> where TSelf : IParser<TSelf, TChar>
{
    static abstract bool TryParse(ReadOnlySpan<TChar> text, out TSelf result);
}
