using System.Runtime.CompilerServices;

// ReSharper disable once CheckNamespace

public interface ICountable : Checkable
{
    int Count { get; }

    [SpecialName]
    public bool IsEmpty() => Count == 0;
}
