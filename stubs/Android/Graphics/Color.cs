// Stand-in for the Android platform (Mono.Android): Android.Graphics.Color.
using System;

namespace Android.Graphics
{
	public struct Color : IEquatable<Color>
	{
		int argb;

		public Color (int argb) => this.argb = argb;
		public Color (int r, int g, int b) : this (r, g, b, 255) { }
		public Color (int r, int g, int b, int a) => argb = (a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255);
		static Color N (int rgb) => new Color (unchecked ((int)0xFF000000) | rgb);

		public static readonly Color Transparent = new Color (0),
			AliceBlue = N (0xF0F8FF), AntiqueWhite = N (0xFAEBD7), Aqua = N (0x00FFFF), Aquamarine = N (0x7FFFD4), Azure = N (0xF0FFFF),
			Beige = N (0xF5F5DC), Bisque = N (0xFFE4C4), Black = N (0x000000), BlanchedAlmond = N (0xFFEBCD), Blue = N (0x0000FF),
			BlueViolet = N (0x8A2BE2), Brown = N (0xA52A2A), BurlyWood = N (0xDEB887), CadetBlue = N (0x5F9EA0), Chartreuse = N (0x7FFF00),
			Chocolate = N (0xD2691E), Coral = N (0xFF7F50), CornflowerBlue = N (0x6495ED), Cornsilk = N (0xFFF8DC), Crimson = N (0xDC143C),
			Cyan = N (0x00FFFF), DarkBlue = N (0x00008B), DarkCyan = N (0x008B8B), DarkGoldenrod = N (0xB8860B), DarkGray = N (0xA9A9A9),
			DarkGreen = N (0x006400), DarkKhaki = N (0xBDB76B), DarkMagenta = N (0x8B008B), DarkOliveGreen = N (0x556B2F), DarkOrange = N (0xFF8C00),
			DarkOrchid = N (0x9932CC), DarkRed = N (0x8B0000), DarkSalmon = N (0xE9967A), DarkSeaGreen = N (0x8FBC8F), DarkSlateBlue = N (0x483D8B),
			DarkSlateGray = N (0x2F4F4F), DarkTurquoise = N (0x00CED1), DarkViolet = N (0x9400D3), DeepPink = N (0xFF1493), DeepSkyBlue = N (0x00BFFF),
			DimGray = N (0x696969), DodgerBlue = N (0x1E90FF), Firebrick = N (0xB22222), FloralWhite = N (0xFFFAF0), ForestGreen = N (0x228B22),
			Fuchsia = N (0xFF00FF), Gainsboro = N (0xDCDCDC), GhostWhite = N (0xF8F8FF), Gold = N (0xFFD700), Goldenrod = N (0xDAA520),
			Gray = N (0x808080), Green = N (0x008000), GreenYellow = N (0xADFF2F), Honeydew = N (0xF0FFF0), HotPink = N (0xFF69B4),
			IndianRed = N (0xCD5C5C), Indigo = N (0x4B0082), Ivory = N (0xFFFFF0), Khaki = N (0xF0E68C), Lavender = N (0xE6E6FA),
			LavenderBlush = N (0xFFF0F5), LawnGreen = N (0x7CFC00), LemonChiffon = N (0xFFFACD), LightBlue = N (0xADD8E6), LightCoral = N (0xF08080),
			LightCyan = N (0xE0FFFF), LightGoldenrodYellow = N (0xFAFAD2), LightGray = N (0xD3D3D3), LightGreen = N (0x90EE90), LightPink = N (0xFFB6C1),
			LightSalmon = N (0xFFA07A), LightSeaGreen = N (0x20B2AA), LightSkyBlue = N (0x87CEFA), LightSlateGray = N (0x778899), LightSteelBlue = N (0xB0C4DE),
			LightYellow = N (0xFFFFE0), Lime = N (0x00FF00), LimeGreen = N (0x32CD32), Linen = N (0xFAF0E6), Magenta = N (0xFF00FF),
			Maroon = N (0x800000), MediumAquamarine = N (0x66CDAA), MediumBlue = N (0x0000CD), MediumOrchid = N (0xBA55D3), MediumPurple = N (0x9370DB),
			MediumSeaGreen = N (0x3CB371), MediumSlateBlue = N (0x7B68EE), MediumSpringGreen = N (0x00FA9A), MediumTurquoise = N (0x48D1CC), MediumVioletRed = N (0xC71585),
			MidnightBlue = N (0x191970), MintCream = N (0xF5FFFA), MistyRose = N (0xFFE4E1), Moccasin = N (0xFFE4B5), NavajoWhite = N (0xFFDEAD),
			Navy = N (0x000080), OldLace = N (0xFDF5E6), Olive = N (0x808000), OliveDrab = N (0x6B8E23), Orange = N (0xFFA500),
			OrangeRed = N (0xFF4500), Orchid = N (0xDA70D6), PaleGoldenrod = N (0xEEE8AA), PaleGreen = N (0x98FB98), PaleTurquoise = N (0xAFEEEE),
			PaleVioletRed = N (0xDB7093), PapayaWhip = N (0xFFEFD5), PeachPuff = N (0xFFDAB9), Peru = N (0xCD853F), Pink = N (0xFFC0CB),
			Plum = N (0xDDA0DD), PowderBlue = N (0xB0E0E6), Purple = N (0x800080), Red = N (0xFF0000), RosyBrown = N (0xBC8F8F),
			RoyalBlue = N (0x4169E1), SaddleBrown = N (0x8B4513), Salmon = N (0xFA8072), SandyBrown = N (0xF4A460), SeaGreen = N (0x2E8B57),
			SeaShell = N (0xFFF5EE), Sienna = N (0xA0522D), Silver = N (0xC0C0C0), SkyBlue = N (0x87CEEB), SlateBlue = N (0x6A5ACD),
			SlateGray = N (0x708090), Snow = N (0xFFFAFA), SpringGreen = N (0x00FF7F), SteelBlue = N (0x4682B4), Tan = N (0xD2B48C),
			Teal = N (0x008080), Thistle = N (0xD8BFD8), Tomato = N (0xFF6347), Turquoise = N (0x40E0D0), Violet = N (0xEE82EE),
			Wheat = N (0xF5DEB3), White = N (0xFFFFFF), WhiteSmoke = N (0xF5F5F5), Yellow = N (0xFFFF00), YellowGreen = N (0x9ACD32);

		public byte A => (byte)(argb >> 24);
		public byte R => (byte)(argb >> 16);
		public byte G => (byte)(argb >> 8);
		public byte B => (byte)argb;
		public int ToArgb () => argb;
		public static implicit operator int (Color c) => c.argb;
		public bool Equals (Color other) => argb == other.argb;
		public override bool Equals (object obj) => obj is Color c && c.argb == argb;
		public override int GetHashCode () => argb;
		public override string ToString () => string.Format ("Color [A={0}, R={1}, G={2}, B={3}]", A, R, G, B);
		public static Color Argb (int alpha, int red, int green, int blue) => new Color (red, green, blue, alpha);
		public static int GetAlphaComponent (int color) => (color >> 24) & 255;

		public float GetBrightness ()
		{
			int max = Math.Max (R, Math.Max (G, B)), min = Math.Min (R, Math.Min (G, B));
			return (max + min) / 510f;
		}
	}
}
