/*
 * Declares a point contract of three floats with conversions to Vector3 and RgbColor, and a
 * self-typed generic interface, IVector3Factory<T>, that gathers many value, parsing and
 * arithmetic interfaces for unmanaged three-component types.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;

public interface IPoint3D : IProvider2, ISplittable
{
    public float X { get; }
    float Y { get; }
    float Z { get; }

    public global::System.Numerics.Vector3 ToVector3();
    RgbColor ToRgbColor();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static void ISplittable.Split(float x, float y, float z, out float first, out float second, out float third) =>
       (first, second, third) = (x, y, z);
    /// <summary>
    /// Every implementer's IProvider2 default comes from RgbColor.GetSpec().
    /// </summary>
    static ColorSet IProvider2.Default => RgbColor.GetSpec();
}

public interface IVector3Factory<T> : IDescribedValue, IVector3Tuple, IColorChannels<float>, IBounded2, ISpanSearcher<float>, ITuple, IProvider2, ISplittable, IEquatable<T>, IFactory2<RgbaColor, T>, IFactory<RgbaColor, T>, IFactory2<(float, float, float), T>, IFactory<(float, float, float), T>, IMinMaxValue<T>, INamedTuple<T, float>, IAddOps<T, float>, IParser<T, float>, IColorAdd<T, float>, IParsable<T>, ISpanParsable<T> where T : unmanaged, IVector3Factory<T>
{
    /// <summary>
    /// Fixed at three for every implementing type.
    /// </summary>
    int ITuple.Length => 3;

    /// <summary>
    /// Static abstract, so each T must supply its own conversion, and callers reach it through the
    /// type parameter rather than through an instance.
    /// </summary>
    static abstract void ConvertToRgb(global::System.Numerics.Vector3 vector, out RgbColor color);
}
