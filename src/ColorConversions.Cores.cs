using System;
using System.Numerics;

public static partial class ColorConversions
{
	/// <summary>
	/// Fills the buffer with a slider track of the model TColor: the channel <paramref name="mode"/> runs
	/// from 0 to 1 along <paramref name="axis"/> (bottom to top when vertical), and the two other channels,
	/// in their order, are <paramref name="amount"/> and <paramref name="strength"/>.
	/// </summary>
	static unsafe TypedNativeBuffer<TElement, TValue> ApplyAdjustmentCore<TColor, TElement, TValue>(TypedNativeBuffer<TElement, TValue> buffer, Mode2 mode, float amount, float strength, Axis axis, BorderStyle border)
		where TColor : unmanaged, IVector3Factory<TColor>
		where TElement : unmanaged, IPixel<TElement, TValue>, INumericSet<TValue>
		where TValue : struct, INumber<TValue>, IMinMaxValue<TValue>
	{
		int width = buffer.Step2, height = buffer.Count2;
		bool horizontal = axis == Axis.Horizontal;
		int length = horizontal ? width : height;
		var line = new RgbColor[Math.Max(length, 0)];
		for (int i = 0; i < length; i++)
		{
			float t = length > 1 ? (float)i / (length - 1) : 0f;
			if (!horizontal) t = 1f - t;
			var v = mode switch
			{
				Mode2.X => new Vector3(t, amount, strength),
				Mode2.Y => new Vector3(amount, t, strength),
				_ => new Vector3(amount, strength, t),
			};
			TColor.ConvertToRgb(v, out line[i]);
		}
		for (int y = 0; y < height; y++)
			for (int x = 0; x < width; x++)
				WritePixel<TElement, TValue>(ref PixelAt<TElement, TValue>(buffer, x, y), line[horizontal ? x : y]);
		return buffer;
	}

	/// <summary>
	/// Fills the buffer with a plane of the model TColor: the channel <paramref name="from"/> runs from 0
	/// to 1 left to right, the channel <paramref name="to"/> from 0 to 1 bottom to top, and the third
	/// channel is <paramref name="amount"/>.
	/// </summary>
	static unsafe TypedNativeBuffer<TElement, TValue> BlendColorsCore<TColor, TElement, TValue>(TypedNativeBuffer<TElement, TValue> buffer, Mode2 from, Mode2 to, float amount, BorderStyle border)
		where TColor : unmanaged, IVector3Factory<TColor>
		where TElement : unmanaged, IPixel<TElement, TValue>, INumericSet<TValue>
		where TValue : struct, INumber<TValue>, IMinMaxValue<TValue>
	{
		int width = buffer.Step2, height = buffer.Count2;
		for (int y = 0; y < height; y++)
		{
			float v = height > 1 ? 1f - (float)y / (height - 1) : 0f;
			for (int x = 0; x < width; x++)
			{
				float u = width > 1 ? (float)x / (width - 1) : 0f;
				var c = new Vector3(amount);
				c[(int)from] = u;
				c[(int)to] = v;
				TColor.ConvertToRgb(c, out var rgb);
				WritePixel<TElement, TValue>(ref PixelAt<TElement, TValue>(buffer, x, y), rgb);
			}
		}
		return buffer;
	}

	static unsafe ref TElement PixelAt<TElement, TValue>(TypedNativeBuffer<TElement, TValue> buffer, int x, int y)
		where TElement : unmanaged, IPixel<TElement, TValue>
		where TValue : struct, INumber<TValue>, IMinMaxValue<TValue>
		=> ref ((TElement*)(buffer.OriginBytes + (long)y * buffer.Stride2))[x];

	/// <summary>Writes red, green and blue to Third, Second and First (the byte order of a 24-bit bitmap).</summary>
	static void WritePixel<TElement, TValue>(ref TElement pixel, RgbColor color)
		where TElement : struct, INumericSet<TValue>
		where TValue : struct, INumber<TValue>, IMinMaxValue<TValue>
	{
		float max = float.CreateSaturating(TValue.MaxValue);
		if (max > 65535f) max = 1f;
		pixel.Third = TValue.CreateSaturating(Math.Clamp(color.RedChannel, 0f, 1f) * max);
		pixel.Second = TValue.CreateSaturating(Math.Clamp(color.GreenChannel, 0f, 1f) * max);
		pixel.First = TValue.CreateSaturating(Math.Clamp(color.BlueChannel, 0f, 1f) * max);
	}
}
