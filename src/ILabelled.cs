using System.Runtime.CompilerServices;

// ReSharper disable once CheckNamespace

public interface ILabelled : IBaseLabel
{
    string Label { get; }

    [SpecialName]
    public string GetLabel() => Label;
}
