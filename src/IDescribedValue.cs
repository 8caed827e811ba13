/*
 * Joins many color and tuple interfaces, and adds an RgbColor descriptor and formatting by
 * ColorFormat2 with a format provider.
 */
using System;
using System.Runtime.CompilerServices;

public interface IDescribedValue : IVector3Tuple, IColorChannels<float>, IBounded2, ISpanSearcher<float>, ITuple, IProvider2, ISplittable
{
	RgbColor Descriptor { get; }

	string Format(ColorFormat2 format, IFormatProvider provider);
}
