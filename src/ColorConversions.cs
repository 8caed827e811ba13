/*
 * Routes color work to color-space structs chosen by the Stage2 enum, and provides single-color
 * edits. The four dispatch methods map each Stage2 value to one struct type. They either call a
 * member of that type or forward to a generic core method with the type as a type argument, and
 * any other value throws. Most single-color edits convert the input point into HsvColor, HslColor,
 * HwbColor or PolarLabColor, change one or two fields on a local struct, and read back a property
 * that yields an RgbColor. ReadChannel reduces a color to one float for CreateGray, and
 * ToHexString formats a descriptor's packed value.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;

public static partial class ColorConversions
{
	/// <summary>
	/// Returns the descriptor object for the chosen space by calling that struct's own static
	/// accessor; the accessor name differs per type, so each arm is written out by hand. A Stage2
	/// value with no arm throws ArgumentOutOfRangeException with parameter name "m".
	/// </summary>
	public static ColorSet CreateColorSpace(Stage2 space)
	{
		return space switch
		{
			Stage2.Rgb => RgbColor.GetSpec(),
			Stage2.Rgb2 => RgbColor2.GetDescriptor(),
			Stage2.Hsv => HsvColor.GetDescriptor(),
			Stage2.Hsl => HslColor.ColorSpace,
			Stage2.Hsi => HsiColor.ColorSpace,
			Stage2.Hwb => HwbColor.GetColorSpace(),
			Stage2.Lab => LabColor.GetDefaultSpace(),
			Stage2.PolarLab => PolarLabColor.Metadata(),
			Stage2.Luv => ColorLuv.GetDescriptor(),
			Stage2.PolarLuv => PolarLuvColor.MetadataAlt(),
			Stage2.Conversions2 => ColorConversions2.GetDescriptor(),
			Stage2.Xyy => XyyColor.GetDescriptor(),
			Stage2.ColorLab => ColorLab.GetDescriptor(),
			Stage2.Coordinates => ColorCoordinates.Descriptor4(),
			Stage2.Yuv => YuvColor.GetColorSpace(),
			Stage2.Yiq => YiqColor.GetColorSpace(),
			Stage2.ScaledCoordinates => ScaledColorCoordinates.Descriptor5(),
			_ => throw new System.ArgumentOutOfRangeException("m"),
		};
	}

	/// <summary>
	/// Turns the runtime Stage2 value into a compile-time type argument, so ApplyAdjustmentCore
	/// runs specialised for one color struct. Every optional argument is passed through unchanged.
	/// Adding a Stage2 member means adding an arm here, in BlendColors, in CreateColorSpace, in
	/// ToColorValue and in SplitComponents, or that member falls to the throwing default.
	/// </summary>
	public static TypedNativeBuffer<TElement, TValue> ApplyAdjustment<TElement, TValue>(Stage2 space, TypedNativeBuffer<TElement, TValue> buffer, Mode2 mode, float amount = 0.5f, float strength = 0.5f, Axis axis = default, BorderStyle border = default)
		where TElement : unmanaged, IPixel<TElement, TValue>, INumericSet<TValue>
		where TValue : struct, INumber<TValue>, IMinMaxValue<TValue>
	{
		return space switch
		{
			Stage2.Rgb => ApplyAdjustmentCore<RgbColor, TElement, TValue>(buffer, mode, amount, strength, axis, border),
			Stage2.Rgb2 => ApplyAdjustmentCore<RgbColor2, TElement, TValue>(buffer, mode, amount, strength, axis, border),
			Stage2.Hsv => ApplyAdjustmentCore<HsvColor, TElement, TValue>(buffer, mode, amount, strength, axis, border),
			Stage2.Hsl => ApplyAdjustmentCore<HslColor, TElement, TValue>(buffer, mode, amount, strength, axis, border),
			Stage2.Hsi => ApplyAdjustmentCore<HsiColor, TElement, TValue>(buffer, mode, amount, strength, axis, border),
			Stage2.Hwb => ApplyAdjustmentCore<HwbColor, TElement, TValue>(buffer, mode, amount, strength, axis, border),
			Stage2.Lab => ApplyAdjustmentCore<LabColor, TElement, TValue>(buffer, mode, amount, strength, axis, border),
			Stage2.PolarLab => ApplyAdjustmentCore<PolarLabColor, TElement, TValue>(buffer, mode, amount, strength, axis, border),
			Stage2.Luv => ApplyAdjustmentCore<ColorLuv, TElement, TValue>(buffer, mode, amount, strength, axis, border),
			Stage2.PolarLuv => ApplyAdjustmentCore<PolarLuvColor, TElement, TValue>(buffer, mode, amount, strength, axis, border),
			Stage2.Conversions2 => ApplyAdjustmentCore<ColorConversions2, TElement, TValue>(buffer, mode, amount, strength, axis, border),
			Stage2.Xyy => ApplyAdjustmentCore<XyyColor, TElement, TValue>(buffer, mode, amount, strength, axis, border),
			Stage2.ColorLab => ApplyAdjustmentCore<ColorLab, TElement, TValue>(buffer, mode, amount, strength, axis, border),
			Stage2.Coordinates => ApplyAdjustmentCore<ColorCoordinates, TElement, TValue>(buffer, mode, amount, strength, axis, border),
			Stage2.Yuv => ApplyAdjustmentCore<YuvColor, TElement, TValue>(buffer, mode, amount, strength, axis, border),
			Stage2.Yiq => ApplyAdjustmentCore<YiqColor, TElement, TValue>(buffer, mode, amount, strength, axis, border),
			Stage2.ScaledCoordinates => ApplyAdjustmentCore<ScaledColorCoordinates, TElement, TValue>(buffer, mode, amount, strength, axis, border),
			_ => throw new System.ArgumentOutOfRangeException("m"),
		};
	}

	/// <summary>
	/// Same dispatch as ApplyAdjustment, but forwards two Mode2 values and defaults the border to
	/// Mirror rather than to the enum's default value.
	/// </summary>
	public static TypedNativeBuffer<TElement, TValue> BlendColors<TElement, TValue>(Stage2 space, TypedNativeBuffer<TElement, TValue> buffer, Mode2 from, Mode2 to, float amount = 0.5f, BorderStyle border = BorderStyle.Mirror)
		where TElement : unmanaged, IPixel<TElement, TValue>, INumericSet<TValue>
		where TValue : struct, INumber<TValue>, IMinMaxValue<TValue>
	{
		return space switch
		{
			Stage2.Rgb => BlendColorsCore<RgbColor, TElement, TValue>(buffer, from, to, amount, border),
			Stage2.Rgb2 => BlendColorsCore<RgbColor2, TElement, TValue>(buffer, from, to, amount, border),
			Stage2.Hsv => BlendColorsCore<HsvColor, TElement, TValue>(buffer, from, to, amount, border),
			Stage2.Hsl => BlendColorsCore<HslColor, TElement, TValue>(buffer, from, to, amount, border),
			Stage2.Hsi => BlendColorsCore<HsiColor, TElement, TValue>(buffer, from, to, amount, border),
			Stage2.Hwb => BlendColorsCore<HwbColor, TElement, TValue>(buffer, from, to, amount, border),
			Stage2.Lab => BlendColorsCore<LabColor, TElement, TValue>(buffer, from, to, amount, border),
			Stage2.PolarLab => BlendColorsCore<PolarLabColor, TElement, TValue>(buffer, from, to, amount, border),
			Stage2.Luv => BlendColorsCore<ColorLuv, TElement, TValue>(buffer, from, to, amount, border),
			Stage2.PolarLuv => BlendColorsCore<PolarLuvColor, TElement, TValue>(buffer, from, to, amount, border),
			Stage2.Conversions2 => BlendColorsCore<ColorConversions2, TElement, TValue>(buffer, from, to, amount, border),
			Stage2.Xyy => BlendColorsCore<XyyColor, TElement, TValue>(buffer, from, to, amount, border),
			Stage2.ColorLab => BlendColorsCore<ColorLab, TElement, TValue>(buffer, from, to, amount, border),
			Stage2.Coordinates => BlendColorsCore<ColorCoordinates, TElement, TValue>(buffer, from, to, amount, border),
			Stage2.Yuv => BlendColorsCore<YuvColor, TElement, TValue>(buffer, from, to, amount, border),
			Stage2.Yiq => BlendColorsCore<YiqColor, TElement, TValue>(buffer, from, to, amount, border),
			Stage2.ScaledCoordinates => BlendColorsCore<ScaledColorCoordinates, TElement, TValue>(buffer, from, to, amount, border),
			_ => throw new System.ArgumentOutOfRangeException("m"),
		};
	}

	/// <summary>
	/// Builds the chosen struct from raw components and returns the RgbColor that one of its
	/// properties yields. The property read differs by type (Rgb, Hwb, Hsv, Xyz, AsXyz,
	/// Tristimulus), so each arm relies on that property producing or converting to RgbColor.
	/// </summary>
	public static RgbColor ToColorValue(Stage2 space, Vector3 components)
	{
		return space switch
		{
			Stage2.Rgb => new RgbColor(components),
			Stage2.Rgb2 => new RgbColor2(components).Hwb,
			Stage2.Hsv => new HsvColor(components).Hwb,
			Stage2.Hsl => new HslColor(components).Rgb,
			Stage2.Hsi => new HsiColor(components).Rgb,
			Stage2.Hwb => new HwbColor(components).Hsv,
			Stage2.Lab => new LabColor(components).Xyz,
			Stage2.PolarLab => new PolarLabColor(components).Rgb,
			Stage2.Luv => new ColorLuv(components).Xyz,
			Stage2.PolarLuv => new PolarLuvColor(components).Rgb,
			Stage2.Conversions2 => new ColorConversions2(components).AsXyz,
			Stage2.Xyy => new XyyColor(components).Tristimulus,
			Stage2.ColorLab => new ColorLab(components).Xyz,
			Stage2.Coordinates => new ColorCoordinates(components).Rgb,
			Stage2.Yuv => new YuvColor(components).Rgb,
			Stage2.Yiq => new YiqColor(components).Rgb,
			Stage2.ScaledCoordinates => new ScaledColorCoordinates(components).Rgb,
			_ => throw new System.ArgumentOutOfRangeException("m"),
		};
	}

	/// <summary>
	/// Converts the point into the chosen space and splits that space's component vector into three
	/// out floats in X, Y, Z order.
	/// </summary>
	public static void SplitComponents<T>(T color, Stage2 space, out float first, out float second, out float third)
		where T : struct, IPoint3D
	{
		Vector3 components;
		switch (space)
		{
			// The Rgb arm copies X, Y and Z directly with no conversion, so the outputs equal the
			// input fields.
			case Stage2.Rgb: components = new Vector3(color.X, color.Y, color.Z); break;
			case Stage2.Rgb2: components = RgbColor2.FromVector<T>(color).Components; break;
			case Stage2.Hsv: components = HsvColor.FromVector<T>(color).Components; break;
			case Stage2.Hsl: components = HslColor.FromComponents<T>(color).ComponentsRef; break;
			case Stage2.Hsi: components = HsiColor.FromComponents<T>(color).ComponentsRef; break;
			case Stage2.Hwb: components = HwbColor.FromVector<T>(color).Components; break;
			case Stage2.Lab: components = LabColor.FromVector<T>(color).ComponentsRef; break;
			case Stage2.PolarLab: components = PolarLabColor.FromVector<T>(color).Components; break;
			case Stage2.Luv: components = ColorLuv.FromTriple<T>(color).Components; break;
			case Stage2.PolarLuv: components = PolarLuvColor.FromVector<T>(color).Components; break;
			case Stage2.Conversions2: components = ColorConversions2.FromPoint<T>(color).Components; break;
			case Stage2.Xyy: components = XyyColor.Create<T>(color).RawVector; break;
			case Stage2.ColorLab: components = ColorLab.FromTriple<T>(color).Components; break;
			case Stage2.Coordinates: components = ColorCoordinates.FromStruct<T>(color).ComponentsRef; break;
			case Stage2.Yuv: components = YuvColor.FromColorStruct<T>(color).YuvVectorRef; break;
			case Stage2.Yiq: components = YiqColor.FromColorStruct<T>(color).VectorRef; break;
			case Stage2.ScaledCoordinates: components = ScaledColorCoordinates.FromStruct<T>(color).ComponentsRef; break;
			default: throw new System.ArgumentOutOfRangeException("m");
		}
		first = components.X;
		second = components.Y;
		third = components.Z;
	}

	/// <summary>
	/// Mirrors the HSV hue around zero as 1 - hue, leaving saturation and value as they are. For
	/// example, a hue of 0.25 becomes 0.75.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor InvertHue<T>(T color)
		where T : struct, IPoint3D
	{
		HsvColor hsv = HsvColor.FromVector<T>(color);
		HsvColor result = hsv;
		result.Hue = 1f - hsv.Hue;
		return result.Hwb;
	}

	/// <summary>
	/// Applies the same 1 - hue mirror as InvertHue, but to the hue of the PolarLabColor form, and
	/// reads the result back through Rgb.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor InvertValue<T>(T color)
		where T : struct, IPoint3D
	{
		PolarLabColor polar = PolarLabColor.FromVector<T>(color);
		PolarLabColor result = polar;
		result.Hue = 1f - polar.Hue;
		return result.Rgb;
	}

	/// <summary>
	/// Moves the HSV hue by 5/12 of the unit range in the chosen direction, then wraps it. Starting
	/// from 0.9 forward, the hue reaches 1.3167 before wrapping.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor SplitComplementHue<T>(T color, Direction direction = Direction.Forward)
		where T : struct, IPoint3D
	{
		HsvColor hsv = HsvColor.FromVector<T>(color);
		HsvColor result = hsv;
		result.Hue = MathHelper.Wrap((direction == Direction.Forward) ? (hsv.Hue + 5f / 12f) : (hsv.Hue - 5f / 12f));
		return result.Hwb;
	}

	/// <summary>
	/// Applies the same ±5/12 hue offset as SplitComplementHue, but in PolarLabColor.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor SplitComplementSaturation<T>(T color, Direction direction = Direction.Forward)
		where T : struct, IPoint3D
	{
		PolarLabColor polar = PolarLabColor.FromVector<T>(color);
		PolarLabColor result = polar;
		result.Hue = MathHelper.Wrap((direction == Direction.Forward) ? (polar.Hue + 5f / 12f) : (polar.Hue - 5f / 12f));
		return result.Rgb;
	}

	/// <summary>
	/// Passes a saturation step of zero, so only the hue moves.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor IncreaseChroma<T>(T color, float amount)
		where T : struct, IPoint3D
	{
		return AdjustChroma<T>(color, amount, 0f);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor DecreaseChroma<T>(T color, float amount)
		where T : struct, IPoint3D
	{
		return AdjustChroma<T>(color, -amount, 0f);
	}

	/// <summary>
	/// Moves the HSV hue toward or away from 2/3 by at most a quarter of the clamped amount, and
	/// never past 0, 1 or 2/3. A nonzero saturationStep also raises saturation when the amount is
	/// positive and lowers it when the amount is negative.
	/// </summary>
	public static RgbColor AdjustChroma<T>(T color, float amount, float saturationStep = 0f)
		where T : struct, IPoint3D
	{
		// Clamping first bounds the later quarter-scaled shift to at most 0.25, and bounds the
		// saturation step to at most 1/3.
		amount = float.Clamp(amount, -1f, 1f);
		saturationStep = float.Clamp(saturationStep, 0f, 1f / 3f);
		// When both inputs are within 0.01 of zero, the method returns the color converted
		// directly and skips the HSV round trip. An amount such as 0.005 with no step therefore
		// leaves the color untouched.
		if (MathHelper.ApproximatelyEquals(amount, 0f, 0.01f) && MathHelper.ApproximatelyEquals(saturationStep, 0f, 0.01f))
		{
			return color.ToRgbColor();
		}
		HsvColor hsv = HsvColor.FromVector<T>(color);
		float hue = hsv.Hue;
		float sign = 1f;
		float room = 0f;
		// The quarter scale is applied after the no-op test, so that test compares against the
		// unscaled amount.
		amount *= 0.25f;
		// A positive amount pushes the hue away from 2/3, up toward 1 when the hue is at or above
		// 2/3, otherwise down toward 0. The room value is the distance to that limit.
		if (amount >= 0f)
		{
			if (hue >= 2f / 3f)
			{
				room = 1f - hue;
				sign = 1f;
			}
			else
			{
				room = hue;
				sign = -1f;
			}
		}
		else if (hue >= 2f / 3f)
		{
			// A negative amount pulls the hue toward 2/3 from either side. For example, amount -1
			// with hue 0.6 gives a scaled amount of -0.25 and room 0.0667, so the new hue is
			// exactly 2/3.
			room = hue - 2f / 3f;
			sign = -1f;
		}
		else
		{
			room = 2f / 3f - hue;
			sign = 1f;
		}
		// The shift is capped by room, so the hue stops at its limit rather than crossing it. For
		// example, amount 0.8 with hue 0.5 gives a shift of min(0.2, 0.5) = 0.2 and sign -1, so
		// the new hue is 0.3.
		float shift = float.Min(float.Abs(amount), room);
		float newHue = hue + shift * sign;
		float saturation = hsv.Saturation;
		// The saturation changes only when a step was given. Its direction follows the sign of the
		// amount, and an amount of exactly zero leaves saturation alone.
		if (saturationStep > 0f)
		{
			if (amount > 0f)
			{
				saturation = float.Clamp(saturation + saturationStep, 0f, 1f);
			}
			else if (amount < 0f)
			{
				saturation = float.Clamp(saturation - saturationStep, 0f, 1f);
			}
		}
		HsvColor result = hsv;
		result.Hue = newHue;
		result.Saturation = saturation;
		return result.Hwb;
	}

	/// <summary>
	/// Steps the HSV hue by 1/12 of the unit range either way and wraps the result.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor NudgeHue<T>(T color, Direction direction = Direction.Forward)
		where T : struct, IPoint3D
	{
		HsvColor hsv = HsvColor.FromVector<T>(color);
		HsvColor result = hsv;
		result.Hue = MathHelper.Wrap((direction == Direction.Forward) ? (hsv.Hue + 1f / 12f) : (hsv.Hue - 1f / 12f));
		return result.Hwb;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor NudgeValue<T>(T color, Direction direction = Direction.Forward)
		where T : struct, IPoint3D
	{
		PolarLabColor polar = PolarLabColor.FromVector<T>(color);
		PolarLabColor result = polar;
		result.Hue = MathHelper.Wrap((direction == Direction.Forward) ? (polar.Hue + 1f / 12f) : (polar.Hue - 1f / 12f));
		return result.Rgb;
	}

	/// <summary>
	/// Steps the HSV hue by a third of the unit range either way and wraps the result.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor ShiftHueThird<T>(T color, Direction direction = Direction.Forward)
		where T : struct, IPoint3D
	{
		HsvColor hsv = HsvColor.FromVector<T>(color);
		HsvColor result = hsv;
		result.Hue = MathHelper.Wrap((direction == Direction.Forward) ? (hsv.Hue + 1f / 3f) : (hsv.Hue - 1f / 3f));
		return result.Hwb;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor ShiftValueThird<T>(T color, Direction direction = Direction.Forward)
		where T : struct, IPoint3D
	{
		PolarLabColor polar = PolarLabColor.FromVector<T>(color);
		PolarLabColor result = polar;
		result.Hue = MathHelper.Wrap((direction == Direction.Forward) ? (polar.Hue + 1f / 3f) : (polar.Hue - 1f / 3f));
		return result.Rgb;
	}

	/// <summary>
	/// Adds a fixed hue offset chosen by steps: 1 adds 1/6, 2 adds 1/2, and 3 adds 2/3. Any other
	/// count, including 0 or a negative one, keeps the hue, so the color only makes the HSV round
	/// trip.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor ShiftHueSteps<T>(T color, int steps = 1)
		where T : struct, IPoint3D
	{
		HsvColor hsv = HsvColor.FromVector<T>(color);
		// Offsets are not multiplied by steps; each count has its own constant, and the sum is
		// wrapped afterwards.
		float hue = steps switch
		{
			1 => hsv.Hue + 1f / 6f,
			2 => hsv.Hue + 0.5f,
			3 => hsv.Hue + 2f / 3f,
			_ => hsv.Hue,
		};
		hue = MathHelper.Wrap(hue);
		HsvColor result = hsv;
		result.Hue = hue;
		return result.Hwb;
	}

	/// <summary>
	/// Uses the same step table as ShiftHueSteps, applied to the PolarLabColor hue.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor ShiftValueSteps<T>(T color, int steps = 1)
		where T : struct, IPoint3D
	{
		PolarLabColor polar = PolarLabColor.FromVector<T>(color);
		float hue = steps switch
		{
			1 => polar.Hue + 1f / 6f,
			2 => polar.Hue + 0.5f,
			3 => polar.Hue + 2f / 3f,
			_ => polar.Hue,
		};
		hue = MathHelper.Wrap(hue);
		PolarLabColor result = polar;
		result.Hue = hue;
		return result.Rgb;
	}

	/// <summary>
	/// Uses a different table from ShiftHueSteps: 1 adds 1/3, 2 adds 1/2, and 3 adds 3/4. Other
	/// counts leave the hue unchanged.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor ShiftHueTones<T>(T color, int steps = 1)
		where T : struct, IPoint3D
	{
		HsvColor hsv = HsvColor.FromVector<T>(color);
		float hue = steps switch
		{
			1 => hsv.Hue + 1f / 3f,
			2 => hsv.Hue + 0.5f,
			3 => hsv.Hue + 0.75f,
			_ => hsv.Hue,
		};
		hue = MathHelper.Wrap(hue);
		HsvColor result = hsv;
		result.Hue = hue;
		return result.Hwb;
	}

	/// <summary>
	/// Uses the ShiftHueTones table on the PolarLabColor hue.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor ShiftValueTones<T>(T color, int steps = 1)
		where T : struct, IPoint3D
	{
		PolarLabColor polar = PolarLabColor.FromVector<T>(color);
		float hue = steps switch
		{
			1 => polar.Hue + 1f / 3f,
			2 => polar.Hue + 0.5f,
			3 => polar.Hue + 0.75f,
			_ => polar.Hue,
		};
		hue = MathHelper.Wrap(hue);
		PolarLabColor result = polar;
		result.Hue = hue;
		return result.Rgb;
	}

	/// <summary>
	/// Mirrors the hue as InvertHue does and also moves intensity half the range.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor InvertHueOpposite<T>(T color)
		where T : struct, IPoint3D
	{
		HsvColor hsv = HsvColor.FromVector<T>(color);
		HsvColor result = hsv;
		result.Hue = 1f - hsv.Hue;
		// An intensity below 0.5 gains 0.5 and any other loses 0.5, so the result stays inside 0
		// to 1 for inputs in that range. For example, 0.3 becomes 0.8 and 0.7 becomes 0.2.
		result.Intensity = ((hsv.Intensity < 0.5f) ? (hsv.Intensity + 0.5f) : (hsv.Intensity - 0.5f));
		return result.Hwb;
	}

	/// <summary>
	/// Picks either white or black from HSV value, hue and saturation.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor ChooseContrastColor<T>(T color)
		where T : struct, IPoint3D
	{
		HsvColor hsv = HsvColor.FromVector<T>(color);
		// Any color whose value is below this threshold gets white, whatever its hue.
		if (hsv.Value < 0.78431374f)
		{
			return RgbColor.White;
		}
		float hue = hsv.Hue;
		// For bright colors, hues outside the band from 13/180 to 25/45 get white only when
		// saturation exceeds the threshold, and black otherwise. Hues inside the band always get
		// black; for example, hue 0.3 with value 0.9 returns black.
		if (hue < 13f / 180f || hue > 25f / 45f)
		{
			if (!(hsv.Saturation > 0.27450982f))
			{
				return RgbColor.Black;
			}
			return RgbColor.White;
		}
		return RgbColor.Black;
	}

	/// <summary>
	/// Builds an equal-channel color from one ReadChannel level. With the default equal weights the
	/// level is the plain mean, so (0.3, 0.6, 0.9) gives a gray of 0.6.
	/// </summary>
	public static RgbColor CreateGray<T>(T color, SlotKind slot = SlotKind.Weighted, float redWeight = 1f / 3f, float greenWeight = 1f / 3f, float blueWeight = 1f / 3f)
		where T : struct, IPoint3D
	{
		float level = ReadChannel<T>(color, slot, redWeight, greenWeight, blueWeight);
		return new RgbColor(level, level, level);
	}

	/// <summary>
	/// Scales saturation by (1 - amount) and clamps it to min and max. An amount of 0.5 halves it,
	/// and an amount above 1 drives it negative, where the clamp holds it at min.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor Desaturate<T>(T color, float amount = 0.5f, float min = 0f, float max = 1f)
		where T : struct, IPoint3D
	{
		HsvColor hsv = HsvColor.FromVector<T>(color);
		HsvColor result = hsv;
		result.Saturation = MathHelper.Clamp(hsv.Saturation * (1f - amount), min, max);
		return result.Hwb;
	}

	/// <summary>
	/// Scales saturation by (1 + amount). Because the change is multiplicative, a saturation of
	/// zero stays zero unless min is raised above it.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor Saturate<T>(T color, float amount = 0.5f, float min = 0f, float max = 1f)
		where T : struct, IPoint3D
	{
		HsvColor hsv = HsvColor.FromVector<T>(color);
		HsvColor result = hsv;
		result.Saturation = MathHelper.Clamp(hsv.Saturation * (1f + amount), min, max);
		return result.Hwb;
	}

	/// <summary>
	/// Sets saturation to 1 on the converted copy while keeping hue and intensity.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor MaxSaturation<T>(T color)
		where T : struct, IPoint3D
	{
		HsvColor hsv = HsvColor.FromVector<T>(color);
		hsv.Saturation = 1f;
		return hsv.Hwb;
	}

	/// <summary>
	/// Scales HSV intensity down by (1 - amount) and clamps it to min and max.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor ReduceBrightness<T>(T color, float amount = 0.5f, float min = 0f, float max = 1f)
		where T : struct, IPoint3D
	{
		HsvColor hsv = HsvColor.FromVector<T>(color);
		HsvColor result = hsv;
		result.Intensity = MathHelper.Clamp(hsv.Intensity * (1f - amount), min, max);
		return result.Hwb;
	}

	/// <summary>
	/// Scales HSV intensity up by (1 + amount) and clamps it to min and max.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor IncreaseBrightness<T>(T color, float amount = 0.5f, float min = 0f, float max = 1f)
		where T : struct, IPoint3D
	{
		HsvColor hsv = HsvColor.FromVector<T>(color);
		HsvColor result = hsv;
		result.Intensity = MathHelper.Clamp(hsv.Intensity * (1f + amount), min, max);
		return result.Hwb;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor FullBrightness<T>(T color)
		where T : struct, IPoint3D
	{
		HsvColor hsv = HsvColor.FromVector<T>(color);
		hsv.Intensity = 1f;
		return hsv.Hwb;
	}

	/// <summary>
	/// Scales HSL lightness by (1 + amount) and clamps it. A lightness of 0.4 with an amount of 0.5
	/// becomes 0.6.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor IncreaseTint<T>(T color, float amount = 0.5f, float min = 0f, float max = 1f)
		where T : struct, IPoint3D
	{
		HslColor hsl = HslColor.FromComponents<T>(color);
		HslColor result = hsl;
		result.Lightness = MathHelper.Clamp(hsl.Lightness * (1f + amount), min, max);
		return result.Rgb;
	}

	/// <summary>
	/// Scales HSL lightness by (1 - amount) and clamps it.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor ReduceTint<T>(T color, float amount = 0.5f, float min = 0f, float max = 1f)
		where T : struct, IPoint3D
	{
		HslColor hsl = HslColor.FromComponents<T>(color);
		HslColor result = hsl;
		result.Lightness = MathHelper.Clamp(hsl.Lightness * (1f - amount), min, max);
		return result.Rgb;
	}

	/// <summary>
	/// Scales the HwbColor whiteness upward and returns through the Hsv property.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor IncreaseShade<T>(T color, float amount = 0.5f, float min = 0f, float max = 1f)
		where T : struct, IPoint3D
	{
		HwbColor hwb = HwbColor.FromVector<T>(color);
		HwbColor result = hwb;
		result.Whiteness = MathHelper.Clamp(hwb.Whiteness * (1f + amount), min, max);
		return result.Hsv;
	}

	/// <summary>
	/// Scales the HwbColor blackness upward, not whiteness, and returns through the Hsv property.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbColor IncreaseWarmth<T>(T color, float amount = 0.5f, float min = 0f, float max = 1f)
		where T : struct, IPoint3D
	{
		HwbColor hwb = HwbColor.FromVector<T>(color);
		HwbColor result = hwb;
		result.Blackness = MathHelper.Clamp(hwb.Blackness * (1f + amount), min, max);
		return result.Hsv;
	}

	/// <summary>
	/// Reduces a color to one float. The Weighted case uses the caller's weights; only that case
	/// reads them, and they are not normalised, so weights that sum above 1 can yield levels above
	/// 1. The other cases use fixed weight vectors, raw fields, order statistics, or one component
	/// of a converted space. MidRange averages the smallest and largest field, so (0.2, 0.5, 0.9)
	/// gives 0.55. An unlisted SlotKind throws NotImplementedException.
	/// </summary>
	public static float ReadChannel<T>(T color, SlotKind slot = SlotKind.Weighted, float redWeight = 1f / 3f, float greenWeight = 1f / 3f, float blueWeight = 1f / 3f)
		where T : struct, IPoint3D
	{
		return slot switch
		{
			SlotKind.Weighted => Vector3.Dot(color.ToVector3(), new Vector3(redWeight, greenWeight, blueWeight)),
			SlotKind.Rec601 => Vector3.Dot(color.ToVector3(), Rec601Luma.Weights),
			SlotKind.Rec709 => Vector3.Dot(color.ToVector3(), Rec709Luma.Rec709Weights),
			SlotKind.Rec2020 => Vector3.Dot(color.ToVector3(), Rec2020Luma.Weights),
			SlotKind.PresetTint => Vector3.Dot(color.ToVector3(), RgbColor.ColorPresets.PresetTint),
			SlotKind.HsvIntensity => HsvColor.FromVector<T>(color).Intensity,
			SlotKind.Red => color.X,
			SlotKind.Green => color.Y,
			SlotKind.Blue => color.Z,
			SlotKind.Minimum => Math.Min(Math.Min(color.X, color.Y), color.Z),
			SlotKind.Maximum => Math.Max(Math.Max(color.X, color.Y), color.Z),
			SlotKind.Median => MathHelper.Median(color.X, color.Y, color.Z),
			SlotKind.StandardLuma => Vector3.Dot(color.ToVector3(), MathHelper.Luma.Weights),
			SlotKind.HsiIntensity => HsiColor.FromComponents<T>(color).Intensity,
			SlotKind.HslLightness => HslColor.FromComponents<T>(color).Lightness,
			SlotKind.FirstComponent => ColorCoordinates.FromStruct<T>(color).FirstComponentValue,
			SlotKind.AltGreen => ColorConversions2.FromPoint<T>(color).G,
			SlotKind.LabLightness => LabColor.FromVector<T>(color).Lightness,
			SlotKind.MidRange => (Math.Min(Math.Min(color.X, color.Y), color.Z) + Math.Max(Math.Max(color.X, color.Y), color.Z)) / 2f,
			SlotKind.ChannelX => ColorLab.FromTriple<T>(color).ChannelX,
			SlotKind.ChannelY => ColorLab.FromTriple<T>(color).ChannelY,
			SlotKind.ChannelZ => ColorLab.FromTriple<T>(color).ChannelZ,
			SlotKind.ComponentMinimum => Vector3Helpers.MinComponent(ColorLab.FromTriple<T>(color).Components),
			SlotKind.ComponentMedian => Vector3Helpers.MedianComponent(ColorLab.FromTriple<T>(color).Components),
			SlotKind.ComponentMaximum => Vector3Helpers.MaxComponent(ColorLab.FromTriple<T>(color).Components),
			SlotKind.ComponentAverage => Vector3Helpers.AverageComponent(ColorLab.FromTriple<T>(color).Components),
			_ => throw new NotImplementedException(),
		};
	}

	/// <summary>
	/// Formats the descriptor's packed value as lowercase or uppercase hex. Without alpha the low
	/// byte is dropped and six digits remain. With alpha, that byte is replaced by the given alpha
	/// and eight digits are printed.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static string ToHexString<T>(T color, float? alpha = default(float?), bool upperCase = false)
		where T : IDescribedValue
	{
		uint packed = color.Descriptor.PackedRgba;
		if (alpha.HasValue)
		{
			// Clears only the lowest byte, keeping the upper 24 bits that the six-digit path also
			// prints.
			packed &= 0xFFFFFF00u;
			// The product is truncated, not rounded, so an alpha of 0.5 gives 127 (hex 7f). Alpha
			// is expected in 0 to 1 so that the value fits in the cleared byte.
			packed |= (uint)(alpha.Value * 255f);
			return packed.ToString(upperCase ? "X8" : "x8");
		}
		// Shifting right by 8 discards the low byte, leaving the top three bytes as the six-digit
		// value.
		packed >>= 8;
		return packed.ToString(upperCase ? "X6" : "x6");
	}
}
