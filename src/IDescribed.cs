/*
 * Adds a GetDescription method, marked SpecialName, that returns Description.
 */
using System.Runtime.CompilerServices;

// ReSharper disable once CheckNamespace

public interface IDescribed : IAlternated
{
    string Description { get; }

    [SpecialName]
    public string GetDescription() => Description;
}
