using System.Runtime.CompilerServices;

// ReSharper disable once CheckNamespace

public interface ICountable : Checkable
{
    int Count { get; }

    [SpecialName]
    bool Checkable.IsEmpty => Count == 0;
}
