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
    unsafe nint IInterval<nint>.__n4a56bfcda2ff88673069f369() => (nint)Ptr;

    [SpecialName]
    unsafe nint IInterval<nint>.__n37999f0b3a4b8a676637e747() => (nint)Ptr + (nint)Length;

    bool ISpanSearcher<nint>.__n9999e8190f2b9e1bdef88ab9(Span<nint> destination, out int written)
    {
        written = 0;
        
        if (destination.Length < 2)
        {
            return false;
        }
        
        destination[0] = ((IInterval<nint>)this).zda;
        destination[1] = ((IInterval<nint>)this).zdb;
        written = 2;

        return true;
    }
}
