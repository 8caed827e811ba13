/*
 * Exposes IsEnabled and a GetIsEnabled method that returns it.
 */
using System.Runtime.CompilerServices;

// ReSharper disable once CheckNamespace

public interface IToggleable2 : IBaseToggle
{
    bool IsEnabled { get; set; }

    [SpecialName]
    public bool GetIsEnabled() => IsEnabled;
}
