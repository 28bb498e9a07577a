/*
 * Holds a shared palette of solid brushes as static fields, created once when the class is first
 * used and handed out by reference to every caller.
 */
using System.Windows.Media;

namespace TordaRix
{
	public class GFColors
	{
		/// <summary>
		/// Each entry is built with Color.FromArgb(alpha, red, green, blue) with alpha 0xFF, so
		/// every brush is fully opaque. All users share the same instance, so changing one brush's
		/// Color property would recolour every element painted with it. The Gray and Grey entries
		/// hold different channel values and are separate brushes.
		/// </summary>
		public static SolidColorBrush
			Gray = new SolidColorBrush(Color.FromArgb(0xFF, 0x80, 0x80, 0x80)),
			White = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF)),
			Red = new SolidColorBrush(Color.FromArgb(0xFF, 0xCF, 0x0A, 0x2C)),
			Google_Red = new SolidColorBrush(Color.FromArgb(0xFF, 0xF4, 0x43, 0x36)),
			Google_Green = new SolidColorBrush(Color.FromArgb(0xFF, 0x4C, 0xAF, 0x50)),
			Google_LightBlue = new SolidColorBrush(Color.FromArgb(0xFF, 0x03, 0xA9, 0xF4)),
			Google_Yellow = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xEB, 0x3B)),
			Google_BlueGray = new SolidColorBrush(Color.FromArgb(0xFF, 0x60, 0x7B, 0x8B)),
			Google_DeepOrange = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x57, 0x22)),
			Google_DeepPurple = new SolidColorBrush(Color.FromArgb(0xFF, 0x67, 0x3A, 0xB7)),
			Google_LightGreen = new SolidColorBrush(Color.FromArgb(0xFF, 0x8B, 0xC3, 0x4A)),
			Google_Pink = new SolidColorBrush(Color.FromArgb(0xFF, 0xE9, 0x1E, 0x63)),
			Google_Indigo = new SolidColorBrush(Color.FromArgb(0xFF, 0x3F, 0x51, 0xB5)),
			Google_Cyan = new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0xBC, 0xD4)),
			Google_Amber = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xC1, 0x07)),
			Google_Brown = new SolidColorBrush(Color.FromArgb(0xFF, 0x79, 0x55, 0x48)),
			Google_Purple = new SolidColorBrush(Color.FromArgb(0xFF, 0x9C, 0x27, 0xB0)),
			Google_Blue = new SolidColorBrush(Color.FromArgb(0xFF, 0x21, 0x96, 0xF3)),
			Google_Teal = new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0x96, 0x88)),
			Google_Lime = new SolidColorBrush(Color.FromArgb(0xFF, 0xCD, 0xDC, 0x39)),
			Google_Orange = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x98, 0x00)),
			Google_Grey = new SolidColorBrush(Color.FromArgb(0xFF, 0x9E, 0x9E, 0x9E));
	}
}
