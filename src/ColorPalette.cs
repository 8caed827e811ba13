using System.Drawing;

/// <summary>
/// Provides various color constants represented by <see cref="Color"/> values used within the application.
/// </summary>
/// <remarks>
/// This class contains colors categorized into yellow, gray, green, blue, red and gold themes.
/// Each color instance is based on its RGB value and can be utilized for consistent UI theming across the application.
/// </remarks>
public static class ColorPalette
{
	public static Color LightGoldenrod = Color.FromArgb(252, 233, 157);

	public static Color SoftGold = Color.FromArgb(252, 225, 125);

	public static Color PaleGold = Color.FromArgb(252, 237, 173);

	public static Color StrongYellow = Color.FromArgb(246, 212, 0);

	public static Color BisqueYellow = Color.FromArgb(255, 240, 186);

	public static Color WarmYellow = Color.FromArgb(255, 232, 148);

	public static Color CreamYellow = Color.FromArgb(255, 244, 210);

	public static Color BrightYellow = Color.FromArgb(250, 228, 30);

	public static Color PastelYellow = Color.FromArgb(255, 255, 200);

	public static Color LemonYellow = Color.FromArgb(255, 255, 171);

	public static Color IvoryYellow = Color.FromArgb(255, 255, 215);

	public static Color VividYellow = Color.FromArgb(255, 245, 50);

	public static Color SmokeGray = Color.FromArgb(245, 245, 245);

	public static Color LightGray = Color.FromArgb(220, 220, 220);

	public static Color NearWhite = Color.FromArgb(252, 252, 252);

	public static Color SilverGray = Color.FromArgb(217, 217, 217);

	public static Color PaleMint = Color.FromArgb(205, 255, 205);

	public static Color SoftGreen = Color.FromArgb(156, 235, 171);

	public static Color BrightGreen = Color.FromArgb(0, 209, 40);

	public static Color VividGreen = Color.FromArgb(28, 225, 51);

	public static Color PaleBlue = Color.FromArgb(199, 234, 251);

	public static Color SoftBlue = Color.FromArgb(167, 208, 241);

	public static Color StrongBlue = Color.FromArgb(3, 129, 233);

	public static Color BrightBlue = Color.FromArgb(40, 158, 232);

	public static Color PalePink = Color.FromArgb(255, 205, 208);

	public static Color DustyRose = Color.FromArgb(238, 171, 163);

	public static Color BrickRed = Color.FromArgb(218, 68, 47);

	public static Color StrongRed = Color.FromArgb(223, 37, 25);

	public static Color PeachCream = Color.FromArgb(255, 239, 205);

	public static Color OliveCream = Color.FromArgb(238, 227, 163);

	public static Color MustardGold = Color.FromArgb(218, 196, 47);

	public static Color DeepGold = Color.FromArgb(223, 185, 25);
}
