/*
 * Interfaces that hold shared unit and range constants plus static hue and polar math. Static
 * constructors fill the readonly fields; DegreeUnit is built from IHueRange.HueRange. ComputeHue
 * and HueToRgb convert between RGB and a hue in six sectors, while ToPolar and TransformPolar
 * convert between rectangular and polar coordinates.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;

public interface IHueRange : IProvider2, ISplittable
{
	public static readonly FloatPair<float> HueRange;

	static IHueRange()
	{
		HueRange = new FloatPair<float>(0f, 360f);
	}
}

public interface IHueConverter : IProvider2, ISplittable
{
	public static readonly CssLength DegreeUnit;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	static float ComputeHue(Vector3 rgb, float max, float delta)
	{
		float hue = 0f;
		if (max == rgb.X)
		{
			hue = (rgb.Y - rgb.Z) / delta + ((rgb.Y < rgb.Z) ? 6f : 0f);
		}
		else if (max == rgb.Y)
		{
			hue = (rgb.Z - rgb.X) / delta + 2f;
		}
		else
		{
			hue = (rgb.X - rgb.Y) / delta + 4f;
		}
		hue /= 6f;
		if (hue < 0f)
		{
			hue = 0f;
		}
		if (hue > 1f)
		{
			hue = 1f;
		}
		return hue;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	static void HueToRgb(float sector, float chroma, float offset, out Vector3 result)
	{
		result = new Vector3(offset, offset, offset);
		Vector3 shift = Vector3.Zero;
		if (sector < 2f)
		{
			shift = (sector <= 1f) ? new Vector3(chroma, chroma * sector, 0f) : new Vector3(chroma * (2f - sector), chroma, 0f);
		}
		else if (sector < 4f)
		{
			shift = (sector <= 3f) ? new Vector3(0f, chroma, chroma * (sector - 2f)) : new Vector3(0f, chroma * (4f - sector), chroma);
		}
		else
		{
			shift = (sector <= 5f) ? new Vector3(chroma * (sector - 4f), 0f, chroma) : new Vector3(chroma, 0f, chroma * (6f - sector));
		}
		result = result + shift;
	}

	static IHueConverter()
	{
		DegreeUnit = new CssLength(FeatureFlags.Degrees, IHueRange.HueRange, "°", 1f);
	}
}

public interface IPercentUnit : IProvider2, ISplittable
{
	public static readonly CssLength PercentUnit;

	static IPercentUnit()
	{
		PercentUnit = new CssLength(FeatureFlags.Percent, ChannelValue.PercentRange, "%", 1f);
	}
}

public interface IPercentRange : IProvider2, ISplittable
{
	public static readonly CssLength PercentRange;

	static IPercentRange()
	{
		PercentRange = new CssLength(FeatureFlags.Numeric, new FloatPair<float>(0f, 100f), null, 1f);
	}
}

public interface IPolarCoordinates : IPercentRange, IProvider2, ISplittable, IHueRange
{
	public static readonly FloatPair<float> RadianHueRange;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	static void ToPolar(float a, float b, out float radius, out float angle)
	{
		radius = MathF.Sqrt(a * a + b * b);
		angle = MathF.Atan2(b, a);
		if (angle < 0f)
		{
			angle += (float)Math.PI * 2f;
		}
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	static void TransformPolar(Vector3 polar, Vector3 scale, out Vector3 result)
	{
		polar *= scale;
		result = new Vector3(polar.X, polar.Y * MathF.Cos(polar.Z), polar.Y * MathF.Sin(polar.Z));
	}

	static IPolarCoordinates()
	{
		RadianHueRange = new FloatPair<float>(0f, (float)Math.PI * 2f);
	}
}
