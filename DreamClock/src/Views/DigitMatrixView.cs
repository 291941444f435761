/*
 * Shows a decimal digit as a glyph of three columns by five rows, by picking a precomputed cell
 * pattern and handing it to the glyph matrix.
 */
using System.Linq;
using Android.Content;
using Android.Util;

namespace DreamClock.Views
{
	public class DigitMatrixView : GlyphMatrixView
	{
		/// <summary>
		/// Each 15-character string becomes 15 booleans, with '1' marking a lit cell, read row by
		/// row across three columns.
		/// </summary>
		static readonly bool[][] digits = new [] {
			"111101101101111", "010110010010111", "111001111100111", "111001111001111", "101101111001001",
			"111100111001111", "111100111101111", "111001001001001", "111101111101111", "111101111001111"
		}.Select (glyph => glyph.Select (c => c == '1').ToArray ()).ToArray ();

		public DigitMatrixView (Context context) : base (context)
		{
		}

		public DigitMatrixView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public void SetDisplayedDigit (int digit, GlyphAnimationType animationType)
		{
			// The digit indexes the table directly, so only 0 through 9 are valid.
			SetGlyphDefinition (digits [digit], 3, 5, animationType);
		}
	}
}
