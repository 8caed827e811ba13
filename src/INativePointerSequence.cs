/*
 * Treats a native pointer plus a length as an interval of addresses. Start is the pointer, End is
 * Start plus Length, and TryCopyTo writes that pair.
 */
using System;
using System.Runtime.CompilerServices;

// ReSharper disable once CheckNamespace

public interface INativePointerSequence : IPointerHolder, IIndexable<nint>, ILengthed<nint, nuint>, IInterval<nint>, IUniformPair<nint>,
    IValuePair<nint, nint>, ITuple, IBoundsPair<nint, nint>, IColorChannels<nint>, IBounded2, ISpanSearcher<nint>, IHasStart<nint>,
    IStartable<nint>, IEnd<nint>, Checkable
{
    nuint Length { get; }

    nuint ILengthed<nint, nuint>.Length => Length;

    [SpecialName]
    unsafe nint IHasStart<nint>.Start => (nint)Ptr;

    /// <summary>
    /// Length is added as a raw count and is not scaled by an element size.
    /// </summary>
    [SpecialName]
    unsafe nint IEnd<nint>.End => (nint)Ptr + (nint)Length;

    bool ISpanSearcher<nint>.TryCopyTo(Span<nint> destination, out int written)
    {
        written = 0;
        
        // Needs room for two entries; with less room nothing is written and written stays 0.
        if (destination.Length < 2)
        {
            return false;
        }
        
        destination[0] = ((IInterval<nint>)this).Start;
        destination[1] = ((IInterval<nint>)this).End;
        written = 2;

        return true;
    }
}
